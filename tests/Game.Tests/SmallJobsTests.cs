using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The smaller jobs the start offers: the splash scene, the server select, the check mode, and a
/// Start with no server listening.
/// </summary>
public class SmallJobsTests : HostTest
{
    public SmallJobsTests()
    {
        Host.LoadSceneDescriptions(Path.Combine(AppContext.BaseDirectory, "Scenes.json"));
    }

    public override void Dispose()
    {
        base.Dispose();
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
    }

    [Fact]
    public void SplashShowsEachEntryForItsTimeThenTheTitle()
    {
        Host.LoadScene("GamePreprocesser");
        Assert.True(Host.RunUntil(() => GameObject.Find("SplashScene/Splash1") != null, 30f));
        float shown = Time.time;
        Assert.Null(GameObject.Find("SplashScene/Splash2"));

        Assert.True(Host.RunUntil(() => GameObject.Find("SplashScene/Splash2") != null, 5f));
        Assert.InRange(Time.time - shown, 1.9f, 2.1f);
        Assert.Null(GameObject.Find("SplashScene/Splash1"));

        Assert.True(Host.RunUntil(() => GameObject.Find("StartPage") != null, 5f));
        Assert.InRange(Time.time - shown, 3.9f, 4.2f);
    }

    [Fact]
    public void AKeyPressSkipsTheSplashesToTheTitle()
    {
        Host.LoadScene("GamePreprocesser");
        Assert.True(Host.RunUntil(() => GameObject.Find("SplashScene/Splash1") != null, 30f));
        Host.RunFor(0.5f);
        Assert.NotNull(GameObject.Find("SplashScene/Splash1"));

        // The key is down for one frame; the next frame loads the title.
        Host.PressKey(KeyCode.Space);
        Host.Step();
        Host.Step();
        Assert.NotNull(GameObject.Find("StartPage"));
        Assert.Null(GameObject.Find("SplashScene"));
    }

    [Fact]
    public void StartWithNothingListeningLogsTheRefusalAndOffersARetry()
    {
        TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        closed.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port);
        Host.LoadScene("GamePreprocesser");
        Assert.True(Host.RunUntil(() => GameObject.Find("StartPage/UITitlePanel/StartButton") != null, 30f));

        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(TextWriter.Synchronized(log));
        try
        {
            GameObject.Find("StartPage/UITitlePanel/StartButton").GetComponent<Button>().onClick.Invoke();
            // The refusal, thrown on the connect callback's pool thread, reaches the log.
            Assert.True(Host.RunUntil(() => log.ToString().Contains("SocketException"), 5f));
            // The start page's 20-second timeout then offers a retry.
            Assert.True(Host.RunUntil(() => UIManager.Instance.m_UILoading.m_SmallLoadingTextComponent.text == LanguageParser.GetText("ConnectFail01"), 25f));
            Assert.False(SocketNetManager.Instance.m_IsConnected);
        }
        finally { Console.SetOut(console); }
    }

    [Fact]
    public void ServerSelectSwitchesSlotAndServerKeepingEachSlotsLocalSave()
    {
        Host.LoadScene("GamePreprocesser");
        Assert.True(Host.RunUntil(() => GameObject.Find("StartPage") != null, 30f));
        // The panel's buttons: one per server entry, five account slots.
        UIServerSelect select = new GameObject("ServerSelect").AddComponent<UIServerSelect>();
        select.m_ServerBtnImgComponentAry = Images(Enum.GetValues(typeof(SocketNetManager.ServerEnum)).Length);
        select.m_IDBtnImgComponentAry = Images(5);
        SocketNetManager net = SocketNetManager.Instance;
        Player player = Player.Instance;
        SocketNetManager.ServerEnum server = net.m_CurrentSelectServer;
        string Save(int slot) { return Application.persistentDataPath + "/PlayerInfo" + (int)server + slot + ".data"; }

        player.m_LocalData.m_FacebookName = "Slot0";
        select.SetID(1);
        Assert.Equal(1, net.m_CurrentSelectID);
        Assert.True(File.Exists(Save(0)));
        Assert.Equal("KeyMan", player.m_LocalData.m_FacebookName);
        Assert.Equal(Color.red, select.m_IDBtnImgComponentAry[1].color);

        player.m_LocalData.m_FacebookName = "Slot1";
        select.SetID("0");
        Assert.Equal(0, net.m_CurrentSelectID);
        Assert.Equal("Slot0", player.m_LocalData.m_FacebookName);
        Assert.Equal(Color.white, select.m_IDBtnImgComponentAry[1].color);
        // Text that is no number picks slot 0 again.
        select.SetID("x");
        Assert.Equal(0, net.m_CurrentSelectID);
        Assert.Equal(Color.red, select.m_IDBtnImgComponentAry[0].color);

        // Another server entry starts from the template's save, and switching back finds slot 0's.
        select.SetServer((int)SocketNetManager.ServerEnum.AWS);
        Assert.Equal(SocketNetManager.ServerEnum.AWS, net.m_CurrentSelectServer);
        Assert.Equal("KeyMan", player.m_LocalData.m_FacebookName);
        Assert.Equal(Color.red, select.m_ServerBtnImgComponentAry[0].color);
        select.SetServer((int)server);
        Assert.Equal("Slot0", player.m_LocalData.m_FacebookName);
        select.SetID(1);
        Assert.Equal("Slot1", player.m_LocalData.m_FacebookName);
    }

    [Fact]
    public void CheckModeSceneOpensTheSoundCheckOnScene03WithItsIds()
    {
        // The start with the check scene first, as a player built with it would.
        Host.LoadScene("CheckMode");
        Assert.True(Host.RunUntil(() => GameObject.Find("SoundCheckMode") != null, 10f));
        Host.Step();

        // The role list the check offers: its hero ids, then its monster ids.
        Player player = Player.Instance;
        Assert.Equal(new[] { IDConverter.GetNumericID("H00011001") }, player.m_RemoteData.user_role.ConvertAll(r => r.role_code));
        Assert.Equal(new[] { IDConverter.GetNumericID("M00361001"), IDConverter.GetNumericID("M00411001") }, player.m_RemoteData.user_pet.ConvertAll(p => p.pet_code));
        Assert.Equal("Scene03", GameObject.Find("SceneManager/Scene03").name);
        Assert.NotNull(GameObject.Find("EffectCheckMode"));
        Assert.NotNull(GameObject.Find("Effect Pool"));
        // Every sound set is loaded for the check, and the game's UI stays off.
        AudioManager audio = AudioManager.Instance;
        Assert.True(Host.RunUntil(() => audio.IsLoadBattleComplete() && audio.IsLoadFlowComplete(), 5f));
        Assert.False(UIManager.Instance.isActiveAndEnabled);
        // With no GameInitializer in the scene, the network manager keeps its default server.
        Assert.Equal(SocketNetManager.ServerEnum.GoogleCloud2, SocketNetManager.Instance.m_CurrentSelectServer);
    }

    static UnityEngine.UI.Image[] Images(int count)
    {
        UnityEngine.UI.Image[] images = new UnityEngine.UI.Image[count];
        for (int i = 0; i < count; i++) images[i] = new GameObject("Button" + i).AddComponent<UnityEngine.UI.Image>();
        return images;
    }
}
