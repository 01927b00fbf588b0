/*
 * Forced update request fields: a user id, an item list and a numeric platform id.
 */
using System.Collections.Generic;

public class SendUserForcedUpdate
{
    public string userid { get; set; }          // 필수
    public List<string> itemlist { get; set; }  // 필수
    public int platformid { get; set; }         // 필수
}
