/// <summary>
/// Reply to a payload request: a status plus the developer payload string.
/// </summary>
public class RecvGooglepayMakepayload
{
    public string status { get; set; }
    public string developerPayload { get; set; }
}
