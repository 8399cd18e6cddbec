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
    public void StartWithNothingListeningOffersARetryAtOnceOnBothHops()
    {
        TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        closed.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port);
        Host.LoadScene("GamePreprocesser");
        Assert.True(Host.RunUntil(() => GameObject.Find("StartPage/UITitlePanel/StartButton") != null, 30f));

        // The refused proxy connect is reported: the retry comes well before the start page's 20-second timeout.
        GameObject.Find("StartPage/UITitlePanel/StartButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(AtPace(() => UIManager.Instance.m_UILoading.m_SmallLoadingTextComponent.text == LanguageParser.GetText("ConnectFail01"), 5f));
        Assert.False(SocketNetManager.Instance.m_IsConnected);

        // So is a refused game-server hop, which has its address, as the version check's reply starts it.
        int code = -1;
        SocketNetManager.Instance.ConnectToServer(c => code = c, new[] { "127.0.0.1", "0" }, true);
        Assert.True(AtPace(() => code == 0, 5f));
    }

    [Fact]
    public void CheckModeSceneOpensTheSoundCheckOnScene03AndItsButtonsLoadARoleAndPlayItsAttack()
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

        // Its OnGUI: the dropdown, a role in it, Load: the role's model twice, its effects in the pool.
        foreach (string text in new[] { ">>", "H00011001", "Load" }) { Host.ClickGUI(text); Host.Step(); }
        EffectCheckMode check = GameObject.Find("EffectCheckMode").GetComponent<EffectCheckMode>();
        // The seven in-and-out effects, then the role's attack effect.
        Assert.True(Host.RunUntil(() => check.m_EffectList.Count == 8, 2f));
        Assert.NotNull(GameObject.Find("PlayerModel"));
        Assert.NotNull(GameObject.Find("EnemyModel"));
        GameObject fx = check.m_EffectList.Find(e => e.effectObj.name.StartsWith("FX_H00011001_Attack01")).effectObj;
        Assert.False(fx.activeSelf);
        // Attack01: the model's hit shows the attack's effect and wounds the other model.
        Host.ClickGUI("Attack01");
        Assert.True(Host.RunUntil(() => fx.activeSelf, 1f));
        Animator enemy = GameObject.Find("EnemyModel").GetComponent<Animator>();
        Assert.True(Host.RunUntil(() => enemy.GetBool("Wound") || enemy.GetBool("WoundBig"), 1f));
    }
}
