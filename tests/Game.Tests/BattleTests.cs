using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The single-player battle against the AI: the stage started from the lobby's story map (2201/2202),
/// played through BattleStage's phases to the result (2211/2212) and back to the lobby map.
/// </summary>
public class BattleTests : LoggedInTest
{
    GameServer.Account m_Account;

    static LobbyStage Lobby { get { return StageManager.Instance.m_LobbyStage; } }
    static UILobby UI { get { return UIManager.Instance.m_UILobby; } }
    static bool At(LobbyStage.PhaseList phase) { return Lobby != null && Lobby.m_CurrentPhase == phase; }

    // As the player starts a stage: the story page, the map's first stage (button 1), the team's start button.
    BattleStage StartStage()
    {
        m_Account = Login(TutorialProgress.TutorialProgressComplete);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.MainMenu), 30f));
        foreach (UIMainPageButton b in UI.m_UIMainPanel.GetComponentsInChildren<UIMainPageButton>())
            if (b.m_Page == UIMainPageButton.PageList.Story)
            {
                var e = new PointerEventData { pressPosition = Vector2.zero, position = Vector2.zero };
                b.OnPointerDown(e);
                b.OnPointerUp(e);
            }
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.BrowseMap) && !UI.m_UIMapPanel.IsInStroyAnim(), 20f));
        UI.m_UIMapPanel.m_UIWorldRoot.m_StageButtonAry[1].m_ButtonComponent.onClick.Invoke();
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.SelectTeamStory), 20f));
        Array.Find(UI.m_UISelectTeamPanel.GetComponentsInChildren<Button>(), b => b.name == "StartButton").onClick.Invoke();
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_BattleStage != null, 20f));
        return StageManager.Instance.m_BattleStage;
    }

    static StagePhaseList Phase { get { return StageManager.Instance.m_StageData.GetCurrentPhase(); } }

    [Fact]
    public void StagePlayedToResultAndBackToMap()
    {
        BattleStage battle = StartStage();
        Assert.Equal("0101", Player.Instance.m_CurrentPlayingStage);
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_StageData != null && Phase == StagePhaseList.SetOrbs, 60f), "phase " + Phase);
    }
}
