/// <summary>
/// Registration request fields: a user key and a numeric platform id.
/// </summary>
public class SendUerInfoRegist
{
    public string userkey { get; set; }
    public int platformid { get; set; }
}
