using System;
using System.Collections.Generic;
using Facebook.Unity;
using Packet;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The lobby behind the login, against the stand-in game server.</summary>
public class LobbyTests : LoggedInTest
{
    static LobbyStage Lobby { get { return StageManager.Instance.m_LobbyStage; } }
    static UILobby UI { get { return UIManager.Instance.m_UILobby; } }

    public override void Dispose()
    {
        FB.LogOut();
        base.Dispose();
    }

    [Fact]
    public void LobbyComesUpToTheMainMenu()
    {
        GameServer.Account account = ToMainMenu();
        NoErrors();
        Assert.Equal(GameServer.StartGold.ToString(), UI.m_UIMainPanel.m_GoldTextComponent.text);
        Assert.Equal(GameServer.StartEmerald.ToString(), UI.m_UIMainPanel.m_EmeraldTextComponent.text);
        Assert.False(UI.m_UIMainPanel.mailStateGameObject.activeSelf);

        // A mail arrives; the main page shows it once the mail list has been read.
        m_Server.SendMail(account, "1", (int)ItemType.Gold, 10);
        Tap(UIMainPageButton.PageList.Mail);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.Mail), 10f));
        UI.m_UIMailWindow.GoToMainMenu();
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.MainMenu), 10f));
        // The badge is drawn when the main page comes up again, here on the way back from the map.
        Tap(UIMainPageButton.PageList.Story);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.BrowseMap), 20f));
        Assert.True(Host.RunUntil(() => !UI.m_UIMapPanel.IsInStroyAnim(), 20f));
        Lobby.ChangePhaseToMainMenuFromBrowseMap();
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.MainMenu), 20f));
        Assert.True(UI.m_UIMainPanel.mailStateGameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void AFundCheckSeesTheGoldOfTheLatestSync()
    {
        GameServer.Account account = ToMainMenu();
        // Gold spent elsewhere: the map sync's reply brings the account's gold.
        account.User.account_gold = 7;
        Tap(UIMainPageButton.PageList.Story);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.BrowseMap), 20f));
        Assert.Equal(7, Player.Instance.m_RemoteAttData.account_gold);
    }

    [Fact]
    public void AMissionIsClaimed()
    {
        GameServer.Account account = ToMainMenu();
        // The player's button opens the profile window; its mission list comes from the server.
        Click(UI.m_UIMainPanel, "PlayerButton");
        UIMissionBar bar = null;
        Assert.True(Host.RunUntil(() => (bar = UI.m_UIPlayerDataWindow.m_MissionGrid.GetComponentInChildren<UIMissionBar>()) != null, 10f));
        Assert.Equal(2, UI.m_UIPlayerDataWindow.m_MissionGrid.transform.childCount);
        // The daily login mission is reached and listed first; its claim gives its gold.
        Button claim = Array.Find(bar.GetComponentsInChildren<Button>(), b => b.name == "_btnForReward");
        Assert.True(claim.interactable);
        claim.onClick.Invoke();
        Assert.True(Host.RunUntil(() => DataCenter.Instance.m_MissionList.Count == 1 && !claim.interactable, 10f));
        Assert.Equal(GameServer.StartGold + 100, account.User.account_gold);
        Assert.True(Host.RunUntil(() => Player.Instance.m_RemoteAttData.account_gold == GameServer.StartGold + 100, 10f));
        // The server's attribute update (1101) brings the new gold to the main page's header.
        Assert.True(Host.RunUntil(() => UI.m_UIMainPanel.m_GoldTextComponent.text == (GameServer.StartGold + 100).ToString(), 10f));
        Assert.Equal(GameServer.StartEmerald.ToString(), UI.m_UIMainPanel.m_EmeraldTextComponent.text);
        NoErrors();
    }

    [Fact]
    public void MissionTextsShowInBothLanguages()
    {
        ToMainMenu();
        Click(UI.m_UIMainPanel, "PlayerButton");
        Transform grid = UI.m_UIPlayerDataWindow.m_MissionGrid.transform;
        Assert.True(Host.RunUntil(() => grid.GetComponentsInChildren<UIMissionBar>().Length == 2, 10f));
        Assert.DoesNotContain(grid.GetComponentsInChildren<Text>(true), t => t.text.StartsWith("#"));
        // The language picked in the options is the bars' too.
        UI.m_UIPlayerDataWindow.HideWindow();
        Tap(UIMainPageButton.PageList.Option);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.Option), 10f));
        Click(UI.m_UIOptionPanel, "ChineseTraditional");
        Assert.Contains(grid.GetComponentsInChildren<Text>(true), t => t.text == LanguageParser.GetText("AchievementTask002"));
        Assert.DoesNotContain(grid.GetComponentsInChildren<Text>(true), t => t.text.StartsWith("#"));
        NoErrors();
    }

    /// <summary>A tap on one of the main page's buttons: pressed and released at one point.</summary>
    internal static void Tap(UIMainPageButton.PageList page)
    {
        foreach (UIMainPageButton b in UI.m_UIMainPanel.GetComponentsInChildren<UIMainPageButton>())
            if (b.m_Page == page)
            {
                var e = new PointerEventData { pressPosition = Vector2.zero, position = Vector2.zero };
                b.OnPointerDown(e);
                b.OnPointerUp(e);
            }
    }

    static bool At(LobbyStage.PhaseList phase) { return Lobby != null && Lobby.m_CurrentPhase == phase; }

    static void Cleared(GameServer.Account account, int world, int stages)
    {
        for (int i = 1; i <= stages; i++)
            account.User.map_stage.Add(new MapStage { map_id = 1100000 + world * 1000 + i, map_score = GameServer.ClearScore });
    }

    [Fact]
    public void StoryRunsFromTheMapToTheStageStart()
    {
        GameServer.Account account = ToMainMenu();
        Cleared(account, 1, 1);
        Tap(UIMainPageButton.PageList.Story);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.BrowseMap), 20f));
        // A world's first visit plays its story first.
        Assert.True(Host.RunUntil(() => !UI.m_UIMapPanel.IsInStroyAnim(), 20f));
        UIWorldRoot map = UI.m_UIMapPanel.m_UIWorldRoot;
        Assert.True(map.m_StageButtonAry[2].m_ButtonComponent.interactable);
        Assert.False(map.m_StageButtonAry[3].m_ButtonComponent.interactable);

        map.m_StageButtonAry[2].m_ButtonComponent.onClick.Invoke();
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.SelectTeamStory), 20f));
        Assert.Equal("0102", Player.Instance.m_CurrentPlayingStage);

        Array.Find(UI.m_UISelectTeamPanel.GetComponentsInChildren<Button>(), b => b.name == "StartButton").onClick.Invoke();
        LobbyStage lobby = Lobby;
        // The lobby ends in its Release phase with StageManager.ChangeStage(SingleStage), which drops the lobby.
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_LobbyStage == null, 20f));
        NoErrors();
        Assert.Equal(LobbyStage.PhaseList.Release, lobby.m_CurrentPhase);
        Assert.Equal(StageManager.StageList.SingleStage, lobby.m_NextStage);
        Assert.NotEqual(0, SocketNetManager.Instance.m_CurrentGameID);
        Assert.Equal(account.User.user_role[0].role_code, Player.Instance.m_LocalData.m_CurrentTeam.captain);
    }

    [Fact]
    public void AFadeBegunJustAfterTheMapOpensIsKept()
    {
        ToMainMenu();
        // The map settles (its story over, its scroll done); it fades its loading screen out 0.7 s later.
        Func<bool> settled = () => At(LobbyStage.PhaseList.BrowseMap) && !UI.m_UIMapPanel.IsInStroyAnim() && UI.m_UIMapPanel.IsMoveScrollComplete();
        Tap(UIMainPageButton.PageList.Story);
        Assert.True(Host.RunUntil(settled, 20f));
        Host.RunFor(0.3f);
        Host.PressKey(KeyCode.Escape);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.MainMenu), 20f));

        // A stage started 0.3 s after the map settles again, its replies coming within a frame as at the start's pace.
        Tap(UIMainPageButton.PageList.Story);
        Assert.True(Host.RunUntil(settled, 20f));
        Host.RunFor(0.3f);
        UI.m_UIMapPanel.m_UIWorldRoot.m_StageButtonAry[1].m_ButtonComponent.onClick.Invoke();
        Assert.True(AtPace(() => At(LobbyStage.PhaseList.SelectTeamStory), 20f));
        Click(UI.m_UISelectTeamPanel, "StartButton");
        Assert.True(AtPace(() => StageManager.Instance.m_LobbyStage == null, 20f));
        NoErrors();
    }

    /// <summary>A click of the panel's button of that name.</summary>
    internal static void Click(Component panel, string name)
    {
        Array.Find(panel.GetComponentsInChildren<Button>(), b => b.name == name).onClick.Invoke();
    }

    [Fact]
    public void OptionsSetSoundAndLanguage()
    {
        ToMainMenu();
        Tap(UIMainPageButton.PageList.Option);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.Option), 10f));
        Click(UI.m_UIOptionPanel, "SoundOff");
        Click(UI.m_UIOptionPanel, "ChineseTraditional");
        Assert.False(Player.Instance.m_LocalData.m_IsSoundOn);
        Assert.False(AudioManager.Instance.IsSoundON());
        Assert.Equal(SystemLanguage.ChineseTraditional, Player.Instance.m_LocalData.m_LastSelectLanguage);
        Assert.Equal(SystemLanguage.ChineseTraditional, UIManager.Instance.m_CurrentLanguage);

        UI.m_UIOptionPanel.HidePanel();
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.MainMenu), 10f));
        NoErrors();
    }

    [Fact]
    public void FacebookIsBoundFromTheOptions()
    {
        GameServer.Account account = ToMainMenu();
        Tap(UIMainPageButton.PageList.Option);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.Option), 10f));
        // Not logged in to Facebook: the bind fails by the code's own path and nothing is bound.
        Click(UI.m_UIOptionPanel, "Facebook");
        Assert.True(Host.RunUntil(() => UIManager.Instance.m_UILoading.m_MsgTextComponent.text == LanguageParser.GetText("ConnectFail01"), 5f));
        Assert.False(Player.Instance.m_LocalData.m_IsBind);
        Assert.True(string.IsNullOrEmpty(account.SnsId));
        UIManager.Instance.m_UILoading.HideMsg();

        // Logged in: the request logs in again on its way; the account is bound, and the lobby goes back to the start page.
        FB.LogInForTest("2001", new[] { "public_profile", "email", "user_friends" });
        Click(UI.m_UIOptionPanel, "Facebook");
        Assert.True(Host.RunUntil(() => { System.Threading.Thread.Sleep(5); return Player.Instance.m_LocalData.m_IsBind; }, 10f));
        Assert.Equal("2001", account.SnsId);
        Assert.Equal("2001", Player.Instance.m_LocalData.m_FacebookID);
        UIManager.Instance.m_UILoading.m_CheckOKButtonComponent.onClick.Invoke();
        Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(UIStartPage)) != null, 20f));
        NoErrors();
    }

    [Fact]
    public void ALoginElsewhereSendsTheLobbyBackToTheStartPage()
    {
        ToMainMenu();
        Tap(UIMainPageButton.PageList.Option);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.Option), 10f));
        // The same account logs in from elsewhere: the server's common-error reply logs this client out.
        using (var other = new System.Net.Sockets.TcpClient("127.0.0.1", m_Server.Port))
        {
            other.GetStream().Write(GameServer.Frame(1001, new UserLogin { user_access_token = Player.Instance.GetLoginToken() }));
            Assert.True(Host.RunUntil(() => UIManager.Instance.m_UILoading.m_MsgCheckedAction != null, 10f));
        }
        UIManager.Instance.m_UILoading.HideMsg();
        Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(UIStartPage)) != null, 20f));
        Assert.Null(StageManager.Instance.m_LobbyStage);
        NoErrors();
    }

    [Fact]
    public void ATeamEditIsSavedAndReadBack()
    {
        ToMainMenu();
        Tap(UIMainPageButton.PageList.Team);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.TeamEdit), 20f));
        UITeamEditPanel panel = UI.m_UITeamEditPanel;
        int[] before = Player.Instance.m_LocalData.m_CurrentTeam.pet_list.ConvertAll(p => p.pet_code).ToArray();

        // The first pet's card opens the monster window; the team's third pet is picked, so the two swap.
        UITeamEditInfoPanelList cards = panel.m_InfoPanelGridTransform.GetComponentInChildren<UITeamEditInfoPanelList>();
        cards.m_UITeamEditInfoPanelAry[0].m_PanelButton.onClick.Invoke();
        Assert.True(panel.m_UISelectMonsterWindow.IsOpenWindow());
        UIMonsterEditButton third = panel.m_UISelectMonsterWindow.m_MonsterIconList.Find(b => b.m_CharacterData.pet_code == before[2]);
        third.GetComponent<Button>().onClick.Invoke();
        panel.m_UISelectMonsterWindow.m_OKButtonObject.GetComponent<Button>().onClick.Invoke();
        int[] swapped = { before[2], before[1], before[0], before[3] };
        Assert.Equal(swapped, Player.Instance.m_LocalData.m_CurrentTeam.pet_list.ConvertAll(p => p.pet_code).ToArray());

        // Leaving the editor saves the local data on the way to the main menu; the save reads back with the edit.
        Click(panel, "QuitButton");
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.MainMenu), 20f));
        Player.Instance.m_LocalData = null;
        Player.Instance.LoadPlayerLocalSaveData();
        Assert.Equal(swapped, Player.Instance.m_LocalData.m_CurrentTeam.pet_list.ConvertAll(p => p.pet_code).ToArray());
        NoErrors();
    }

    [Fact]
    public void ALongPressOnAPetShowsItsPageAndPicksNothing()
    {
        ToMainMenu();
        Tap(UIMainPageButton.PageList.Team);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.TeamEdit), 20f));
        UITeamEditPanel panel = UI.m_UITeamEditPanel;
        int[] before = Player.Instance.m_LocalData.m_CurrentTeam.pet_list.ConvertAll(p => p.pet_code).ToArray();
        panel.m_InfoPanelGridTransform.GetComponentInChildren<UITeamEditInfoPanelList>().m_UITeamEditInfoPanelAry[0].m_PanelButton.onClick.Invoke();
        UIMonsterEditButton third = panel.m_UISelectMonsterWindow.m_MonsterIconList.Find(b => b.m_CharacterData.pet_code == before[2]);

        // Held past the delay, the role page opens; the click that ends the press picks no pet.
        var e = new PointerEventData();
        third.OnPointerDown(e);
        Host.RunFor(1f);
        third.OnPointerUp(e);
        third.GetComponent<Button>().onClick.Invoke();
        Assert.Same(third.m_CharacterData, UI.m_UIMonsterRoleDataPanel.MonsterUserData);
        panel.m_UISelectMonsterWindow.m_OKButtonObject.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(before, Player.Instance.m_LocalData.m_CurrentTeam.pet_list.ConvertAll(p => p.pet_code).ToArray());
        NoErrors();
    }

    [Fact]
    public void MapSyncKeepsEveryPage()
    {
        GameServer.Account account = ToMainMenu();
        // 150 stages of other worlds come first, so world 01's cleared stages are on the second page.
        for (int world = 2; world <= 11; world++) Cleared(account, world, 15);
        Cleared(account, 1, 1);
        Tap(UIMainPageButton.PageList.Story);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.BrowseMap), 20f));
        Assert.Equal(151, Player.Instance.m_RemoteData.map_stage.Count);
        Assert.True(UI.m_UIMapPanel.m_UIWorldRoot.m_StageButtonAry[2].m_ButtonComponent.interactable);
    }
}
