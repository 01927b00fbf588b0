/*
 * User-info reply: a status, plus data holding the user id, a platform number and a wrapped list
 * of item strings.
 */
using System.Collections.Generic;

public class UserInfoGetDItemlist
{
    public List<string> items { get; set; }
}

public class UserInfoGetData
{
    public string userid { get; set; }
    public UserInfoGetDItemlist itemlist { get; set; }
    public int platform { get; set; }
}

public class RecveUserInfoGet
{
    public string status { get; set; }
    public UserInfoGetData data { get; set; }
}
