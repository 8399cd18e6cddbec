using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Packet;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The title's Start and what lies behind the integrity check, against the stand-in game server
/// (stubs/GameServer) that the setting GAME_SERVER points the client at. Where a test needs replies
/// the stand-in never gives, a peer of the test's own plays the server byte by byte.
/// </summary>
public class NetworkTests : HostTest
{
    readonly GameServer m_Server = new GameServer();

    public NetworkTests()
    {
        Point(m_Server.Port);
        Host.LoadSceneDescriptions(Path.Combine(AppContext.BaseDirectory, "Scenes.json"));
        Host.LoadScene("GamePreprocesser");
        Assert.True(Host.RunUntil(() => Page != null, 30f));
    }

    public override void Dispose()
    {
        base.Dispose();
        m_Server.Dispose();
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
    }

    static void Point(int port) { Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + port); }
    static UIStartPage Page { get { return (UIStartPage)UnityEngine.Object.FindObjectOfType(typeof(UIStartPage)); } }
    static UILoading Loading { get { return UIManager.Instance.m_UILoading; } }

    /// <summary>A server played by the test on 127.0.0.1: it takes the client's connection and reads and writes raw bytes.</summary>
    sealed class Peer : IDisposable
    {
        readonly TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);
        readonly System.Threading.Tasks.Task<TcpClient> m_Client;

        public Peer()
        {
            m_Listener.Start();
            m_Client = m_Listener.AcceptTcpClientAsync();
            Point(((IPEndPoint)m_Listener.LocalEndpoint).Port);
        }

        /// <summary>Runs frames at the start's pace until the client's next frame has come, and gives its packet id.</summary>
        public int Read()
        {
            Assert.True(AtPace(() => m_Client.IsCompleted && m_Client.Result.Available >= 6, 5f));
            byte[] head = new byte[6];
            m_Client.Result.GetStream().ReadExactly(head);
            m_Client.Result.GetStream().ReadExactly(new byte[(head[0] << 8 | head[1]) - 4]);
            return head[2] << 24 | head[3] << 16 | head[4] << 8 | head[5];
        }

        public void Write(IEnumerable<byte> bytes)
        {
            m_Client.Result.NoDelay = true;
            m_Client.Result.GetStream().Write(bytes.ToArray());
        }

        public void Dispose()
        {
            if (m_Client.IsCompletedSuccessfully) m_Client.Result.Close();
            m_Listener.Stop();
        }
    }

    [Fact]
    public void StartConnectsToTheProxyAndEndsAtTheIntegrityCheck()
    {
        GameObject.Find("StartPage/UITitlePanel/StartButton").GetComponent<Button>().onClick.Invoke();

        // Off Android the native check cannot run: the flow stops at the InvalidKeystore screen.
        string invalid = LanguageParser.GetText("InvalidKeystore");
        Assert.True(AtPace(() => Loading.m_SmallLoadingTextComponent.text == invalid, 10f));
        Host.RunFor(2f);
        Assert.Equal(invalid, Loading.m_SmallLoadingTextComponent.text);
        Assert.True(SocketNetManager.Instance.connected);
        Assert.False(SocketNetManager.Instance.m_IsLoggedIn);
        Assert.Null(m_Server.Find(Player.Instance.GetLoginToken()));
    }

    [Fact]
    public void LoginBehindTheCheckMakesANewAccountAndEntersTheTutorial()
    {
        // What an update leaves in the persistent folder: the bundle manifest and the asset mapping.
        string assets = TordaRixUpdatesConfig.PATH_ASSET;
        Directory.CreateDirectory(assets);
        File.WriteAllBytes(assets + "/AssetBundles", new byte[0]);
        using (FileStream file = File.Create(assets + "/AssetMapping"))
            new BinaryFormatter().Serialize(file, new Dictionary<string, ResourceManager.AssetInfo>());

        // The step after the check, taken as GoodToEat takes it, over the proxy connection.
        UIStartPage page = Page;
        SocketNetManager.Instance.ConnectToProxy(code => page.StartCoroutine("CheckServerService"));
        Assert.True(AtPace(() => StageManager.Instance.m_CurrentStage == StageManager.StageList.TeachStage, 20f));

        Player player = Player.Instance;
        UserData account = m_Server.Find(player.GetLoginToken()).User;
        Assert.Equal(account.account_sid, player.m_RemoteData.account_sid);
        Assert.Equal(GameServer.StartGold, player.m_RemoteAttData.account_gold);
        Assert.Equal(GameServer.StartEmerald, player.emerald);
        Assert.Equal(TutorialProgress.TutorialProgressBattle, player.m_TutorialProgress);
        // The team's pets are now the account's own.
        Assert.All(player.m_LocalData.m_CurrentTeam.pet_list, pet => Assert.Contains(pet, player.m_RemoteData.user_pet));
        Assert.True(SocketNetManager.Instance.m_IsLoggedIn);
    }

    [Fact]
    public void VersionCheckOffersTheUpdateToAClientOlderThanTheServer()
    {
        using (GameServer newer = new GameServer(0, "1.0.0.1"))
        {
            Point(newer.Port);
            UIStartPage page = Page;
            SocketNetManager.Instance.ConnectToProxy(code => page.StartCoroutine("CheckVersion"));
            // The proxy and the version check answer in real time, so the frames come at the start's pace.
            Assert.True(AtPace(() => Loading.m_CheckMsgTextComponent.text == LanguageParser.GetText("ConnectFail03"), 5f));
            Host.RunFor(1f);
            Assert.False(SocketNetManager.Instance.connectToGameServer);
        }
    }

    [Fact]
    public void RequestWhileLoggedOutIsParkedThenSentAfterTheLogin()
    {
        SocketNetManager net = SocketNetManager.Instance;
        ReplyUserAttributeUnit reply = null;
        net.RequestPlayerAttributeData(r => reply = r);
        Assert.NotNull(net.WaitSendData);

        // Proxy, version check, game server, login, then the parked request; the frames come at the
        // start's pace (30 a second of the wall clock), as the race with the receive thread runs there.
        Assert.True(AtPace(() => reply != null, 10f));
        Assert.True(net.m_IsLoggedIn);
        Assert.Equal(m_Server.Find(Player.Instance.GetLoginToken()).User.account_sid, reply.user_attribute.account_sid);
        Assert.Equal(GameServer.StartGold, Player.Instance.gold);
    }

    [Fact]
    public void VersionCheckThatFailsOrTimesOutGoesBackToTheTitle()
    {
        SocketNetManager net = SocketNetManager.Instance;
        foreach (bool answer in new[] { true, false })
            using (Peer peer = new Peer())
            {
                UIStartPage page = Page;
                net.ConnectToProxy(code => page.StartCoroutine("CheckVersion"));
                Assert.Equal(10001, peer.Read());
                if (answer)
                    peer.Write(GameServer.Frame(10002, new AskServerPathRespons { status_code = 0, path_host = "" }));
                else
                {
                    // No answer: after the check's 20 seconds (of the wall clock) the timeout message;
                    // closing it goes back.
                    Assert.True(AtPace(() => Loading.m_MsgTextComponent.text == LanguageParser.GetText("ConnectFail01"), 30f));
                    Loading.HideMsg();
                }
                Assert.True(Host.RunUntil(() => Page != page, 5f));
                // No game server was named, so none is connected to.
                Host.RunFor(1f);
                Assert.False(net.connectToGameServer);
            }
    }

    [Fact]
    public void FrameReaderJoinsShortReadsSplitsJoinedFramesAndSeesTheLinkGo()
    {
        SocketNetManager net = SocketNetManager.Instance;
        List<int> answers = new List<int>();
        using (Peer peer = new Peer())
        {
            net.ConnectToProxy(code => new AskServerMaintenanceRequest().Send(res => answers.Add(res.status_code)));
            Assert.Equal(10003, peer.Read());

            // The answer arrives as one byte, then its rest with a pushed attribute update behind it.
            byte[] answer = GameServer.Frame(10004, new AskServerMaintenanceRespons { status_code = 1 });
            peer.Write(answer.Take(1));
            Thread.Sleep(100);
            peer.Write(answer.Skip(1).Concat(GameServer.Frame(1101, new UpdateAttributeUnit { attribute_data = new AttributeUnit { account_gold = 42 } })));
            Assert.True(Host.RunUntil(() => Player.Instance.m_RemoteAttData != null, 5f));
            Assert.Equal(new[] { 1 }, answers);
            Assert.Equal(42, Player.Instance.m_RemoteAttData.account_gold);
            Assert.True(net.m_IsConnected);
        }
        // The server is gone.
        Assert.True(Host.RunUntil(() => !net.m_IsConnected, 5f));
    }
}
