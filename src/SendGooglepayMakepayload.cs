/// <summary>
/// Request fields for making a payload; it carries only the product id.
/// </summary>
public class SendGooglepayMakepayload
{
    public string productid { get; set; }
}
