using UnityEngine;

/// <summary>
/// Sign-in of the user's account. The sign-in service comes later; here no account is connected.
/// </summary>
public class PoserUserAccountManager : MonoBehaviour
{
    public bool isConnected = false;
    // the connecting type the last login asked for
    public int connectingType = 0;

    public void Init()
    {
        isConnected = false;
    }

    // the account permission is granted
    public void Connect()
    {
    }

    // the account permission is denied
    public void Dendy()
    {
        isConnected = false;
    }

    public void Login_Google(int _type)
    {
        connectingType = _type;
    }

    public void Login_FB(int _type)
    {
        connectingType = _type;
    }

    public void Login_GooglePlus(int _type)
    {
        connectingType = _type;
    }
}
