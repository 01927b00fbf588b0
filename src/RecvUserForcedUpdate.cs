/// <summary>
/// Reply to a forced update: a status text and a data string.
/// </summary>
public class RecvUserForcedUpdate
{
    public string status { get; set; }
    public string data { get; set; }
}
