using GameServer;
using Xunit;

// Job 45: a packet sent to the game server through PoserPacketManager, its Base64 reply read into the Recv class
// as the program reads it; no reply where the server is not reached.
public class GameServerRequestTests : IDisposable
{
    readonly LocalGameServer server = new LocalGameServer();
    readonly string oldUrl = Environment.GetEnvironmentVariable("POSER_SERVER_URL");

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("POSER_SERVER_URL", oldUrl);
        server.Stop();
    }

    static RecvUserInfoRegist Regist()
    {
        RecvUserInfoRegist reply = null;
        PoserPacketManager.Connect(PID.USERINFO_REGIST, new SendUerInfoRegist { userkey = "tester@example.com", platformid = 1 },
            (req, resp) => reply = PoserUserAccountManager.ReadReply<RecvUserInfoRegist>(resp) ?? new RecvUserInfoRegist { status = "none" });
        return reply;
    }

    [Fact]
    public void RegistReplyIsReadAndAnUnreachedServerGivesNone()
    {
        Environment.SetEnvironmentVariable("POSER_SERVER_URL", server.Start());
        RecvUserInfoRegist registed = Regist();
        Assert.Equal("ok", registed.status);
        Assert.False(string.IsNullOrEmpty(registed.data));

        server.Stop();
        Assert.Equal("none", Regist().status);
    }
}
