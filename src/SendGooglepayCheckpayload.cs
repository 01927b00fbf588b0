/// <summary>
/// Request fields for a payload check: the product id and the payload to check.
/// </summary>
public class SendGooglepayCheckpayload
{
    public string productid { get; set; }
    public string payload { get; set; }
}
