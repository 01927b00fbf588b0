using BestHTTP;
using GameServer;
using Xunit;

// Job "send a request to the game server and read its reply", against the stand-in server on loopback.
public class GameServerRequestTests : IDisposable
{
    readonly LocalGameServer server = new LocalGameServer();
    readonly string oldUrl = Environment.GetEnvironmentVariable("POSER_SERVER_URL");

    public GameServerRequestTests()
    {
        Environment.SetEnvironmentVariable("POSER_SERVER_URL", server.Start());
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("POSER_SERVER_URL", oldUrl);
        server.Stop();
    }

    static HTTPResponse Request(PID pid, object packet)
    {
        HTTPResponse reply = null;
        bool called = false;
        PoserPacketManager.Connect(pid, packet, (req, resp) => { called = true; reply = resp; });
        Assert.True(called);
        return reply;
    }

    [Fact]
    public void RegisteredUserIsReadBackWithNoItemsAndAnEmptyKeyIsRefused()
    {
        HTTPResponse regist = Request(PID.USERINFO_REGIST, new SendUerInfoRegist { userkey = "tester@example.com", platformid = 1 });
        Assert.Equal(200, regist.StatusCode);
        var registed = LitJson.JsonMapper.ToObject<RecvUserInfoRegist>(Base64Tool.Decoding(regist.DataAsText));
        Assert.Equal("ok", registed.status);

        HTTPResponse info = Request(PID.USERINFO_GET, new SendUserInfoGet { userkey = "tester@example.com", platformid = 1 });
        Assert.Equal(200, info.StatusCode);
        var user = LitJson.JsonMapper.ToObject<RecveUserInfoGet>(Base64Tool.Decoding(info.DataAsText));
        Assert.Equal("ok", user.status);
        Assert.Equal(registed.data, user.data.userid);
        Assert.Equal(1, user.data.platform);
        Assert.Empty(user.data.itemlist.items);

        // an empty user key gets the error status
        HTTPResponse empty = Request(PID.USERINFO_GET, new SendUserInfoGet { userkey = "", platformid = 1 });
        Assert.Equal(400, empty.StatusCode);
        Assert.Equal("error", LitJson.JsonMapper.ToObject<RecvUserInfoRegist>(Base64Tool.Decoding(empty.DataAsText)).status);
    }
}
