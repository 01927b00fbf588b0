/*
 * Sends each server call as a POST to a path chosen by its PID. The payload object is serialized
 * to JSON by LitJson, and the raw body is the Base64 text of that JSON. The request is tagged with
 * its PID so a shared finished callback can tell the replies apart. The caller gets back a request
 * that has already been sent.
 */
using BestHTTP;
using System.Text;
using UnityEngine;

public class PoserPacketManager
{
    public static HTTPRequest Connect(PID pid, object obj, OnRequestFinishedDelegate onRequestFinished)
    {
        HTTPRequest www = new HTTPRequest(new System.Uri(GetUri(pid)), HTTPMethods.Post, onRequestFinished);
        www.SetHeader("Content-Type", "application/json");
        www.RawData = Base64Tool.Encoding(GetJSonString(obj));
        www.EnableTimoutForStreaming = true;
        www.Tag = pid;
        www.Send();

        return www;
    }

    // the game server: the setting POSER_SERVER_URL, else the app's own address
    public static string GetServerUri()
    {
        string strURI = System.Environment.GetEnvironmentVariable("POSER_SERVER_URL");
        // An empty variable counts as unset, just like a missing one.
        return string.IsNullOrEmpty(strURI) ? "http://203.0.113.10:6060" : strURI;
    }

    static string GetUri(PID pid)
    {
        string strURI = GetServerUri();

        string webUri = string.Empty;

        switch (pid)
        {
            case PID.USERINFO_REGIST:
                webUri = string.Format("{0}/user/regist", strURI);
                break;
            case PID.USERINFO_GET:
                webUri = string.Format("{0}/user/info", strURI);
                break;
            case PID.GOOGLEPAY_MAKEPAYLOAD:
                webUri = string.Format("{0}/googlepay/makepayload", strURI);
                break;
            case PID.GOOGLEPAY_CHECKPAYLOAD:
                webUri = string.Format("{0}/googlepay/checkpayload", strURI);
                break;
            case PID.GOOGLEPAY_REQUESTITEM:
                webUri = string.Format("{0}/googlepay/requestitem", strURI);
                break;
            case PID.USER_FORCED_UPDATE:
                webUri = string.Format("{0}/user/forced_update", strURI);
                break;
        }

        // A PID with no case here leaves the string empty, and the Uri constructor in Connect
        // throws on an empty string.
        return webUri;
    }

    static string GetJSonString(object obj)
    {
        return LitJson.JsonMapper.ToJson(obj);
    }
}
