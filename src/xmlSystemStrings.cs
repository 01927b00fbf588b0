/// <summary>
/// One row of the string table: an index and one string per language, as in xmlLogin.
/// </summary>
public class xmlSystemStrings : xmlLogin
{
}
