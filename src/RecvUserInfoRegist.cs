/// <summary>
/// Reply to a user registration: a status text and a data string.
/// </summary>
public class RecvUserInfoRegist
{
    public string status { get; set; }
    public string data { get; set; }
}
