/// <summary>
/// User-info request fields: the user key and a numeric platform id.
/// </summary>
public class SendUserInfoGet
{
    public string userkey { get; set; }
    public int platformid { get; set; }
}
