using System;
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
        // The main page's scene is the lobby's: the page here holds only its notice window prefab.
        UIMainPage page = (UIMainPage)new GameObject("MainPage").AddComponent(typeof(UIMainPage));
        page.uINoticeWindowPrefab = Resources.Load<UINoticeWindow>("Prefab/UI/Lobby/NoticeWindow");
        page.OpenNoticeWindow();
        WebViewBehavior view = ((UINoticeWindow)UnityEngine.Object.FindObjectOfType(typeof(UINoticeWindow))).webViewBehavior;
        Assert.Equal(DataTable.Instance.GetOZGameSetting().noticeWindowUrl, view.Url);
        Assert.True(Host.RunUntil(() => view.Visibility, 2f));
    }
}
