/*
 * Runs the game's start from its first scene under the test host and checks that it reaches a
 * usable title screen. Scene descriptions are loaded, then the preprocessing scene runs frames
 * until a StartPage object exists, plus two more seconds. Every error or exception logged
 * meanwhile is collected and must be none.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class StartupTests : HostTest
{
    [Fact]
    public void StartUpRunsToTheTitleScreen()
    {
        var problems = new List<string>();
        // The handler is attached before any scene loads, so it catches errors from the whole
        // start.
        Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception || type == LogType.Error) problems.Add(text); };

        // As the start does: the scenes' values, the first scene, then frames.
        Host.LoadSceneDescriptions(Path.Combine(AppContext.BaseDirectory, "Scenes.json"));
        Host.LoadScene("GamePreprocesser");
        Assert.True(Host.RunUntil(() => GameObject.Find("StartPage") != null, 30f));
        // Frames keep running after StartPage appears, so errors logged just after the title shows
        // still reach the list.
        Host.RunFor(2f);

        // FindObjectOfType returns null when no live object of a type exists, so each listed
        // manager must have been created.
        foreach (Type manager in new[] { typeof(SocketNetManager), typeof(Player), typeof(ResourceManager), typeof(UIManager), typeof(DataCenter),
            typeof(DataTable), typeof(StageManager), typeof(AudioManager), typeof(PartyTrackController), typeof(IAPManager), typeof(FacebookAgent) })
            Assert.NotNull(UnityEngine.Object.FindObjectOfType(manager));
        // No save yet: the team comes from PlayerData/000000003.
        Assert.Equal(100101, Player.Instance.m_LocalData.m_CurrentTeam.captain);
        Assert.True(UIManager.Instance.isUILoadingRdy);
        Assert.Equal(SystemLanguage.English, UIManager.Instance.m_CurrentLanguage);
        Assert.Equal("Quit the game?", LanguageParser.GetText("StatusCode-20"));
        // The title screen is up and waits for its Start button.
        Assert.NotNull(GameObject.Find("StartPage").GetComponent<UIStartPage>());
        Assert.True(((UITitlePanel)UnityEngine.Object.FindObjectOfType(typeof(UITitlePanel))).interactiveStart);
        Assert.Empty(problems);
    }
}
