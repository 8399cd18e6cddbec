/*
 * Runs the lobby's per-frame handlers for the rank, option, quick battle end, fade and release
 * phases, and the public entry points that move between title, main menu, story map, stage detail,
 * team select, team edit, shop and match mode. Each *PhaseUpdate method is called repeatedly: it
 * does setup inside an IsFirstTime block, then polls fades, UI loads or animator states before
 * calling ChangePhase. Server-backed transitions show a small loading box, arm a named Invoke
 * timeout and send a request. The reaction acts only while that timeout is still pending and
 * cancels it, so a reply that arrives after the timeout is dropped. Most transitions leave through
 * an *End phase with m_NextPhase set first, and stage changes go WaitFadeIn, then Release, which
 * frees managers and calls StageManager.ChangeStage with m_NextStage.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

public partial class LobbyStage : MonoBehaviour
{
    //=====================================================
    private void RankLoadPhaseUpdate()
    {
        // On the first update this starts the loading-screen fade-in and raises two flags.
        // m_isWaitFade holds back the UIRank load until the fade covers the screen, and
        // m_isLoadResource makes the rebinding below run only once.
        if (IsFirstTime)
        {
            m_UILoading.LoadingScreenFadeIn();
            m_isLoadResource = true;
            m_isWaitFade = true;
        }

        if (m_isWaitFade)
        {
            // Returning here keeps the phase polling on later frames; nothing past this point runs
            // until the fade-in has finished.
            if (!m_UIManager.m_UILoading.IsLoadingScreenFadeInComplete())
            {
                return;
            }
            m_UIManager.LoadUI(UIManager.UIList.UIRank);
            m_isWaitFade = false;
        }

        // This stays false until the UIRank load started above finishes, so the phase can sit here
        // for several frames.
        if (m_UIManager.IsUILoadComplete())
        {
            if (m_isLoadResource)
            {
                // The cached UI and scene references are read again from UIManager after the load.
                // Their order matters: m_UILobby must be set before its page animator is read, and
                // the scene root is pushed into the scene manager before it is read back.
                m_UILoading = m_UIManager.m_UILoading;

                // UILobby
                m_UILobby = m_UIManager.m_UILobby;
                m_UIChangePageAnimator = m_UILobby.m_PageControlAnimator;

                // LobbySceneRoot
                m_SceneManager.m_LobbySceneRoot = m_UILobby.m_LobbySceneRoot;
                m_LobbySceneRoot = m_SceneManager.m_LobbySceneRoot;
                m_SceneChangePageAnimator = m_LobbySceneRoot.m_ChangePageAnimator;

                // The two flags decide which halves play their entry animation: the UI page
                // trigger and panel Initial, or the scene trigger. The loading screen fades out in
                // either case.
                if (m_ChangeUI)
                {
                    m_UILobby.m_UIRankPanel.Initial();
                    m_UIChangePageAnimator.SetTrigger("In_Ranking");
                }

                if (m_ChangeScene)
                {
                    m_SceneChangePageAnimator.SetTrigger("In_Rank");
                }
                m_UILoading.LoadingScreenFadeOut();
                m_isLoadResource = false;
            }

            // Rank is entered only when both the UI and the scene are changing. With only one of
            // them, this phase keeps running and the block above is skipped because
            // m_isLoadResource is already false.
            if(m_ChangeUI && m_ChangeScene)
            {
                ChangePhase(PhaseList.Rank, true, true);
            }
        }
    }
    private void RankPhaseUpdate()
    {
        // Rank has no per-frame work of its own; it only checks for a forced return to the start
        // page.
        CheckIsForcedToStartPage();
    }
    private void RankEndPhaseUpdate()
    {
        // Exit animations are started once. Only the scene branch raises m_isWaitFade and starts
        // the coroutine that reloads lobby resources, so a UI-only exit leaves the next phase
        // change to other code.
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
            }
            if (m_ChangeScene)
            {
                m_isWaitFade = true;
                m_SceneChangePageAnimator.SetTrigger("Out");
                // Leaving Rank reloads the lobby resources into m_NextPhase: MainMenuLoad, or
                // Release on a forced return to the start page.
                StartCoroutine(LoadLobbyResource(m_NextPhase));
            }
        }
    }

    //=====================================================
    private void OptionLoadPhaseUpdate()
    {
        // Option is an overlay on the current page. The panel is initialised once, and the phase
        // moves on in the same update with both change flags false, so nothing is reloaded.
        if (IsFirstTime)
        {
            m_UILobby.m_UIOptionPanel.Initial();
        }

        ChangePhase(PhaseList.Option, false, false);
    }
    private void OptionPhaseUpdate()
    {
        if (IsFirstTime)
        {
            // The panel is shown only on the first Option update; later updates just poll for a
            // forced return.
            m_UILobby.m_UIOptionPanel.ShowPanel();
        }

        CheckIsForcedToStartPage();
    }
    private void OptionEndPhaseUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UILobby.m_UIOptionPanel.HidePanel();
            }
        }

        // Without a UI or scene change, the next phase is entered at once. Otherwise this phase
        // waits for other code to move on after the panel hides.
        if (!m_ChangeUI && !m_ChangeScene)
        {
            ChangePhase(m_NextPhase, false, false);
        }
    }

    //=====================================================
    private void QuickBattleEndPhaseUpdate()
    {
        // The page animator gets its Out trigger once. The Idle check below then decides on each
        // frame when to leave.
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
            }
        }

        if (m_ChangeUI)
        {
            // With a UI change (with or without a scene change, as a forced return asks), the next
            // phase waits until the page animator's layer 0 is back in the Idle state.
            if (m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                // The UI flag is passed as true and the scene flag is carried through unchanged,
                // so a scene change requested on entry to this phase still happens.
                ChangePhase(m_NextPhase, true, m_ChangeScene);
            }
        }
        else if (!m_ChangeUI && !m_ChangeScene)
        {
            // This branch covers an exit that changes neither UI nor scene, and it moves on
            // immediately.
            ChangePhase(m_NextPhase, false, false);
        }
    }

    //=====================================================
    private void WaitFadeInPhaseUpdate()
    {
        if (IsFirstTime)
        {
            // The stage-change-complete flag is cleared before the fade starts, so any code
            // waiting on it sees the stage as unfinished until the next stage sets it again.
            m_StageManager.m_IsChangeStageComplete = false;
            m_UIManager.m_UILoading.LoadingScreenFadeIn();
        }

        // Release is entered only after the loading screen fully covers the view, so the teardown
        // there is hidden.
        if (m_UIManager.m_UILoading.IsLoadingScreenFadeInComplete())
        {
            ChangePhase(PhaseList.Release, false, false);
        }
    }

    //=====================================================
    private void ReleasePhaseUpdate()
    {
        // A forced return to the start page bypasses the normal release. It waits for the
        // black-screen fade, then frees the data table, audio, UI, scene and models, disconnects,
        // clears the stage and loads the StartPage level. The return keeps the normal path below
        // from running.
        if (m_isGoToStartPage)
        {
            if (m_UIManager.m_UILoading.IsBlackScreenFadeInComplete())
            {
                MonoSingleton<DataTable>.Instance.Release();
                m_AudioManager.Release();
                m_UIManager.Release();
                m_SceneManager.Release();
                m_ModelManager.ReleaseAllModel();
                m_SocketNetManager.DisconnectFromServer();
                m_StageManager.ChangeStage(StageManager.StageList.None, false);
                MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage");
            }
            return;
        }

        if (IsFirstTime)
        {
            // Team edit and the single or versus lobbies release only the UI and models, which
            // keeps the lobby scene loaded. Any other destination also releases the scene manager.
            if (m_isGoToTeamEdit)
            {
                m_UIManager.Release();
                m_ModelManager.ReleaseAllModel();
            }
            else if (m_isGoToSingleLobby || m_isGoToVersusLobby)
            {
                m_UIManager.Release();
                m_ModelManager.ReleaseAllModel();
            }
            else
            {
                m_UIManager.Release();
                m_SceneManager.Release();
                m_ModelManager.ReleaseAllModel();
            }
        }
        // ChangeStage runs on every update of this phase, not only the first one, using whatever
        // m_NextStage the caller set before entering WaitFadeIn.
        m_StageManager.ChangeStage(m_NextStage, true);
    }

    //=====================================================
    public void ChangePhaseToMainMenuFromTitle()
    {
        // This is only accepted while the title phase is current, so repeated swipes or calls from
        // another phase do nothing.
        if(m_CurrentPhase != PhaseList.Title)
        {
            return;
        }

        // 教學尚未開始遊玩時(滑動進入MainMenu)
        if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressBattle)
        {
            // A player whose tutorial progress is still at the battle step skips the login and
            // goes straight to the teach stage through WaitFadeIn.
            ChangeStageToTeachStage();
        }
        else
        {
            m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"));
            // The timeout is armed under a method name, and the reaction below checks that name.
            // This pairing decides which of the two handlers wins.
            Invoke("ChangePhaseToMainMenuFromTitleTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
            m_SocketNetManager.RequestLoginServer(ChangePhaseToMainMenuFromTitleReaction);
        }
    }
    private void ChangePhaseToMainMenuFromTitleReaction(UserLoginRes _RespPak)
    {
        // If the timeout already fired, IsInvoking is false and the late reply is ignored;
        // otherwise cancelling here stops the timeout message from appearing.
        if (IsInvoking("ChangePhaseToMainMenuFromTitleTimeoutAction"))
        {
            CancelInvoke("ChangePhaseToMainMenuFromTitleTimeoutAction");
            m_UILoading.HideSmallLoading();

            // With m_SkipLoginCheck set, a failed status code still leads on to the main menu.
            if (_RespPak.status_code == 1 || m_SkipLoginCheck)
            {
                m_NextPhase = PhaseList.MainMenuLoad;
                ChangePhase(PhaseList.TitleEnd, true, true);
            }
            else
            {
                m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
            }
        }
    }
    private void ChangePhaseToMainMenuFromTitleTimeoutAction()
    {
        m_UILoading.HideSmallLoading();
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
    }
    /// <summary>
    /// The success, failure and timeout handlers do the same thing: hide the loading box and go to
    /// WaitFadeOut, so the outcome is not told apart here.
    /// </summary>
    private void LoginSuccessAction()
    {
        m_UILoading.HideSmallLoading();
        ChangePhaseToWaitFadeOutFromLogin();
    }
    private void LoginFailureAction()
    {
        m_UILoading.HideSmallLoading();
        ChangePhaseToWaitFadeOutFromLogin();
    }
    private void LoginTimeoutAction()
    {
        m_UILoading.HideSmallLoading();
        ChangePhaseToWaitFadeOutFromLogin();
    }
    private void ChangePhaseToWaitFadeOutFromLogin()
    {
        ChangePhase(PhaseList.WaitFadeOut, false, false);
    }

    //=====================================================
    private System.Collections.IEnumerator FirstPhaseBroseMap()
    {
        // Each of the two checks yields at most one frame before its trigger is set. It does not
        // loop until the animator reaches Stay or In.
        AnimatorStateInfo nState = m_SceneChangePageAnimator.GetCurrentAnimatorStateInfo(0);

        if (!nState.IsName("Stay"))
        {
            yield return null;
        }

        // In_Map is triggered first and In_Map2 after the panel is checked for its In state, so
        // the two triggers are spread over separate frames whenever the checks yield.
        m_LobbySceneRoot.m_StoryPanel.m_PanelAnimator.SetTrigger("In_Map");

        if (!m_LobbySceneRoot.m_StoryPanel.m_PanelAnimator.GetCurrentAnimatorStateInfo(0).IsName("In"))
        {
            yield return null;
        }

        m_LobbySceneRoot.m_StoryPanel.m_PanelAnimator.SetTrigger("In_Map2");
    }
    public void ChangePhaseToStageDetailFromBrowseMap(int stageID)
    {
        // Stage rewards are requested only from the BrowseMap phase; calls from any other phase
        // return without showing the loading box.
        if(m_CurrentPhase != PhaseList.BrowseMap)
        {
            return;
        }

        m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"));
        Invoke("ChangePhaseToStageDetailFromBrowseMapTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        m_SocketNetManager.RequestSingleStageRewardList(stageID, ChangePhaseToStageDetailFromBrowseMapReaction);
    }
    private void ChangePhaseToStageDetailFromBrowseMapReaction(ReplySingleStageRewardList respPak)
    {
        if (IsInvoking("ChangePhaseToStageDetailFromBrowseMapTimeoutAction"))
        {
            CancelInvoke("ChangePhaseToStageDetailFromBrowseMapTimeoutAction");
            m_UILoading.HideSmallLoading();
            if (respPak.status_code == 1)
            {
                // The numeric stage id from the reply is stored as the player's current stage in
                // its string form. ChangeStageToSingleStage later converts it back with
                // GetNumericID.
                m_Player.m_CurrentPlayingStage = IDConverter.GetStringID(respPak.stage_id);
                m_NextPhase = PhaseList.SelectTeamStoryLoad;
                // BrowseMapEnd is entered with the scene flag false, so only the UI page changes
                // on the way to SelectTeamStoryLoad.
                ChangePhase(PhaseList.BrowseMapEnd, true, false);
            }
            else
            {
                // When the message is closed, CheckBrowseMap runs and plays the map page again if
                // the player came back from the team editor.
                m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01") ,true, CheckBrowseMap);
            }
        }
    }
    private void ChangePhaseToStageDetailFromBrowseMapTimeoutAction()
    {
        m_UILoading.HideSmallLoading();
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), true, CheckBrowseMap);
        // After a timeout the connection is dropped, unlike the failed-status path above, which
        // keeps it.
        m_SocketNetManager.DisconnectFromServer();
    }

    private void CheckBrowseMap()
    {
        // m_isFormEditor is raised on the way into team edit from story team select. This replays
        // the In_StoryMap page trigger once and then clears the flag so it does not repeat.
        if(m_isFormEditor)
        {
            m_UIChangePageAnimator.SetTrigger("In_StoryMap");
            m_isFormEditor = false;
        }
    }

    public void ChangePhaseToMainMenuFromBrowseMap()
    {
        // Leaving the map for the main menu changes both UI and scene through BrowseMapEnd.
        m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.BrowseMapEnd, true, true);
    }

    public void ChangePhaseToBrowseMapFromSingleStage()
    {
        ChangePhase(PhaseList.BrowseMapLoad, true, true);
    }
    public void ChangePhaseToSelectTeamFromVersusStage()
    {
        ChangePhase(PhaseList.SelectTeamLoad, true, true);
    }

    // Story 
    public void ChangePhaseToBrowseMapFromMainMenu()
    {
        // The story map is entered only from the MainMenu phase. The request first fetches the
        // single-stage list, then pages in the player's map data before any phase change.
        if(m_CurrentPhase != PhaseList.MainMenu)
        {
            return;
        }

        m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"));
        Invoke("ChangePhaseToBrowseMapTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        m_SocketNetManager.RequestSingleStageList(ChangePhaseToBrowseMapReaction);
    }
    private void ChangePhaseToBrowseMapReaction(ReplySingleStageList _RespPak)
    {
        if (IsInvoking("ChangePhaseToBrowseMapTimeoutAction"))
        {
            CancelInvoke("ChangePhaseToBrowseMapTimeoutAction");
            m_UILoading.HideSmallLoading();
            if (_RespPak.status_code == 1)
            {
                // A flow event is sent as soon as the stage list reply succeeds, before the map
                // data sync that may still fail.
                MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.SelectSingleStage);
                
                for (int i = 0; i < _RespPak.single_list.Count; i++)
                {
                    // Only the entry whose stage_id equals the first id in stage_list is used for
                    // the open and finish times. If none matches, the stored times are left as
                    // they were. stage_list must hold at least one entry, or indexing [0] throws.
                    if ( _RespPak.single_list[i].stage_id == _RespPak.stage_list[0])
                    {
                        System.DateTime dtOpen;
                        dtOpen = System.DateTime.MaxValue;
                        long tick = _RespPak.single_list[i].starting_date;
                        // The numeric date is turned into digits and parsed as yyyyMMddHHmm, so it
                        // must be exactly twelve digits in that order to parse.
                        System.DateTime.TryParseExact(tick.ToString(), "yyyyMMddHHmm", null, System.Globalization.DateTimeStyles.None, out dtOpen);
                        dtOpen = dtOpen.AddHours(-8);
                        MonoSingleton<DataCenter>.Instance.m_SingleStageData.OpenTime = dtOpen;
                        dtOpen = System.DateTime.MaxValue;
                        System.DateTime.TryParseExact(_RespPak.single_list[i].expiry_date.ToString(), "yyyyMMddHHmm", null, System.Globalization.DateTimeStyles.None, out dtOpen);
                        dtOpen = dtOpen.AddHours(-8);
                        MonoSingleton<DataCenter>.Instance.m_SingleStageData.FinishTime = dtOpen;
                        break;
                    }
                }

                // The world id is characters 2 and 3 of the first stage id's decimal text. For
                // example, 1203005 gives "03". The id needs at least four digits, or Substring
                // throws.
                string worldid = _RespPak.stage_list[0].ToString().Substring(2, 2);
                MonoSingleton<DataCenter>.Instance.m_SingleStageData.WorldID = worldid;
                m_isFormEditor = false;
                // The loading box is shown again because it was hidden above and the map sync that
                // follows is another server round trip.
                m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"));
                SyncPlayerMapData(1);
            }
            else
            {
                // Show Fail MessageBox;
                m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
            }
        }
    }
    private void ChangePhaseToBrowseMapTimeoutAction()
    {
        m_UILoading.HideSmallLoading();
        // Show Timeout Clear MessageBox;
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
        m_SocketNetManager.DisconnectFromServer();
    }

    private void SyncPlayerMapData(int _Start)
    {
        // Each page arms its own timeout, so a slow page anywhere in the sequence abandons the
        // whole sync.
        Invoke("SyncPlayerMapDataReactionTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        // This requests map data in pages of 100 entries, numbered from 1: start 1 asks for
        // 1..100, and start 101 asks for 101..200.
        MonoSingleton<SocketNetManager>.Instance.RequestPlayerMapData(100, _Start, _Start + 100 - 1, SyncPlayerMapDataReaction);
    }
    private void SyncPlayerMapDataReaction(ReplyUserMapStageData _RespData)
    {
        if (IsInvoking("SyncPlayerMapDataReactionTimeoutAction"))
        {
            CancelInvoke("SyncPlayerMapDataReactionTimeoutAction");
            // Pages build up in waitSyncMapData across replies. The player's map data is replaced
            // only once the final page arrives, so a failed sync leaves the old data in place.
            this.waitSyncMapData.AddRange(_RespData.map_stage);
            // Status 2 means more pages follow. The next request starts one past the reply's end,
            // so an end of 100 leads to a request for 101 to 200.
            if(_RespData.header_base.status_code == 2)
            {
                SyncPlayerMapData(_RespData.header_base.end+1);
            }
            else if (_RespData.header_base.status_code == 4 || _RespData.header_base.status_code == 1)
            {
                m_UILoading.HideSmallLoading();
                MonoSingleton<Player>.Instance.m_RemoteData.map_stage.Clear();
                MonoSingleton<Player>.Instance.m_RemoteData.map_stage.AddRange(this.waitSyncMapData);
                this.waitSyncMapData.Clear();
                MonoSingleton<Player>.Instance.m_RemoteAttData = _RespData.attribute_data;
                MonoSingleton<Player>.Instance.m_RemoteData.account_gold = _RespData.attribute_data.account_gold;
                MonoSingleton<Player>.Instance.m_RemoteData.account_emerald = _RespData.attribute_data.account_emerald;
                MonoSingleton<Player>.Instance.m_RemoteData.official_emerald = _RespData.attribute_data.official_emerald;
                // The story map is entered through MainMenuEnd with BrowseMapLoad queued, and both
                // UI and scene change.
                m_NextPhase = PhaseList.BrowseMapLoad;
                ChangePhase(PhaseList.MainMenuEnd, true, true);
            }
            else
            {
                // Show Fail MessageBox;
                this.waitSyncMapData.Clear();
                m_UILoading.HideSmallLoading();
                m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
            }
        }
    }
    private void SyncPlayerMapDataReactionTimeoutAction()
    {
        // Clearing the buffer here matters because the timeout can fire midway through a
        // multi-page sync.
        this.waitSyncMapData.Clear();
        m_UILoading.HideSmallLoading();
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
        m_SocketNetManager.DisconnectFromServer();
    }

    public void ChangePhaseToSelectTeamStoryFromStageDetail()
    {
        m_NextPhase = PhaseList.SelectTeamStoryLoad;
        // Leaving stage detail for team select changes only the UI, while a return to the main
        // menu also changes the scene.
        ChangePhase(PhaseList.BrowseStageDetailEnd, true, false);
    }
    public void ChangePhaseToBrowseMapFromStageDetail()
    {
        m_isFormEditor = false;
        m_NextPhase = PhaseList.BrowseMapLoad;
        ChangePhase(PhaseList.BrowseStageDetailEnd, true, false);
    }
    public void ChangePhaseToMainMenuFromStageDetail()
    {
        m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.BrowseStageDetailEnd, true, true);
    }

    public void ChangeStageToSingleStage()
    {
        // The single-stage request is sent only from SelectTeamStory. It uses the stage id stored
        // when the stage detail was opened.
        if(m_CurrentPhase != PhaseList.SelectTeamStory)
        {
            return;
        }

        m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"));
        Invoke("ChangeStageToSingleStageTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        m_SocketNetManager.RequestSingleStage(IDConverter.GetNumericID(m_Player.m_CurrentPlayingStage), ChangeStageToSingleStageReaction);
    }
    private void ChangeStageToSingleStageReaction(SinglePlayerStageRes _RespPak)
    {
        if (IsInvoking("ChangeStageToSingleStageTimeoutAction"))
        {
            CancelInvoke("ChangeStageToSingleStageTimeoutAction");
            m_UILoading.HideSmallLoading();
            // The black screen is faded out before the status code is checked, so it clears on
            // success and on failure.
            m_UILoading.BlackScreenFadeOut();
            if (_RespPak.status_code == 1)
            {
                // On success, the room id becomes the current game id and SingleStage becomes the
                // next stage. WaitFadeIn then leads to Release, which changes the stage.
                m_SocketNetManager.m_CurrentGameID = _RespPak.room_id;
                m_NextStage = StageManager.StageList.SingleStage;
                ChangePhase( PhaseList.WaitFadeIn, false, false);
            }
            else if(_RespPak.status_code == -44)
            {
                // A status of -44 picks a specific message text. Any other failure shows the
                // generic one, and both close through SingleCheckCloseAction.
                m_UILoading.ShowMsg(LanguageParser.GetText("StatusCode-22"), false, SingleCheckCloseAction);
            }
            else
            {
                m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, SingleCheckCloseAction);
            }
        }
    }
    /// <summary>
    /// Closing a failed-start message hides it and sends the player from story team select back to
    /// the main menu.
    /// </summary>
    private void SingleCheckCloseAction()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        ChangePhaseToMainMenuFromSelectTeamStory();
    }
    private void ChangeStageToSingleStageTimeoutAction()
    {
        m_UILoading.HideSmallLoading();
        // The timeout message is shown without a close action, so the player stays in
        // SelectTeamStory.
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
        m_SocketNetManager.DisconnectFromServer();
    }
   
    
    public void ChangeStageToTeachStage()
    {
        // The teach stage needs no server request. It only sets the target stage and runs the
        // usual fade-in and release.
        m_NextStage = StageManager.StageList.TeachStage;
        ChangePhase(PhaseList.WaitFadeIn, false, false);
    }
    
    public void ChangePhaseToStageDetailFromSelectTeamStory()
    {
        // This clears the editor flag and queues BrowseMapLoad, so the player returns to the map
        // with only the UI changing.
        m_isFormEditor = false;
        m_NextPhase = PhaseList.BrowseMapLoad;
        ChangePhase(PhaseList.SelectTeamStoryEnd, true, false);
    }
    public void ChangePhaseToMainMenuFromSelectTeamStory()
    {
        m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.SelectTeamStoryEnd, true, true);
    }
    public void ChangePhaseToTeamEditFromSelectTeamStory()
    {
        // Check
        if (m_CurrentPhase == PhaseList.SelectTeamStory)
        {
            // m_isFormEditor marks the trip into team edit so the story map page can be replayed
            // later. m_TeamEditPrePhase records SelectTeamStory as the origin.
            m_isFormEditor = true;
            m_TeamEditPrePhase = PhaseList.SelectTeamStory;
            m_NextPhase = PhaseList.TeamEditLoad;
            ChangePhase(PhaseList.SelectTeamStoryEnd, true, true);
        }
    }
    public void ChangePhaseToSelectTeamStoryFromTeamEdit()
    {
        // Coming back from team edit goes to BrowseMapLoad with both UI and scene changing.
        m_NextPhase = PhaseList.BrowseMapLoad;
        ChangePhase(PhaseList.TeamEditEnd, true, true);
    }

    public void ChangePhaseToShopFromSelectTeamStory()
    {
        if(m_SocketNetManager.m_IsLoggedIn)
        {
        }
        else if(m_SocketNetManager.m_IsConnected)
        {
            // No Login
        }
    }
    private void ChangephaseTpShopAction()
    {
        if (m_CurrentPhase == PhaseList.SelectTeamStory)
        {
            m_NextPhase = PhaseList.TeamEditLoad;
            ChangePhase(PhaseList.SelectTeamStoryEnd, true, true);
        }
    }
    private void ChangePhaseToShopFromSelectTeamStoryReaction()
    {

    }
    
    public void ChangePhaseToShopFromGachaShow()
    {
        // Entering the shop from the gacha show leaves through GachaShowEndB with both flags set,
        // and no version check is made.
        m_NextPhase = PhaseList.ShopLoad;
        ChangePhase(PhaseList.GachaShowEndB, true, true);

    }
    public void ChangePhaseToShopFromGacha()
    {
        m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"));
        Invoke("ChangePhaseToShopFromGachaTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        // Entering the shop from gacha first asks for the shop version. Product data is fetched
        // only when the local copy is out of date.
        m_SocketNetManager.RequestShopVersion(ChangePhaseToShopFromGachaReactionA);
    }
    private void ChangePhaseToShopFromGachaReactionA(ShoppingMallVersionRes _RespPak)
    {
        if (IsInvoking("ChangePhaseToShopFromGachaTimeoutAction"))
        {
            CancelInvoke("ChangePhaseToShopFromGachaTimeoutAction");

            if (_RespPak.status_code == 1)
            {
                // A matching local version goes straight to ShopLoad through GachaEnd, changing
                // only the UI.
                if (m_DataCenter.m_LocalShopVersion == _RespPak.version_id)
                {
                    m_UILoading.HideSmallLoading();
                    m_NextPhase = PhaseList.ShopLoad;
                    ChangePhase(PhaseList.GachaEnd, true, false);
                }
                // Get new version
                else
                {
                    // The same timeout name is armed again for the product-data request, so
                    // ReactionB's IsInvoking check guards this second reply. The loading box stays
                    // up meanwhile.
                    Invoke("ChangePhaseToShopFromGachaTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
                    // The server version is held aside and copied to the local version only after
                    // the product list is rebuilt, so a failed fetch leaves the local version
                    // stale and forces a refetch next time.
                    m_DataCenter.m_ServerShopVersion = _RespPak.version_id;
                    m_SocketNetManager.RequestShopData(ChangePhaseToShopFromGachaReactionB);
                }
            }
            else
            {
                m_UILoading.HideSmallLoading();
                m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
            }
        }
    }
    private void ChangePhaseToShopFromGachaReactionB(ProductListRes _RespPak)
    {
        if (IsInvoking("ChangePhaseToShopFromGachaTimeoutAction"))
        {
            CancelInvoke("ChangePhaseToShopFromGachaTimeoutAction");
            m_UILoading.HideSmallLoading();

            if (_RespPak.status_code == 1)
            {
                // Save Mall Data
                m_DataCenter.m_ProductList.Clear();

                // Parse MainMall
                foreach (var entry in _RespPak.product.Where(x=>x.belong<=0).OrderBy(y => y.sequence))
                {
                    m_DataCenter.m_ProductList.Add( new DataCenter.ProductData() { m_MainProduct = entry });
                }

                // Parse SubMall
                foreach (var entry in _RespPak.product.Where(x => x.belong > 0).OrderBy(y => y.sequence))
                {
                    var IncomeProductData = entry;
                    m_DataCenter.m_ProductList.Where(x => x.m_MainProduct.product_sid == IncomeProductData.belong).ToList().ForEach(y => y.m_BelongProduct.Add(IncomeProductData));
                }
                
                // 紀錄 Local Version
                m_DataCenter.m_LocalShopVersion = m_DataCenter.m_ServerShopVersion;

                m_NextPhase = PhaseList.ShopLoad;
                ChangePhase(PhaseList.GachaEnd, true, false);
            }
            else
            {
                m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
            }
        }
    }
    private void ChangePhaseToShopFromGachaTimeoutAction()
    {
        m_SocketNetManager.DisconnectFromServer();
        m_UILoading.HideSmallLoading();
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
    }




    public void ChangePhaseToTeamEditFromMainMenu()
    {
        // Team edit from the main menu records MainMenu as its origin and changes both UI and
        // scene.
        if (m_CurrentPhase == PhaseList.MainMenu)
        {
            MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.SelectTeamEdit);
            m_TeamEditPrePhase = PhaseList.MainMenu;
            m_NextPhase = PhaseList.TeamEditLoad;
            ChangePhase(PhaseList.MainMenuEnd, true, true);
        }
    }
    public void ChangePhaseToMainMenuFromTeamEditTutorial()
    {
        m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"));
        // This sends the same bet-data request and arms the same timeout as the match-mode path,
        // so its reply goes to SelectTeamEnd with SelectMatchMode queued.
        m_SocketNetManager.RequestQuickGameBetData(ChangePhaseToSelectMatchModeFromSelectTeamReaction);
        Invoke("ChangePhaseToSelectMatchModeFromSelectTeamTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
    }
    public void ChangePhaseToMainMenuFromTeamEdit()
    {
        m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.TeamEditEnd, true, true);
    }
    public void ChangePhaseToSelectTeamFromMainMenu()
    {
        if (m_CurrentPhase != PhaseList.MainMenu)
            return;

        // An existing login skips the server round trip. Otherwise a login is requested first.
        if (m_SocketNetManager.m_IsLoggedIn)
        {
            m_NextPhase = PhaseList.SelectTeamLoad;
            ChangePhase(PhaseList.MainMenuEnd, true, true);
        }
        else
        {
            m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"));
            Invoke("ChangePhaseToSelectTeamFromMainMenuTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
            m_SocketNetManager.RequestLoginServer(ChangePhaseToSelectTeamFromMainMenuReaction);
        }
    }
    private void ChangePhaseToSelectTeamFromMainMenuReaction(UserLoginRes _RespPak)
    {
        if (IsInvoking("ChangePhaseToSelectTeamFromMainMenuTimeoutAction"))
        {
            CancelInvoke("ChangePhaseToSelectTeamFromMainMenuTimeoutAction");

            if (_RespPak.status_code == 1)
            {
                MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.SelectVersusStage);
                m_UILoading.HideSmallLoading();
                m_NextPhase = PhaseList.SelectTeamLoad;
                ChangePhase(PhaseList.MainMenuEnd, true, true);
            }
            else
            {
                // A failed login re-arms the timeout handler to run after one second. The message
                // and disconnect therefore come through the timeout path.
                Invoke("ChangePhaseToSelectTeamFromMainMenuTimeoutAction", 1.0f);
            }
        }
    }
    private void ChangePhaseToSelectTeamFromMainMenuTimeoutAction()
    {
        m_SocketNetManager.DisconnectFromServer();
        m_UILoading.HideSmallLoading();
        // During the versus tutorial step, closing the failure message calls GoToStartPage.
        // Otherwise the message simply closes.
        if(m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressVersus)
        {
            m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, GoToStartPage);
        }
        else
        {
            m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
        }
    }
    
    public void ChangePhaseToSelectMatchModeFromSelectTeam()
    {
        // Match-mode data is requested only from the SelectTeam phase.
        if (m_CurrentPhase != PhaseList.SelectTeam)
        {
            return;
        }
        m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"));
        m_SocketNetManager.RequestQuickGameBetData(ChangePhaseToSelectMatchModeFromSelectTeamReaction);
        Invoke("ChangePhaseToSelectMatchModeFromSelectTeamTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
    }
    private void ChangePhaseToSelectMatchModeFromSelectTeamReaction(ReplyQuickRankTariffList _RespPak)
    {
        if (IsInvoking("ChangePhaseToSelectMatchModeFromSelectTeamTimeoutAction"))
        {
            CancelInvoke("ChangePhaseToSelectMatchModeFromSelectTeamTimeoutAction");
            m_UILoading.HideSmallLoading();

            if (_RespPak.status_code == 1)
            {
                // The tariff list from the reply replaces m_RankDataList before SelectTeamEnd,
                // which changes only the UI.
                m_DataCenter.m_RankDataList = _RespPak.tariff_list;
                m_NextPhase = PhaseList.SelectMatchMode;
                ChangePhase(PhaseList.SelectTeamEnd, true, false);
            }
            else
            {
                m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
            }
        }
    }
    private void ChangePhaseToSelectMatchModeFromSelectTeamTimeoutAction()
    {
        m_UILoading.HideSmallLoading();
        m_SocketNetManager.DisconnectFromServer();
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
    }
    
    public void ChangePhaseToMainMenuFromSelectTeam()
    {
        // m_PrePhase is set to SelectTeam before leaving for the main menu with both UI and scene
        // changing.
        m_PrePhase = PhaseList.SelectTeam;
        m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.SelectTeamEnd, true, true);
    }

}
