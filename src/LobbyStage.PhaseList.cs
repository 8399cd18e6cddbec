/*
 * Lists the lobby's phases, mostly as Load, main and End triples per screen, and moves the lobby
 * between them. Each screen-to-screen method stores the destination in m_NextPhase and switches
 * the current phase to the leaving screen's End phase through ChangePhase. ChangePhase records the
 * previous phase and the UI and scene change flags, and sets IsFirstTime on every change. The path
 * to the ranking screen fetches three leaderboards before changing phase. If the socket is not
 * logged in, that path logs in first and calls itself again on success. CheckIsForcedToStartPage
 * closes open dialogs and shows a connection message when a forced return is pending.
 */
using UnityEngine;
public partial class LobbyStage : MonoBehaviour
{
    public enum PhaseList
    {
        None,
        Load,
        Initial,
        WaitFadeOut,
        TitleLoad,
        Title,
        TitleEnd,
        TutorialLoad,
        Tutorial,
        TutorialEnd,
        MainMenuLoad,
        MainMenu,
        MainMenuEnd,
        TeamEditLoad,
        TeamEdit,
        TeamEditEnd,
        GachaCheck,
        GachaLoad,
        Gacha,
        GachaEnd,
        GachaShowLoad,
        GachaShowA,
        GachaShowB,
        GachaShowEndA,
        GachaShowEndB,
        ShopLoad,
        Shop,
        ShopEnd,
        BrowseMapLoad,
        BrowseMap,
        BrowseMapEnd,
        BrowseStageDetail,
        BrowseStageDetailEnd,
        SelectMatchMode,
        SelectMatchModeEnd,
        BrowseGameList,
        BrowseGameListEnd,
        MatchRoom,
        MatchRoomEnd,
        StoryLoad,
        Story,
        StoryEnd,
        SelectTeamLoad,
        SelectTeam,
        SelectTeamEnd,
        SelectTeamStoryLoad,
        SelectTeamStory,
        SelectTeamStoryEnd,
        OptionLoad,
        Option,
        OptionEnd,
        CommunityLoad,
        Community,
        CommunityEnd,
        RankLoad,
        Rank,
        RankEnd,
        MailLoad,
        Mail,
        MailEnd,
        QuickBattle,
        QuickBattleEnd,
        WaitFadeIn,
        Release
    }
    /// <summary>
    /// Does nothing unless the lobby is on the main menu, so repeated taps from other screens are
    /// ignored.
    /// </summary>
    public void ChangePhaseToRankFromMainMenu()
    {
        if (m_CurrentPhase != PhaseList.MainMenu)
            return;
        m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"));
        if (m_SocketNetManager.m_IsLoggedIn)
        {
            // Any earlier timeout entry for this packet type is removed before a new one is added;
            // the second callback also disconnects and clears SocketNetManager's
            // AskLeaderboardRankingReaction.
            m_SocketNetManager.RemoveTimeoutInfo(PacketType.AskLeaderboardRankingRes);
            m_SocketNetManager.AddTimeoutInfo(PacketType.AskLeaderboardRankingRes,
                () =>
                {
                    m_UILoading.HideSmallLoading();
                },
                () =>
                {
                    m_UILoading.HideSmallLoading();
                    SocketNetManager.Instance.DisconnectFromServer();
                    SocketNetManager.Instance.AskLeaderboardRankingReaction.Clear();
                },
            (int)DataTable.Instance.GetOZGameSetting().timeoutSetting);
            // Captured by the closure and shared by all three leaderboard reactions. Each reaction
            // fires the callback once, so without this flag the phase change would run up to three
            // times.
            bool changedScene = false;
            rankDataHandler handle = new rankDataHandler(this,
                ()=>
                {
                    if (changedScene == true)
                        return;
                    m_UILoading.HideSmallLoading();
                    m_NextPhase = PhaseList.RankLoad;
                    ChangePhase(PhaseList.MainMenuEnd, true, true);
                    changedScene = true;
                });
            
            // Three requests, one per leaderboard, each routed to its own handler method.
            // Whichever response is processed first hides the loading mask and starts the move to
            // RankLoad. Later responses only refill their DataCenter collections.
            m_SocketNetManager.AskLeaderboardRanking(1, 1, 100, handle.worldCycleReaction);
            m_SocketNetManager.AskLeaderboardRanking(2, 1, 100, handle.worldIntegralReaction);
            m_SocketNetManager.AskLeaderboardRanking(3, 1, 100, handle.friendReaction);
        }
        else
        {
            // Unity's Invoke takes seconds, so the timeout fires after timeoutSetting seconds
            // unless the login reply cancels it first.
            Invoke("RequestRankTimeoutAction", DataTable.Instance.GetOZGameSetting().timeoutSetting);
            m_SocketNetManager.RequestLoginServer((Packet.UserLoginRes res)=>
            {
                // If the timer has already run RequestRankTimeoutAction, a late login reply is
                // ignored here.
                if (IsInvoking("RequestRankTimeoutAction"))
                {
                    CancelInvoke("RequestRankTimeoutAction");
                    // Only status 1 retries; any other status hides the loading mask and shows
                    // the failure message.
                    if (res.status_code == 1)
                        ChangePhaseToRankFromMainMenu();
                    else
                    {
                        m_UILoading.HideSmallLoading();
                        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
                    }
                }
            });
        }
    }
    /// <summary>
    /// Runs only when the login reply did not arrive before the Invoke timer. It clears the mask,
    /// drops the connection and reports the failure.
    /// </summary>
    void RequestRankTimeoutAction()
    {
        m_UILoading.HideSmallLoading();
        SocketNetManager.Instance.DisconnectFromServer();
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
    }
    /// <summary>
    /// Leaving the ranking screen asks for both a UI and a scene change.
    /// </summary>
    public void ChangePhaseToMainMenuFromRank()
    {
        m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.RankEnd, true, true);
    }
    /// <summary>
    /// Only acts from the main menu, and changes neither UI nor scene.
    /// </summary>
    public void ChangePhaseToOptionFromMainMenu()
    {
        if (m_CurrentPhase == PhaseList.MainMenu)
        {
            m_NextPhase = PhaseList.OptionLoad;
            ChangePhase(PhaseList.MainMenuEnd, false, false);
        }
    }
    public void ChangePhaseToMainMenuFromOption()
    {
        // A forced return to the start page keeps its Release target.
        if (!m_isGoToStartPage)
            m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.OptionEnd, false, false);
    }
    /// <summary>
    /// Every call sets IsFirstTime to true and stores the old phase in m_PrePhase, so calling it
    /// twice in one frame loses the first previous phase.
    /// </summary>
    public void ChangePhase(PhaseList _TgtPhase, bool _ChangeUI, bool _ChangeScene)
    {
        m_PrePhase = m_CurrentPhase;
        m_ChangeUI = _ChangeUI;
        m_ChangeScene = _ChangeScene;
        m_CurrentPhase = _TgtPhase;
        IsFirstTime = true;
    }

    // The one-argument form keeps the current UI and scene change flags.
    public void ChangePhase(PhaseList _TgtPhase)
    {
        ChangePhase(_TgtPhase, m_ChangeUI, m_ChangeScene);
    }

    /// <summary>
    /// Waits while a loading display is up. It then closes any open check, message or purchase
    /// window and clears isForcedToStartPage so the message is shown once. It shows ConnectFail04
    /// with ForcedToStartPage as its callback.
    /// </summary>
    void CheckIsForcedToStartPage()
    {
        if (isForcedToStartPage == true && m_UILoading.IsShowLoading == false)
        {
            if (m_UILoading.IsShowCheckWindow)
                m_UILoading.HideCheckMsg();
            if (m_UILoading.IsShowMsgWindow)
                m_UILoading.HideMsg();
            if (m_UILoading.IsShowPurchaseWindow)
                m_UILoading.HidePurchaseMsg();
            isForcedToStartPage = false;
            m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail04"), true, ForcedToStartPage);
        }
    }
}
