/// <summary>
/// Reply to an item request; it carries only a status string.
/// </summary>
public class RecvGooglepayRequestItem
{
    public string status { get; set; }
}
