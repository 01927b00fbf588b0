using System.Collections.Generic;
using BestHTTP;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Sign-in of the user's account (Google, Facebook, Google+) and the user's record on the game
/// server: registered, then read back with the items the server keeps for the user.
/// </summary>
public class PoserUserAccountManager : MonoBehaviour
{
    public bool isConnected = false;
    // What the connection was asked for; PoserSelectAccount passes it on.
    public int connectingType = 0;
    // 1 is Google, 2 Facebook, 3 Google+ and 0 none.
    public int platformID = 0;
    public string userKey = string.Empty;
    public string userID = string.Empty;
    public List<string> userItems = new List<string>();

    /// <summary>
    /// At start-up the user is signed out, unless an earlier sign-in was kept.
    /// </summary>
    public void Init()
    {
        SetSignedOut();
        int _platform = ObscuredPrefs.GetInt("LoginPlatform", 0);
        if (_platform > 0)
        {
            StartLogin(_platform, 0);
        }
    }

    public void Login_Google(int _type)
    {
        StartLogin(1, _type);
    }

    public void Login_FB(int _type)
    {
        StartLogin(2, _type);
    }

    public void Login_GooglePlus(int _type)
    {
        StartLogin(3, _type);
    }

    // The account is read after the account permission (Connect or Dendy).
    void StartLogin(int _platform, int _type)
    {
        platformID = _platform;
        connectingType = _type;
        poserMainManager.instance.permissionAPI.CheckPermission(PoserPermissionsAPI.GET_ACCOUNTS);
    }

    /// <summary>
    /// The account permission is granted: signs in, then registers the user on the game server.
    /// </summary>
    public void Connect()
    {
        userKey = Services.SignIn.GetAccount();
        if (string.IsNullOrEmpty(userKey) || platformID == 0)
        {
            SetSignedOut();
            return;
        }
        SendUerInfoRegist _send = new SendUerInfoRegist();
        _send.userkey = userKey;
        _send.platformid = platformID;
        PoserPacketManager.Connect(PID.USERINFO_REGIST, _send, OnRecvUserInfoRegist);
    }

    /// <summary>
    /// The account permission is denied.
    /// </summary>
    public void Dendy()
    {
        SetSignedOut();
    }

    void OnRecvUserInfoRegist(HTTPRequest _request, HTTPResponse _response)
    {
        RecvUserInfoRegist _recv = ReadReply<RecvUserInfoRegist>(_response);
        if (_recv == null || _recv.status != "ok")
        {
            SetSignedOut();
            return;
        }
        SendUserInfoGet _send = new SendUserInfoGet();
        _send.userkey = userKey;
        _send.platformid = platformID;
        PoserPacketManager.Connect(PID.USERINFO_GET, _send, OnRecvUserInfoGet);
    }

    void OnRecvUserInfoGet(HTTPRequest _request, HTTPResponse _response)
    {
        RecveUserInfoGet _recv = ReadReply<RecveUserInfoGet>(_response);
        if (_recv == null || _recv.status != "ok" || _recv.data == null || string.IsNullOrEmpty(_recv.data.userid))
        {
            SetSignedOut();
            return;
        }
        userID = _recv.data.userid;
        userItems = new List<string>();
        if (_recv.data.itemlist != null && _recv.data.itemlist.items != null)
        {
            userItems.AddRange(_recv.data.itemlist.items);
        }
        isConnected = true;

        // The sign-in is kept for the next start.
        ObscuredPrefs.SetInt("LoginPlatform", platformID);
        ObscuredPrefs.Save();
        poserMainManager.instance.startMenu.UpdateLoginSprite(true);
    }

    /// <summary>
    /// Sends the user's whole item list after a purchase; the server keeps it when it answers "ok".
    /// </summary>
    public void ForcedUpdateItems(List<string> _items)
    {
        SendUserForcedUpdate _send = new SendUserForcedUpdate();
        _send.userid = userID;
        _send.itemlist = _items;
        _send.platformid = platformID;
        PoserPacketManager.Connect(PID.USER_FORCED_UPDATE, _send, delegate (HTTPRequest _request, HTTPResponse _response)
        {
            RecvUserForcedUpdate _recv = ReadReply<RecvUserForcedUpdate>(_response);
            if (_recv != null && _recv.status == "ok")
            {
                userItems = new List<string>(_items);
            }
        });
    }

    void SetSignedOut()
    {
        isConnected = false;
        userID = string.Empty;
        userItems = new List<string>();
        poserMainManager.instance.startMenu.UpdateLoginSprite(false);
    }

    /// <summary>
    /// A game-server reply (Base64 text of JSON), or null when the server was not reached or the
    /// text is not the expected JSON.
    /// </summary>
    public static T ReadReply<T>(HTTPResponse _response) where T : class
    {
        if (_response == null || string.IsNullOrEmpty(_response.DataAsText))
        {
            return null;
        }
        try
        {
            return LitJson.JsonMapper.ToObject<T>(Base64Tool.Decoding(_response.DataAsText));
        }
        catch (System.Exception)
        {
            return null;
        }
    }
}
