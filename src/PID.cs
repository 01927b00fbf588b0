/// <summary>
/// The six game-server requests PoserPacketManager.GetUri switches on.
/// </summary>
public enum PID
{
    USERINFO_REGIST,
    USERINFO_GET,
    GOOGLEPAY_MAKEPAYLOAD,
    GOOGLEPAY_CHECKPAYLOAD,
    GOOGLEPAY_REQUESTITEM,
    USER_FORCED_UPDATE,
}
