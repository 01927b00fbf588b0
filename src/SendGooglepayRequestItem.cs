/// <summary>
/// Item request fields: product id, payload, token, user id and a numeric platform id.
/// </summary>
public class SendGooglepayRequestItem
{
    public string productid { get; set; }
    public string payload { get; set; }
    public string token { get; set; }
    public string userid { get; set; }
    public int platformid { get; set; }
}
