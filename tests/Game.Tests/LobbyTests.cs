using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The lobby behind the login, against the stand-in game server.</summary>
public class LobbyTests : LoggedInTest
{
    readonly List<string> m_Errors = new List<string>();

    static LobbyStage Lobby { get { return StageManager.Instance.m_LobbyStage; } }
    static UILobby UI { get { return UIManager.Instance.m_UILobby; } }

    GameServer.Account ToMainMenu()
    {
        Application.logMessageReceived += (condition, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error) m_Errors.Add(condition + "\n" + stack);
        };
        GameServer.Account account = Login(TutorialProgress.TutorialProgressComplete);
        Assert.True(Host.RunUntil(() => Lobby != null && Lobby.m_CurrentPhase == LobbyStage.PhaseList.MainMenu, 30f));
        Host.RunFor(0.5f);
        return account;
    }

    void NoErrors() { Assert.True(m_Errors.Count == 0, string.Join("\n", m_Errors)); }

    [Fact]
    public void LobbyComesUpToTheMainMenu()
    {
        ToMainMenu();
        NoErrors();
        Assert.Equal(GameServer.StartGold.ToString(), UI.m_UIMainPanel.m_GoldTextComponent.text);
    }
}
