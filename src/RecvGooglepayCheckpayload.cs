/// <summary>
/// Reply to a payload check: a status text plus a data string.
/// </summary>
public class RecvGooglepayCheckpayload
{
    public string status { get; set; }
    public string data { get; set; }
}
