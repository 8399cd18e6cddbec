using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the tests of what lies behind the login: a stand-in game server of the test's own, the start
/// run to the title, and a login begun behind the integrity check, as NetworkTests does it.
/// </summary>
public abstract class LoggedInTest : HostTest
{
    protected readonly GameServer m_Server = new GameServer();
    /// <summary>The errors and exceptions logged since <see cref="ToMainMenu"/>.</summary>
    protected readonly List<string> m_Errors = new List<string>();

    protected LoggedInTest()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + m_Server.Port);
        Host.LoadSceneDescriptions(Path.Combine(AppContext.BaseDirectory, "Scenes.json"));
        Host.LoadScene("GamePreprocesser");
        Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(UIStartPage)) != null, 30f));
        // What an update leaves in the persistent folder: the bundle manifest and the asset mapping.
        string assets = TordaRixUpdatesConfig.PATH_ASSET;
        Directory.CreateDirectory(assets);
        File.WriteAllBytes(assets + "/AssetBundles", new byte[0]);
        using (FileStream file = File.Create(assets + "/AssetMapping"))
            new BinaryFormatter().Serialize(file, new Dictionary<string, ResourceManager.AssetInfo>());
    }

    public override void Dispose()
    {
        base.Dispose();
        m_Server.Dispose();
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
    }

    /// <summary>Makes the player's account with the given tutorial progress (and what <paramref name="setUp"/> gives it)
    /// and logs in behind the check.</summary>
    protected GameServer.Account Login(TutorialProgress progress, Action<GameServer.Account> setUp = null)
    {
        GameServer.Account account = m_Server.Create(Player.Instance.GetLoginToken());
        account.User.tutorial_progress = (int)progress;
        if (setUp != null) setUp(account);
        UIStartPage page = (UIStartPage)UnityEngine.Object.FindObjectOfType(typeof(UIStartPage));
        SocketNetManager.Instance.ConnectToProxy(code => page.StartCoroutine("CheckServerService"));
        // The replies come in real time: the frames wait for them a little, as the start's frames do.
        Assert.True(Host.RunUntil(() => { System.Threading.Thread.Sleep(5); return SocketNetManager.Instance.m_IsLoggedIn; }, 20f));
        return account;
    }

    /// <summary>Logs in an account that has done the tutorial (and what <paramref name="setUp"/> gives it), keeping the
    /// errors logged from here on, and waits for the lobby's main menu.</summary>
    protected GameServer.Account ToMainMenu(Action<GameServer.Account> setUp = null)
    {
        Application.logMessageReceived += (condition, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error) m_Errors.Add(condition + "\n" + stack);
        };
        GameServer.Account account = Login(TutorialProgress.TutorialProgressComplete, setUp);
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_LobbyStage != null
            && StageManager.Instance.m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.MainMenu, 30f));
        Host.RunFor(0.5f);
        return account;
    }

    protected void NoErrors() { Assert.True(m_Errors.Count == 0, string.Join("\n", m_Errors)); }
}
