/*
 * Drives the lobby's phase updates for the map, stage detail, team select, match mode, game list,
 * match room and team edit screens, plus the tutorial coroutines that lead into them. Each phase
 * has an Update method: the IsFirstTime branch fires entry work ("In_..." triggers, panel setup,
 * music), and the rest is polled each frame. Load phases fade the loading screen in, call LoadUI,
 * re-read the UI and scene references from UIManager once loading completes, and then call
 * ChangePhase. End phases fire "Out" triggers and either start LoadLobbyResource (scene change) or
 * wait for the UI animator to reach Idle before moving to m_NextPhase. State shared across phases
 * includes m_ChangeUI, m_ChangeScene, m_NextPhase, m_isWaitFade and m_isLoadResource.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class LobbyStage : MonoBehaviour {

    /// <summary>
    /// Tutorial step that points at the versus button. It shows a message, waits for a click
    /// anywhere, then shows a cover and arrow over the button and waits for that button to be
    /// pressed. It then sends flow event Tutorial_017 and moves to team select through the normal
    /// main-menu path.
    /// </summary>
    private IEnumerator MultiPlayTutorial()
    {

        CheckTeachObject();
        yield return new WaitForSeconds(1.3f);
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage15");
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut",true);
        StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));
        // The cover is centred on the versus button's world position and scaled by 2.8 so its
        // opening surrounds the button.
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UIMainPanel.m_VersusBtnTrans.position;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one * 2.8f;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);
        yield return new WaitForSeconds(1f);
        // The click loop only starts after the 1 s wait, so clicks made while the message animates
        // in are ignored. Input.GetMouseButtonDown is true only on the frame the button goes down,
        // so holding the mouse does not count as a new click.
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);
        bool isSkip = false;
        while (!isSkip)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isSkip = true;
            }
            // Yielding inside the loop gives exactly one input check per frame.
            yield return null;
        }
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);

        // World position is set first and the 230-unit upward offset is added in local space
        // afterwards, so the arrow sits above the button whatever the canvas scale.
        m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = m_UILobby.m_UIMainPanel.m_VersusBtnTrans.position;
        m_UILobby.m_UITeachPanel.m_ArrowObject.transform.localPosition += new Vector3(0f, 230f, 0);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", true);

        // The button is found by hierarchy: the first child of the first child of the cover.
        // GetChild throws if that structure changes.
        Button Btn = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Button>();
        // Clears any listeners left on this shared cover button, including those added by other
        // tutorial steps that use the same child path.
        Btn.onClick.RemoveAllListeners();

        // The listener is only added after this 0.3 s pause, so presses during the pause do not
        // advance the tutorial.
        yield return new WaitForSeconds(0.3f);
        bool isPress = false;
        // The lambda captures the local isPress, and the loop below polls it once per frame.
        Btn.onClick.AddListener(() => { isPress = true; });
        while (!isPress)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);
        PartyTrackController.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.Tutorial_017);
        // The listener is removed again so later presses on the cover button do not run this
        // finished step's lambda.
        Btn.onClick.RemoveAllListeners();
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", false);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);

        //照正常流程
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        // The phase change comes last, after the arrow and cover animators have been told to hide.
        ChangePhaseToSelectTeamFromMainMenu();
    }

	#region Loop

    /// <summary>
    /// Eases the main panel's scroll content toward _TgtPos over 2 seconds. Each frame it lerps
    /// from the current position with t = elapsed / 2, so the remaining gap shrinks faster as time
    /// passes. Example: at 1 s, t is 0.5 and the content moves halfway from where it is to the
    /// target. m_isTutorialRotateFinish turns true as soon as the content is within 1 unit of the
    /// target, so pollers can continue before the 2 s are up.
    /// </summary>
    private IEnumerator RotCoroutine(Vector2 _TgtPos)
    {
        // Reset first so anything polling the flag waits for this run instead of seeing a value
        // left by an earlier run.
        m_isTutorialRotateFinish = false;

        //等待其他UI的OUT
        yield return new WaitForSeconds(0.3f);

        RectTransform content = m_UILobby.m_UIMainPanel.m_ScrollRect.content;
        float Duringtime = 0;
        while (Duringtime < 2)
        {
            // On the first frame Duringtime is 0, so the content does not move. Vector2.Lerp
            // clamps t to 1, so the last frames land on the target.
            content.anchoredPosition = Vector2.Lerp(content.anchoredPosition, _TgtPos, (Duringtime / 2));
            Duringtime += Time.deltaTime;
            if (!m_isTutorialRotateFinish && Vector2.Distance(content.anchoredPosition, _TgtPos) < 1)
            {
                m_isTutorialRotateFinish = true;
            }
            yield return null;
        }
        // Set again after the loop so the flag ends true even if the content never came within 1
        // unit.
        m_isTutorialRotateFinish = true;
        yield break;
    }

    /// <summary>
    /// Versus tutorial run on the team select screen; SelectTeamUpdate starts it when progress is
    /// TutorialProgressVersus. It shows three key-man messages, each dismissed by a click, then
    /// requests the progress update. It waits for m_isSendTutorialProgressEnd before sending
    /// Tutorial_018 and removing the transparent cover.
    /// </summary>
    private IEnumerator MultiPlayTutorial_2()
    {

        CheckTeachObject();
        // The transparent cover stays active for the whole sequence and is only turned off at the
        // end of this coroutine.
        m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        // Cover reset to the panel centre at scale 1 for the full-screen "CoverAll" state, undoing
        // the offset and scale an earlier step may have left.
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = Vector3.zero;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", true);
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage16");
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.font = UIManager.Instance.m_CurrentLangFont;

        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
        StartCoroutine(WaitShowKeyManAction("Rouse", 0.1f));
        m_AudioManager.PlayFlowSE(50);
        yield return new WaitForSeconds(1f);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);
        bool isSkip = false;
        while (!isSkip)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isSkip = true;
            }
            yield return null;
        }
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);


        // The message text is swapped while the key man stays on screen; only the skip prompt is
        // hidden and shown again between messages.
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage17");
        StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));
        yield return new WaitForSeconds(1f);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);
        isSkip = false;
        while (!isSkip)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isSkip = true;
            }
            yield return null;
        }
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);

        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage18");
        m_AudioManager.PlayFlowSE(45); 
        StartCoroutine(WaitShowKeyManAction("Happy", 0.1f));
        yield return new WaitForSeconds(1f);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);
        isSkip = false;
        while (!isSkip)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isSkip = true;
            }
            yield return null;
        }
        // Extra 0.1 s pause before the prompt hides on the last message only.
        yield return new WaitForSeconds(0.1f);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);

        
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", false);


        // The progress request is sent after the key man and cover have been told to animate out.
        ReguestTutorialProgress(TutorialProgress.TutorialProgressVersus);

        // Waits for m_isSendTutorialProgressEnd to be set outside this method. Until it turns
        // true, the flow event is not sent and the transparent cover stays active.
        while (!m_isSendTutorialProgressEnd)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);
        PartyTrackController.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.Tutorial_018);
        m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(false);

        yield break;
    }

    #region MainMenuEndPhase

    /// <summary>
    /// Leaves the main menu. On entry it fires the UI "Out" trigger and/or the scene "Out" trigger
    /// and clears the boat models. It then advances according to which of m_ChangeUI and
    /// m_ChangeScene are set.
    /// </summary>
    void MainMenuEndPhaseUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_AudioManager.PlayFlowSE(24); 
                m_UIChangePageAnimator.SetTrigger("Out");
            }
            if (m_ChangeScene)
            {
                // The model manager's coroutines are stopped before the boat models are destroyed.
                // The models are the grandchildren of m_BoatTransform: each child of a boat slot
                // is destroyed.
                m_ModelManager.StopAllCoroutines();
                m_SceneChangePageAnimator.SetTrigger("Out");
                foreach (Transform ModelTrans in m_LobbySceneRoot.m_MainPanel.m_BoatTransform)
                {
                    foreach (Transform ChildTrans in ModelTrans)
                    {
                        Destroy(ChildTrans.gameObject);
                    }
                }
            }
        }
        // With both flags set, ChangePhase waits until the UI animator's layer 0 and the scene
        // animator's layer 1 are both in "Idle".
        if (m_ChangeUI && m_ChangeScene)
        {
            AnimatorStateInfo UIAnimatorStateInfo = m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0);
            if (UIAnimatorStateInfo.IsName("Idle"))
            {
                // The scene animator is checked on layer 1, not layer 0, here and in
                // ChangeToBrowseMapCoroutine.
                AnimatorStateInfo SceneAnimatorStateInfo = m_SceneChangePageAnimator.GetCurrentAnimatorStateInfo(1);
                if (SceneAnimatorStateInfo.IsName("Idle"))
                {

                    // Scroll content, camera root and button root are reset to their defaults just
                    // before leaving, so the next visit to the main menu starts unrotated and
                    // unscrolled.
                    m_UILobby.m_UIMainPanel.m_ScrollRect.content.position = Vector2.zero;
                    m_LobbySceneRoot.m_MainPanel.m_CamRotRoot.rotation = Quaternion.identity;
                    m_UILobby.m_UIMainPanel.m_MainPanelBtnRotTransform.rotation = Quaternion.identity;
                    ChangePhase(m_NextPhase, true, true);
                }
            }
        }
        else if (m_ChangeUI && !m_ChangeScene)
        {

            AnimatorStateInfo UIAnimatorStateInfo = m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0);
            if (UIAnimatorStateInfo.IsName("Idle"))
            {
                ChangePhase(m_NextPhase, true, false);
            }
        }
        else if (!m_ChangeUI && m_ChangeScene)
        {
            //nothing
        }
        else
        {
            // Neither flag is set, so no "Out" animation is waited on and the phase changes on
            // this first update. When only m_ChangeScene is set, no branch here calls ChangePhase.
            ChangePhase(m_NextPhase);
        }
    }

    #endregion

    #region BrowseMapLoad
    /// <summary>
    /// Load step before the map screen. When both flags are set, it may fade the loading screen in,
    /// loads the UISingleAndVersus UI, re-reads the UI and scene references once, initialises the
    /// panels and enters BrowseMap. With only m_ChangeUI set, it enters BrowseMap right away. With
    /// m_ChangeUI unset, nothing here calls ChangePhase.
    /// </summary>
    void BrowseMapLoadUpdate()
    {
        if (IsFirstTime)
        {
            m_isWaitFade = false;
            m_isLoadResource = false;

            m_isWaitFade = false;
            if (m_ChangeUI && m_ChangeScene)
            {
                m_isBattleToLobby = false;
                // Coming back from SingleStage, unless the current playing stage is "0002", counts
                // as a return from battle. m_PreStage is reset to LobbyStage so this is only
                // detected once. In that case no fade-in is started here, but the fade-in
                // completion wait below still applies.
                if (m_PreStage == StageManager.StageList.SingleStage && m_Player.m_CurrentPlayingStage != "0002")
                {
                    m_isBattleToLobby = true;
                    m_PreStage = StageManager.StageList.LobbyStage;
                }

                if (!m_isBattleToLobby)
                {
                    m_UIManager.m_UILoading.LoadingScreenFadeIn();
                }
                m_isWaitFade = true;
            }
        }
        // Returns early on every frame until the fade-in reports complete. LoadUI is then called
        // once, and clearing the flag stops it being called again.
        if (m_isWaitFade)
        {
            if (!m_UIManager.m_UILoading.IsLoadingScreenFadeInComplete())
                return;
            m_UIManager.LoadUI(UIManager.UIList.UISingleAndVersus);
            m_isWaitFade = false;
        }


        if (m_ChangeUI)
        {
            if (m_ChangeScene)
            {
                if (m_UIManager.IsUILoadComplete())
                {
                    // m_isLoadResource makes the reference refresh and team panel setup run only
                    // once per load.
                    if (!m_isLoadResource)
                    {
                        m_UILoading = m_UIManager.m_UILoading;
                        m_UILobby = m_UIManager.m_UILobby;
                        m_UIChangePageAnimator = m_UILobby.m_PageControlAnimator;

                        // The scene root is taken from the newly loaded lobby UI and stored in the
                        // scene manager. This must happen before m_SceneChangePageAnimator is read
                        // from it.
                        m_SceneManager.m_LobbySceneRoot = m_UILobby.m_LobbySceneRoot;
                        m_LobbySceneRoot = m_SceneManager.m_LobbySceneRoot;
                        m_SceneChangePageAnimator = m_LobbySceneRoot.m_ChangePageAnimator;

                        // The map panel's world comes from the single-stage data.
                        // ChangeToBrowseMapCoroutine later parses that same value as an int.
                        m_UILobby.m_UIMapPanel.m_WorldID = DataCenter.Instance.m_SingleStageData.WorldID;

                        m_isLoadResource = true;

                        m_UILobby.m_UISelectTeamPanel.Initial();                       
                    }
                    // The map panel is initialised on every pass that reaches this point, after
                    // the one-time team panel setup.
                    m_UILobby.m_UIMapPanel.Initial();
                    ChangePhase(PhaseList.BrowseMap, true, true);
                }
            }
            else
            {
                ChangePhase(PhaseList.BrowseMap, true, false);
            }

        }

    }
    #endregion

    #region BrowseMap

    /// <summary>
    /// Map screen entry. With a scene change, it fires the scene "In_Story" trigger and leaves the
    /// UI trigger to ChangeToBrowseMapCoroutine. Without one, it fires the UI "In_StoryMap" trigger
    /// directly. Map music starts in both cases. CheckIsForcedToStartPage is called every frame.
    /// </summary>
    private void BrowseMapUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                if (m_ChangeScene)
                {
                    m_SceneChangePageAnimator.SetTrigger("In_Story");
                    StartCoroutine(ChangeToBrowseMapCoroutine());
                    m_isWaitFade = true;
                }
                else
                {
                    m_UIChangePageAnimator.SetTrigger("In_StoryMap");
                }
            }

            m_AudioManager.PlayFlowMusic(FlowMusicList.BGM_F_03);
        }
        CheckIsForcedToStartPage();
    }
  
    /// <summary>
    /// Sequences the map entry after a scene change. It waits for the scene animator's layer 1
    /// state to finish and the story panel animator to be initialised. It then shows the map UI and
    /// scrolls it, waits for the scroll and the story panel animation, and switches the panel to
    /// "In_Map". Finally it fades the loading screen out when allowed and, on the editor path, goes
    /// straight to stage detail.
    /// </summary>
    IEnumerator ChangeToBrowseMapCoroutine()
    {
        while (true)
        {
            AnimatorStateInfo SceneAnimatorStateInfo = m_SceneChangePageAnimator.GetCurrentAnimatorStateInfo(1);
            // normalizedTime above 1 means the current state has played through at least once. The
            // loop also keeps waiting during a layer 1 transition or while the story panel
            // animator is not yet initialised.
            if (SceneAnimatorStateInfo.normalizedTime <= 1f ||
                m_SceneChangePageAnimator.IsInTransition(1) ||
                !m_LobbySceneRoot.m_StoryPanel.m_PanelAnimator.isInitialized)
            {
                yield return null;
                continue;
            }
            break;
        }
        m_UIChangePageAnimator.SetTrigger("In_StoryMap");
        m_UILobby.m_UIMapPanel.MoveScrollDummy();

        // All three must hold at once: the scroll is complete, the story panel's layer 0 state has
        // played through, and that layer is not transitioning.
        while (!m_UILobby.m_UIMapPanel.IsMoveScrollComplete() ||
            m_LobbySceneRoot.m_StoryPanel.m_PanelAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1f ||
            m_LobbySceneRoot.m_StoryPanel.m_PanelAnimator.IsInTransition(0))
        {
            yield return null;
        }

        m_LobbySceneRoot.m_StoryPanel.m_PanelAnimator.SetTrigger("In_Map");
        // On the editor path, the UI is sent "Out" right after the map appears, because the
        // coroutine continues to stage detail.
        if (m_isFormEditor)
        {
            m_UIChangePageAnimator.SetTrigger("Out");
        }

        // int.Parse throws FormatException if WorldID is not a plain integer string.
        int _WorldNumID = int.Parse(DataCenter.Instance.m_SingleStageData.WorldID);
        //解鎖的面板動畫跑完後才能開啟地圖操作
        if (m_Player.m_LocalData.m_OpenedWorldList.Contains(_WorldNumID) && !m_UILobby.m_UIMapPanel.IsInStroyAnim())
        {
            yield return new WaitForSeconds(0.7f);
            // A fade-in begun in the meantime (leaving the map, a stage start) is not cut off.
            if (m_UILoading.IsLoadingScreenFadeInComplete())
                UIManager.Instance.m_UILoading.LoadingScreenFadeOut();
        }

        while (!m_UILoading.IsLoadingScreenFadeOutComplete())
        {
            yield return null;
        }

        if (m_isFormEditor)
        {
            // The stage detail phase receives the numeric form of the current playing stage id.
            StageManager.Instance.m_LobbyStage.ChangePhaseToStageDetailFromBrowseMap(IDConverter.GetNumericID(Player.Instance.m_CurrentPlayingStage));
        }
    }
    #endregion

    #region BrowseMapEnd
    /// <summary>
    /// Leaves the map. With both flags set, it sends "Out" to the UI, scene and story panel
    /// animators and hands the rest to LoadLobbyResource. With only m_ChangeUI set, it waits for
    /// the UI animator to reach "Idle" and then changes phase without a scene change.
    /// </summary>
    void BrowseMapEndUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI && m_ChangeScene)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
                m_SceneChangePageAnimator.SetTrigger("Out");
                m_LobbySceneRoot.m_StoryPanel.m_PanelAnimator.SetTrigger("Out");
                StartCoroutine(LoadLobbyResource(m_NextPhase));
            }
            else if (m_ChangeUI && !m_ChangeScene && !m_isFormEditor)
            {
                // On the editor path no "Out" is fired here, because ChangeToBrowseMapCoroutine
                // already sent it. The Idle wait below still runs.
                m_UIChangePageAnimator.SetTrigger("Out");
            }
        }
        if (m_ChangeUI && m_ChangeScene)
        {
            //nothing
        }
        else if (m_ChangeUI && !m_ChangeScene)
        {
            AnimatorStateInfo UIAnimatorStateInfo = m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0);
            if (UIAnimatorStateInfo.IsName("Idle"))
            {
                ChangePhase(m_NextPhase, true, false);
            }
        }
    }
    #endregion

    #region BrowseStageDetail

    /// <summary>
    /// Stage detail entry: fires the UI "In_StageMsg" trigger when the UI changes, and calls
    /// CheckIsForcedToStartPage every frame.
    /// </summary>
    private void BrowseStageDetailPhaseUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("In_StageMsg");
            }
        }
        CheckIsForcedToStartPage();
    }
    #endregion

    #region BrowseStageDetailEnd
    /// <summary>
    /// Leaves stage detail. The UI and scene "Out" triggers fire independently, based on their own
    /// flags. Map resources are released only when both UI and scene change, because that is when
    /// the map is left behind.
    /// </summary>
    void BrowseStageDetailEndPhaseUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
            }
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("Out");
                StartCoroutine(LoadLobbyResource(m_NextPhase));
            }
            if (m_ChangeUI && m_ChangeScene)
            {
                m_UILobby.m_UIMapPanel.ReleaseMapResources();
            }
        }
        // With both flags set, this method never calls ChangePhase; LoadLobbyResource handles the
        // next phase.
        if (m_ChangeUI && m_ChangeScene)
        {
            //nothing
        }
        else if (m_ChangeUI && !m_ChangeScene)
        {
            AnimatorStateInfo UIAnimatorStateInfo = m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0);
            if (UIAnimatorStateInfo.IsName("Idle"))
            {
                ChangePhase(m_NextPhase, true, false);
            }
        }
    }
    #endregion

    #region SelectTeamStoryLoad
    /// <summary>
    /// Load step before story team select. With a scene change, it initialises the team panel on
    /// entry. Once the panel reports loading complete, it fills the panel data once and enters
    /// SelectTeamStory, initialising the map panel when the scene also changes.
    /// </summary>
    private void SelectTeamStoryLoadUpdate()
    {

        if (IsFirstTime)
        {
            m_isWaitLoad = false;

            if (m_ChangeScene)
            {
                m_UILobby.m_UISelectTeamPanel.Initial();
            }
            m_isTeamInitial = false;
        }

        // While m_isWaitLoad is set, the update does nothing. The flag is cleared on entry.
        if (m_isWaitLoad)
        {
            return;
        }

        if (m_UILobby.m_UISelectTeamPanel.IsLoadingComplete() && m_ChangeUI)
        {
            // m_isTeamInitial makes PanelDataInitial(true) run once even if this branch is reached
            // on more than one frame.
            if (!m_isTeamInitial)
            {
                m_isTeamInitial = true;
                m_UILobby.m_UISelectTeamPanel.PanelDataInitial(true);
            }
            if (m_ChangeScene)
            {
                m_UILobby.m_UIMapPanel.Initial();
                ChangePhase(PhaseList.SelectTeamStory, true, true);
            }
            else if (!m_ChangeScene)
            {
                ChangePhase(PhaseList.SelectTeamStory, true, false);
            }

        }
    }
    #endregion

    #region SelectTeamStory

    /// <summary>
    /// Story team select entry: fires the UI "In_StoryTeam" trigger and calls
    /// CheckIsForcedToStartPage every frame.
    /// </summary>
    private void SelectTeamStoryPhaseUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("In_StoryTeam");
            }
        }
        CheckIsForcedToStartPage();
    }
    #endregion

    #region SelectTeamStoryEnd
    /// <summary>
    /// Leaves story team select. It follows the same pattern as BrowseStageDetailEnd: "Out"
    /// triggers per flag, map resources released only when both flags are set, and the Idle wait
    /// only for a UI-only change.
    /// </summary>
    void SelectTeamStoryEndUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
            }
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("Out");
                StartCoroutine(LoadLobbyResource(m_NextPhase));
            }
            if (m_ChangeUI && m_ChangeScene)
            {
                m_UILobby.m_UIMapPanel.ReleaseMapResources();
            }
        }

        if (m_ChangeUI)
        {
            if (m_ChangeScene)
            {
                //nothing
            }
            else if (!m_ChangeScene)
            {
                AnimatorStateInfo UIAnimatorStateInfo = m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0);
                if (UIAnimatorStateInfo.IsName("Idle"))
                {
                    ChangePhase(m_NextPhase, true, false);
                }
            }
        }
    }
    #endregion

    #region SelectTeamLoad
    /// <summary>
    /// Load step before versus team select. It follows the same fade, LoadUI and reference-refresh
    /// pattern as BrowseMapLoad. It then waits for the team panel to finish loading, fills its data
    /// and enters SelectTeam, starting the loading-screen fade-out only when the scene changed.
    /// </summary>
    private void SelectTeamLoadUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                if (m_ChangeScene)
                {
                    m_isBattleToLobby = false;
                    // A return from VersusStage skips the fade-in and restarts the BGM_F_02 music.
                    // m_PreStage is reset so the next load is not treated as a return from battle.
                    if (m_PreStage == StageManager.StageList.VersusStage)
                    {
                        m_isBattleToLobby = true;
                        m_PreStage = StageManager.StageList.LobbyStage;
                        m_AudioManager.PlayFlowMusic(FlowMusicList.BGM_F_02);
                    }

                    if (!m_isBattleToLobby)
                    {
                        m_UIManager.m_UILoading.LoadingScreenFadeIn();
                    }

                    m_isWaitFade = true;
                    // Unlike BrowseMapLoad, m_isLoadResource is set here, at entry, rather than
                    // cleared.
                    m_isLoadResource = true;
                }
                else
                {
                    // A UI-only change needs no fade or reload, so both flags are cleared and the
                    // update goes straight to the load-complete check. If m_ChangeUI is false,
                    // neither flag is touched here, so values left by an earlier phase apply.
                    m_isWaitFade = false;
                    m_isLoadResource = false;
                }
            }
        }
        if (m_isWaitFade)
        {
            if (!m_UIManager.m_UILoading.IsLoadingScreenFadeInComplete())
                return;
            m_UIManager.LoadUI(UIManager.UIList.UISingleAndVersus);
            m_isWaitFade = false;
        }

        if (m_UIManager.IsUILoadComplete())
        {
            if (m_isLoadResource)
            {
                m_UILoading = m_UIManager.m_UILoading;
                m_UILobby = m_UIManager.m_UILobby;
                m_UIChangePageAnimator = m_UILobby.m_PageControlAnimator;

                m_SceneManager.m_LobbySceneRoot = m_UILobby.m_LobbySceneRoot;
                m_LobbySceneRoot = m_SceneManager.m_LobbySceneRoot;
                m_SceneChangePageAnimator = m_LobbySceneRoot.m_ChangePageAnimator;

                m_UILobby.m_UISelectTeamPanel.Initial();
                m_isLoadResource = false;
            }
            if (m_UILobby.m_UISelectTeamPanel.IsLoadingComplete() && m_ChangeUI)
            {
                // Called without an argument here, while SelectTeamStoryLoad passes true.
                m_UILobby.m_UISelectTeamPanel.PanelDataInitial();

                if (m_ChangeScene)
                {
                    ChangePhase(PhaseList.SelectTeam, true, true);
                    // The fade-out starts only after ChangePhase, and only when the scene changed,
                    // because only that path faded in.
                    m_UIManager.m_UILoading.LoadingScreenFadeOut();
                }
                else
                {
                    ChangePhase(PhaseList.SelectTeam, true, false);
                }
            }
        }
    }
    #endregion

    #region SelectTeam

    /// <summary>
    /// Versus team select entry: fires the "In_BattleTeam" UI trigger and the "In_Battle" scene
    /// trigger per flag. It starts MultiPlayTutorial_2 when tutorial progress is
    /// TutorialProgressVersus.
    /// </summary>
    private void SelectTeamUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("In_BattleTeam");
            }
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("In_Battle");
            }
            if(m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressVersus)
            {
                StartCoroutine(MultiPlayTutorial_2());
            }
        }
        CheckIsForcedToStartPage();
    }
    #endregion

    #region SelectTeamEnd
    /// <summary>
    /// Leaves versus team select. LoadLobbyResource is started for a scene change; otherwise the
    /// phase waits for the UI animator to reach "Idle".
    /// </summary>
    void SelectTeamEndUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
            }
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("Out");
                StartCoroutine(LoadLobbyResource(m_NextPhase));
            }
        }

        if (m_ChangeUI)
        {
            if (m_ChangeScene)
            {
                //nothing
            }
            else if (!m_ChangeScene)
            {
                AnimatorStateInfo UIAnimatorStateInfo = m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0);
                if (UIAnimatorStateInfo.IsName("Idle"))
                {
                    ChangePhase(m_NextPhase, true, false);
                }
            }
        }
    }
    #endregion

    #region SelectMatchModePhase

    /// <summary>
    /// Match mode entry: fires the UI and scene triggers per flag. It also clears stored enemy
    /// information and the game info list, so nothing from an earlier match carries over into a new
    /// search.
    /// </summary>
    private void SelectMatchModePhaseUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("In_BattleNet");
            }
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("In_Battle");
            }
            m_SocketNetManager.ClearEnemyInfomation();

            DataCenter.Instance.m_GameInfoDataList.Clear();
        }
        CheckIsForcedToStartPage();
    }
    #endregion

    #region SelectMatchModeEndPhase
    /// <summary>
    /// Leaves match mode. Unlike the other end phases here, it also handles the case with neither
    /// flag set by changing phase on the first update.
    /// </summary>
    void SelectMatchModeEndPhaseUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
            }
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("Out");
                StartCoroutine(LoadLobbyResource(m_NextPhase));
            }
        }
        if (m_ChangeUI && m_ChangeScene)
        {
            //nothing
        }
        else if (m_ChangeUI && !m_ChangeScene)
        {
            AnimatorStateInfo UIAnimatorStateInfo = m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0);
            if (UIAnimatorStateInfo.IsName("Idle"))
            {
                ChangePhase(m_NextPhase, true, false);
            }
        }
        else if (!m_ChangeUI && !m_ChangeScene)
        {
            ChangePhase(m_NextPhase);
        }
    }
    #endregion

    #region BrowseGameListPhase

    /// <summary>
    /// Game list entry: the list panel is initialised before its "In_BattleRoom" UI trigger, and
    /// only when the UI changes.
    /// </summary>
    private void BrowseGameListPhaseUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UILobby.m_UIGameListPanel.Initial();
                m_UIChangePageAnimator.SetTrigger("In_BattleRoom");
            }
        }
        CheckIsForcedToStartPage();
    }
    #endregion

    #region BrowseGameListEndPhase
    /// <summary>
    /// Leaves the game list, following the same per-flag "Out" and Idle-wait pattern as the other
    /// end phases.
    /// </summary>
    void BrowseGameListEndPhaseUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
            }
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("Out");
                StartCoroutine(LoadLobbyResource(m_NextPhase));
            }
        }
        if (m_ChangeUI && m_ChangeScene)
        {
            //nothing
        }
        else if (m_ChangeUI && !m_ChangeScene)
        {
            AnimatorStateInfo UIAnimatorStateInfo = m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0);
            if (UIAnimatorStateInfo.IsName("Idle"))
            {
                ChangePhase(m_NextPhase, true, false);
            }
        }
    }
    #endregion

    #region MatchRoomPhase

    /// <summary>
    /// Match room entry: fires the "In_BattleMatch" UI trigger when the UI changes, and calls
    /// CheckIsForcedToStartPage every frame.
    /// </summary>
    private void MatchRoomPhaseUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("In_BattleMatch");
            }
        }

        CheckIsForcedToStartPage();

    }
    #endregion

    #region MatchRoomEndPhase
    /// <summary>
    /// Leaves the match room, following the same per-flag "Out" and Idle-wait pattern as the other
    /// end phases.
    /// </summary>
    void MatchRoomEndPhaseUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
            }
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("Out");
                StartCoroutine(LoadLobbyResource(m_NextPhase));
            }

        }
        if (m_ChangeUI && m_ChangeScene)
        {
            //nothing
        }
        else if (m_ChangeUI && !m_ChangeScene)
        {
            AnimatorStateInfo UIAnimatorStateInfo = m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0);
            if (UIAnimatorStateInfo.IsName("Idle"))
            {
                ChangePhase(m_NextPhase, true, false);
            }
        }

    }
    #endregion

    #region TeamEditLoadPhase

    /// <summary>
    /// Load step for team edit. It always fades the loading screen in and loads UITeamEdit,
    /// whatever the flags. It then refreshes references once, fires the "In_Team" triggers and
    /// fades out. It advances to TeamEdit only when both flags are set and the info panel reports
    /// ready; otherwise it stays in this phase.
    /// </summary>
    private void TeamEditLoadPhaseUpdate()
    {
        if (IsFirstTime)
        {
            // The fade-in is started through the cached m_UILoading, while completion is checked
            // through m_UIManager.m_UILoading below.
            m_UILoading.LoadingScreenFadeIn();
            m_isLoadResource = true;
            m_isWaitFade = true;
        }

        if (m_isWaitFade)
        {
            if (!m_UIManager.m_UILoading.IsLoadingScreenFadeInComplete())
                return;
            m_UIManager.LoadUI(UIManager.UIList.UITeamEdit);
            m_isWaitFade = false;
        }

        if (m_UIManager.IsUILoadComplete())
        {
            if (m_isLoadResource)
            {
                m_UILoading = m_UIManager.m_UILoading;
                m_UILobby = m_UIManager.m_UILobby;
                // The team edit panel is given the phase it was opened from, stored in
                // m_TeamEditPrePhase.
                m_UILobby.m_UITeamEditPanel.m_PrePhase = m_TeamEditPrePhase;
                m_UIChangePageAnimator = m_UILobby.m_PageControlAnimator;

                m_SceneManager.m_LobbySceneRoot = m_UILobby.m_LobbySceneRoot;
                m_LobbySceneRoot = m_SceneManager.m_LobbySceneRoot;
                m_SceneChangePageAnimator = m_LobbySceneRoot.m_ChangePageAnimator;

                if (m_ChangeUI)
                {
                    m_UILobby.m_UITeamEditPanel.Initial();
                    m_UIChangePageAnimator.SetTrigger("In_Team");
                }
                if (m_ChangeScene)
                {
                    m_SceneChangePageAnimator.SetTrigger("In_Team");
                }

                // The fade-out starts right after the "In" triggers, before the info panel is
                // ready.
                m_UILoading.LoadingScreenFadeOut();
                m_isLoadResource = false;
            }
            if (m_ChangeUI && m_ChangeScene && m_UILobby.m_UITeamEditPanel.IsTeamEditInfoPanelReady())
            {
                m_UILobby.m_UITeamEditPanel.PlayTeamInAnimation();
                
                ChangePhase(PhaseList.TeamEdit, true, true);
                // The team edit tutorial continues only when progress is TutorialProgressTeamEdit,
                // after the phase has changed.
                if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressTeamEdit)
                {
                    StartCoroutine(TeamEditTutorial_2());
                }
            }
        }
    }
    #endregion

    #region TeamEditTutorial
    /// <summary>
    /// Team edit tutorial step from the main menu. It shows a full-screen cover and message
    /// dismissed by a click, then covers the team build button and waits for it to be pressed. It
    /// then sends Tutorial_012 and enters team edit.
    /// </summary>
    IEnumerator TeamEditTutorial_1()
    {
        CheckTeachObject();

        //等待其他UI的OUT
        m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(true);
        
        yield return new WaitForSeconds(1.5f);

        //movePosition
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = Vector3.zero;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", true);

        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage04");
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.font = UIManager.Instance.m_CurrentLangFont;
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut",true);
        StartCoroutine(WaitShowKeyManAction("Rouse", 0.1f));
        m_AudioManager.PlayFlowSE(49); 
        yield return new WaitForSeconds(1f);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);
        bool isSkip = false;
        while (!isSkip)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isSkip = true;
            }
            yield return null;
        }
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", false);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);

        // After moving to the button's world position, the cover is shifted 35 units right in
        // anchored space and scaled by 2.2.
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UIMainPanel.m_TeamBuildBtnTrans.position;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(35f, 0f);
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one * 2.2f;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);

        m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = m_UILobby.m_UIMainPanel.m_TeamBuildBtnTrans.position;
        // The arrow sits 35 right and 192 up from the button, and its rotation is reset to zero
        // before the "Down" animation.
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(35f, 192f);
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 0f);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", true);

        // Same cover child path and listener reset as in MultiPlayTutorial. Here there is no pause
        // before the listener is added, so a press right after the cover appears counts.
        Button Btn = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Button>();
        Btn.onClick.RemoveAllListeners();

        bool isPress = false;
        Btn.onClick.AddListener(() => { isPress = true; });
        while (!isPress)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);
        PartyTrackController.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.Tutorial_012);
        Btn.onClick.RemoveAllListeners();
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", false);
        // Enters team edit through the normal main-menu path after the cover and arrow are told to
        // hide.
        ChangePhaseToTeamEditFromMainMenu();
    }
    #endregion

    #endregion
}
