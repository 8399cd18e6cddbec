using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The notice window opened from the main page, with the web view stand-in given the notice URL.</summary>
public class NoticeTests : LoggedInTest
{
    [Fact]
    public void TheNoticeWindowLoadsTheNoticeUrlAndShowsItsView()
    {
        Login(TutorialProgress.TutorialProgressComplete);
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_LobbyStage != null
            && StageManager.Instance.m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.MainMenu, 20f));
        // The first main menu of the day has opened the notice by itself; the main page's button opens it again.
        UILobby lobby = UIManager.Instance.m_UILobby;
        UINoticeWindow[] shown = lobby.windowTransform.GetComponentsInChildren<UINoticeWindow>();
        Assert.Single(shown);
        Array.Find(lobby.m_UIMainPanel.GetComponentsInChildren<UnityEngine.UI.Button>(), b => b.name == "NoticeButton").onClick.Invoke();
        UINoticeWindow window = lobby.windowTransform.GetComponentsInChildren<UINoticeWindow>().Except(shown).Single();
        WebViewBehavior view = window.webViewBehavior;
        Assert.Equal(DataTable.Instance.GetOZGameSetting().noticeWindowUrl, view.Url);
        Assert.True(Host.RunUntil(() => view.Visibility, 2f));
    }
}
