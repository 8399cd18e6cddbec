/*
 * Runs the per-frame update step for each lobby menu-page phase (team edit, gacha purchase and
 * reveal, shop, community, mail), plus the coroutines that drive the team-edit and gacha
 * tutorials. Most phase handlers do one-time work on the frame where IsFirstTime is true. That
 * work fires transition triggers on the UI animator when m_ChangeUI is set and on the scene
 * animator when m_ChangeScene is set. The handlers then poll fades, UI loading or animator states
 * on later frames before calling ChangePhase. The load phases share m_isWaitFade and
 * m_isLoadResource: fade in the loading screen, wait for it, request a UI, wait for
 * IsUILoadComplete, rebind the cached UI and scene references, then initialise the page. The
 * tutorial coroutines place the teach panel's cover and arrow over a target, wait for clicks, then
 * send a flow event and switch phase.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Security.Cryptography;
using System.Xml.Serialization;
using UnityEngine.UI;

public partial class LobbyStage : MonoBehaviour
{
    /// <summary>
    /// Last team-edit tutorial step. It highlights the quit button, waits for a press on the
    /// cover's button, and requests the team-edit tutorial progress. It waits until
    /// m_isSendTutorialProgressEnd is true, then clears the tutorial character data, saves, and
    /// leaves team edit through QuitEdit.
    /// </summary>
    public IEnumerator TeamEditTutorial_4()
    {
        MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.Tutorial_014);
        m_UILobby.m_UITeamEditPanel.m_UISelectItemWindow.m_CloseButtonComponent.gameObject.SetActive(true);
        // The transparent cover stays active from here until after the press is handled, where it
        // is switched off again.
        m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        //開始教學
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UITeamEditPanel.m_QuitButtonObject.transform.position;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector3.one;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);
        m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = m_UILobby.m_UITeamEditPanel.m_QuitButtonObject.transform.position;
        // The arrow is first placed on the quit button and then shifted in anchored space.
        // Example: a button at anchored (400, 300) leaves the arrow at (330, 230), rotated -50
        // degrees about z.
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(-70f, -70f);
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, -50f);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Up", true);
        // The clickable target is the first child of the cover's first child. Its listeners are
        // cleared so that a press only sets this coroutine's local flag and runs no handler left
        // by an earlier tutorial step.
        Button _Btn = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Button>();
        _Btn.onClick.RemoveAllListeners();
        bool _IsPress = false;
        // The lambda captures the local _IsPress. The loop below checks it once per frame, so the
        // coroutine resumes on the frame after the click.
        _Btn.onClick.AddListener(() => { _IsPress = true; });
        while (!_IsPress)
            yield return null;
        //結束教學
        yield return new WaitForSeconds(0.1f);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Up", false);
        m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        //完成教學
        ReguestTutorialProgress(TutorialProgress.TutorialProgressTeamEdit);
        // If m_isSendTutorialProgressEnd never becomes true, the coroutine stays here and the
        // local data below is never cleared or saved.
        while (!m_isSendTutorialProgressEnd)
            yield return null;
        yield return new WaitForSeconds(0.1f);
        MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.Tutorial_015);
        // The new-character list and the tutorial gacha character are reset only after the
        // progress request has finished, and then written out with SavePlayerLocalSaveData.
        m_Player.m_LocalData.m_NewCharacterIDList.Clear();
        m_Player.m_TutorialGachaCharacter = 0;
        m_Player.SavePlayerLocalSaveData();
        MonoSingleton<UIManager>.Instance.m_UILobby.m_UITeamEditPanel.QuitEdit();
    }

    #region TeamEdit Phase (1)
    /// <summary>
    /// While in team edit, the only per-frame work is the forced-return check.
    /// </summary>
    private void TeamEditPhaseUpdate()
    {
        CheckIsForcedToStartPage();
    }
    #endregion

    #region TeamEditEnd Phase (2)
    /// <summary>
    /// Leaves team edit. On entry it plays the "Out" transitions and, with a scene change, starts
    /// LoadLobbyResource for m_NextPhase.
    /// </summary>
    private void TeamEditEndPhaseUpdate()
    {
        //第一次進來播放動畫
        if (IsFirstTime)
        {
            //切換UI轉場動畫
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
            }

            //切換Scene轉場動畫
            if (m_ChangeScene)
            {
                // m_isWaitFade is raised here so the block below holds model release until the
                // black screen has faded in.
                m_isWaitFade = true;
                m_SceneChangePageAnimator.SetTrigger("Out");
                StartCoroutine(LoadLobbyResource(m_NextPhase));
            }
        }

        //等待場景中其他物件Release後再換場景
        if (m_ChangeUI && m_ChangeScene && m_isWaitFade)
        {
            // This returns every frame until the fade-in completes. Clearing m_isWaitFade
            // afterwards makes ReleaseAllModel run exactly once. Without a UI change this block is
            // skipped, even though the flag was set.
            if (!m_UIManager.m_UILoading.IsBlackScreenFadeInComplete())
                return;
            m_isWaitFade = false;
            m_ModelManager.ReleaseAllModel();
        }
    }
    #endregion

    #region GachaLoad Phase (3)
    /// <summary>
    /// Prepares the gacha page. With a scene change it fades in the loading screen, loads the
    /// capsule UI, rebinds references and fades out. With only a UI change it initialises the gacha
    /// panel as soon as IsUILoadComplete is true.
    /// </summary>
    private void GachaLoadPhaseUpdate()
    {
        //第一次進來
        if (IsFirstTime && m_ChangeUI)
        {
            // The flags are written only on the first frame and only when m_ChangeUI is set.
            // Without a scene change both are cleared, so no fade wait and no reference rebinding
            // happen.
            if (m_ChangeScene)
            {
                m_UILoading.LoadingScreenFadeIn();
                m_isLoadResource = true;
                m_isWaitFade = true;
            }
            else
            {
                m_isLoadResource = false;
                m_isWaitFade = false;
            }
        }

        //等待黑幕轉上場景後才開始讀取UI
        if (m_isWaitFade)
        {
            // This returns each frame until the loading screen covers the view. LoadUI for the
            // capsule UI is then requested once, because the flag is cleared right after.
            if (!m_UIManager.m_UILoading.IsLoadingScreenFadeInComplete())
                return;
            m_UIManager.LoadUI(UIManager.UIList.UICapsule);
            m_isWaitFade = false;
        }

        //會判斷是否真正初始化下面兩個UI
        if (m_UIManager.IsUILoadComplete()) //確認UI是否已正確讀取
        {
            //讀取Canvas，只有在場景第一次建立時讀取。
            if (m_isLoadResource)
            {
                //參考Canvas上的Controller
                m_UILoading = m_UIManager.m_UILoading;
                // These cached references must be refreshed after a scene load, because the
                // transition triggers and the panel calls below go through them.
                m_UILobby = m_UIManager.m_UILobby;
                m_UIChangePageAnimator = m_UILobby.m_PageControlAnimator;

                //參考場景中Model身上的Controller
                m_SceneManager.m_LobbySceneRoot = m_UILobby.m_LobbySceneRoot;
                m_LobbySceneRoot = m_SceneManager.m_LobbySceneRoot;
                m_SceneChangePageAnimator = m_LobbySceneRoot.m_ChangePageAnimator;

                // The gacha panel is initialised before the loading screen fades out.
                // m_isLoadResource is then cleared so the rebinding is not repeated.
                m_UILobby.m_UIGachaPanel.Initial();
                m_UILoading.LoadingScreenFadeOut();
                m_isLoadResource = false;
            }
            else
            {
                m_UILobby.m_UIGachaPanel.Initial();
            }

            // The switch to Gacha happens on the first frame where IsUILoadComplete is true and
            // any pending fade wait is over.
            ChangePhase(PhaseList.Gacha);
        }
    }

    #endregion

    #region Gacha Phase (4)
    /// <summary>
    /// Shows the gacha page. On entry it plays the "In_CapsuleBuy" transitions and may start a
    /// tutorial coroutine. Every frame it runs the forced-return check.
    /// </summary>
    private void GachaPhaseUpdate()
    {
        //第一次進來
        if (IsFirstTime)
        {
            //切換UI轉場動畫
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("In_CapsuleBuy");
            }

            //切換Scene轉場動畫
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("In_CapsuleBuy");
            }

            //教學
            if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressGachaStart)
            {
                // At progress GachaStart, tutorial 2 runs. At any other incomplete progress,
                // tutorial 3 runs only if m_GachaTutorial is true. The flag is cleared first, so a
                // second entry does not start tutorial 3 again. At Complete, neither runs.
                StartCoroutine(GachaTutorial_2());
            }
            else if (m_Player.m_TutorialProgress != TutorialProgress.TutorialProgressComplete)
            {
                if (m_Player.m_GachaTutorial == true)
                {
                    m_Player.m_GachaTutorial = false;
                    StartCoroutine(GachaTutorial_3());
                }
            }
        }
        // This check runs every frame, including the entry frame that may have just started a
        // tutorial coroutine.
        CheckIsForcedToStartPage();
    }
    /// <summary>
    /// Main-menu gacha intro. It shows three messages in turn, each closed by a mouse click. It
    /// then puts the cover over the main menu's gacha button and waits for a press. After the press
    /// it sends Tutorial_010 and moves to the gacha page through ChangePhaseToGachaFromMainMenu.
    /// </summary>
    IEnumerator GachaTutorial_1()
    {
        //開始教學
        CheckTeachObject();
        m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = Vector3.zero;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", true);
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage01");
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
        m_AudioManager.PlayFlowSE(FlowSEList.SE_F_048);
        // WaitShowKeyManAction runs as a separate coroutine with a 0.1 s delay, alongside the
        // one-second wait below.
        StartCoroutine(WaitShowKeyManAction("Despair", 0.1f));
        yield return new WaitForSeconds(1f);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);
        bool isSkip = false;
        // Input.GetMouseButtonDown is true only on the frame of the press. The one-second wait
        // before this loop means clicks made while the message animates in are not counted.
        while (!isSkip)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isSkip = true;
            }
            yield return null;
        }
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage02");
        StartCoroutine(WaitShowKeyManAction("Rouse", 0.1f));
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
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", false);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
        yield return new WaitForSeconds(0.2f);
        // The cover is doubled in size and centred on the main panel's gacha button before the
        // side cover animation starts.
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector3.one * 2;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().position = m_UILobby.m_UIMainPanel.m_GachaBtnTrans.position;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage03");
        StartCoroutine(WaitShowKeyManAction("Instruct2", 0.1f));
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
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);
        yield return new WaitForSeconds(0.3f);
        // Unlike the other steps, the arrow is set to a fixed anchored position of (314, 250)
        // instead of an offset from the target button.
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(314, 250, 0);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", true);
        Button Btn = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Button>();
        Btn.onClick.RemoveAllListeners();
        bool isPress = false;
        Btn.onClick.AddListener(() => { isPress = true; });
        while (!isPress)
            yield return null;
        MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.Tutorial_010);
        yield return new WaitForSeconds(0.1f);
        // The listener is removed after the press, so the shared cover button keeps no handler
        // from this step.
        Btn.onClick.RemoveAllListeners();
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", false);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);
        ChangePhaseToGachaFromMainMenu();
    }

    /// <summary>
    /// Gacha-page step. After one message it highlights the single-draw button of the first UIGacha
    /// entry in m_GachaListGrid. When that is pressed, it calls ChangePhaseToGachaShowFromGacha
    /// with null and 0.
    /// </summary>
    IEnumerator GachaTutorial_2()
    {
        //開始教學
        CheckTeachObject();
        m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = Vector3.zero;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", true);
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage23");
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
        StartCoroutine(WaitShowKeyManAction("Rouse", 0.1f));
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
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", false);
        yield return new WaitForSeconds(0.2f);
        // GetChild(0) needs the grid to hold at least one child, and that child must carry a
        // UIGacha component.
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UIGachaPanel.m_GachaListGrid.transform.GetChild(0).GetComponent<UIGacha>().m_GachaOneButtonTransform.position;
        // The world position copied from the button can carry a depth offset. Rewriting
        // localPosition keeps x and y but sets local z to 0.
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = new Vector3(m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition.x, m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition.y, 0);
        m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = m_UILobby.m_UIGachaPanel.m_GachaListGrid.transform.GetChild(0).GetComponent<UIGacha>().m_GachaOneButtonTransform.position;
        // The arrow sits on the same button and is raised 90 local units above it.
        m_UILobby.m_UITeachPanel.m_ArrowObject.transform.localPosition += new Vector3(0, 90f, 0);
        // A scale of (2, 1, 1) stretches the cover horizontally only, to fit the draw button.
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = new Vector3(2f, 1f, 1f);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", true);
        Button Btn = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Button>();
        Btn.onClick.RemoveAllListeners();
        // During this 0.3 s pause the button has no listener, so a press made here is ignored and
        // the player must press again.
        yield return new WaitForSeconds(0.3f);
        bool isPress = false;
        Btn.onClick.AddListener(() => { isPress = true; });
        while (!isPress)
            yield return null;
        yield return new WaitForSeconds(0.1f);
        Btn.onClick.RemoveAllListeners();
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", false);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);
        // The cover's anchored position is reset so the next tutorial starts from the centre.
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        ChangePhaseToGachaShowFromGacha(null, 0);
    }

    /// <summary>
    /// Closing gacha tutorial. It shows two messages and then highlights the gacha panel's home
    /// button. After the press it sends Tutorial_011 and returns to the main menu through
    /// ChangePhaseToMainMenuFromGacha.
    /// </summary>
    IEnumerator GachaTutorial_3()
    {
        //結束教學
        CheckTeachObject();
        m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = Vector3.zero;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", true);
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage24");
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
        m_AudioManager.PlayFlowSE(FlowSEList.SE_F_045);
        StartCoroutine(WaitShowKeyManAction("Happy", 0.1f));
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
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage25");
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
        StartCoroutine(WaitShowKeyManAction("Instruct2", 0.1f));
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
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", false);
        yield return new WaitForSeconds(0.2f);
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UIGachaPanel.m_HomeButtonTransform.position;
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = new Vector3(m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition.x, m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition.y, 0);
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);
        m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = m_UILobby.m_UIGachaPanel.m_HomeButtonTransform.position;
        // This uses the same placement as the team-edit step: the arrow is shifted (-70, -70) from
        // the home button and rotated -50 degrees.
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(-70f, -70f);
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, -50f);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Up", true);
        Button Btn = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Button>();
        Btn.onClick.RemoveAllListeners();
        // Presses during this pause are not recorded, because the listeners were just cleared and
        // the new one is added after the wait.
        yield return new WaitForSeconds(0.3f);
        bool isPress = false;
        Btn.onClick.AddListener(() => { isPress = true; });
        while (!isPress)
            yield return null;
        yield return new WaitForSeconds(0.1f);
        MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.Tutorial_011);
        Btn.onClick.RemoveAllListeners();
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Up", false);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);
        yield return new WaitForSeconds(0.1f);
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        ChangePhaseToMainMenuFromGacha();
    }
    #endregion

    #region GachaEnd Phase  (5)
    /// <summary>
    /// Leaves the gacha page. On entry it plays "Out", the SE_F_025 sound and, with a scene change,
    /// starts LoadLobbyResource.
    /// </summary>
    private void GachaEndPhaseUpdate()
    {
        //第一次進來播放動畫
        if (IsFirstTime)
        {
            //切換UI轉場動畫
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
            }

            //切換Scene轉場動畫
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("Out");
                StartCoroutine(LoadLobbyResource(m_NextPhase));
            }
            m_AudioManager.PlayFlowSE(FlowSEList.SE_F_025);
        }

        //背景往下摺疊(優先執行)
        if (m_ChangeScene)
        {
            //待移動中
        }
        else if (m_ChangeUI)
        {
            // With only a UI change, the phase advances once layer 0 of the UI animator reaches
            // "Idle". With a scene change, this method does not call ChangePhase itself.
            if (m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle") == true)
                ChangePhase(m_NextPhase, true, false);
        }
    }
    #endregion

    #region GachaShowLoad Phase (6)
    /// <summary>
    /// Resets the reveal view when the UI changes: it initialises the show panel with null, sets
    /// the banana scroll bar to 0 and clears m_IsTriggered. It moves on to GachaShowA in the same
    /// frame.
    /// </summary>
    void GachaShowLoadPhaseUpdate()
    {
        //第一次進來
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_LobbySceneRoot.m_GachaShowPanel.Initial(null);
                m_UILobby.m_UIGachaShow.m_BananaScrollBar.value = 0;
                m_UILobby.m_UIGachaShow.m_IsTriggered = false;
            }

            if (m_ChangeScene)
            {

            }
        }

        // This runs on every frame this phase is active, so the phase lasts a single update.
        ChangePhase(PhaseList.GachaShowA, true, true);
    }

    #endregion

    #region GachaShowA Phase (7)
    /// <summary>
    /// Plays the "In_Capsule" transitions on entry, then waits for both animators to reach their
    /// capsule states.
    /// </summary>
    private void GachaShowAPhaseUpdate()
    {
        //第一次進來
        if (IsFirstTime)
        {
            //切換UI轉場動畫
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("In_Capsule");
            }

            //切換Scene轉場動畫
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("In_Capsule");
            }
        }

        //背景第一段摺疊
        AnimatorStateInfo State = m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0);
        // Both conditions must hold on the same frame: layer 0 of the UI animator in "Capsule_In"
        // and layer 1 of the scene animator in "Capsule".
        if (State.IsName("Capsule_In") == true)
        {
            if (m_SceneChangePageAnimator.GetCurrentAnimatorStateInfo(1).IsName("Capsule"))
                ChangePhase(PhaseList.GachaShowB, true, true);
        }
    }
    #endregion

    #region GachaShowB Phase (8)
    /// <summary>
    /// Starts the capsule reveal animation and the BGM_F_05 music on entry, then polls the reveal
    /// animator.
    /// </summary>
    private void GachaShowBPhaseUpdate()
    {
        //第一次進來設定銀幕移動
        if (IsFirstTime)
        {
            //解教學時攻
            if (m_Player.m_TutorialProgress != TutorialProgress.TutorialProgressComplete && m_Player.m_GachaTutorial)
                if (m_UILobby.m_UITeachPanel != null)
                    m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(false);
            //獲得角色
            m_LobbySceneRoot.m_GachaShowPanel.TriggerAnimation();
            m_AudioManager.PlayFlowMusic(FlowMusicList.BGM_F_05);
        }

        //背景第二段摺疊
        AnimatorStateInfo State = m_LobbySceneRoot.m_GachaShowPanel.m_PanelAnimator.GetCurrentAnimatorStateInfo(5);
        // Layer 5 of the show panel animator ends on "CheckPoint" or "CheckPointX10". Either state
        // advances to GachaShowEndA.
        if (State.IsName("CheckPoint") == true || m_LobbySceneRoot.m_GachaShowPanel.m_PanelAnimator.GetCurrentAnimatorStateInfo(5).IsName("CheckPointX10") == true)
            ChangePhase(PhaseList.GachaShowEndA, true, false);
    }
    #endregion

    #region GachaShowEndA Phase (9)
    /// <summary>
    /// On entry it opens the multi-character result window and releases the capsule. This method
    /// makes no phase change, so the phase stays until something else changes it.
    /// </summary>
    private void GachaShowEndAPhaseUpdate()
    {
        //第一次進來開啟獲得角色銀幕
        if (IsFirstTime)
        {
            m_UILobby.m_UIGetMultipleCharacterWindow.ShowWindow();
            m_LobbySceneRoot.m_GachaShowPanel.ReleaseCapsule();
        }
    }

    #endregion

    #region GachaShowEndB Phase (10)
    /// <summary>
    /// Leaves the reveal. On entry it hides the slide-screen message, plays the "Out" transitions
    /// and switches the music to BGM_F_02.
    /// </summary>
    private void GachaShowEndBPhaseUpdate()
    {
        //第一次進來
        if (IsFirstTime)
        {
            //切換UI轉場動畫
            if (m_ChangeUI)
            {
                m_UILobby.m_UIGachaShow.SlideScreenAnimator.SetBool("Msg", false);
                m_UIChangePageAnimator.SetTrigger("Out");
            }

            //切換Scene轉場動畫
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("Out");
                // Lobby resources are loaded only for a return to MainMenuLoad. For any other next
                // phase, the block below advances once both animators are idle.
                if (m_NextPhase == PhaseList.MainMenuLoad)
                    StartCoroutine(LoadLobbyResource(m_NextPhase));
            }
            m_AudioManager.PlayFlowMusic(FlowMusicList.BGM_F_02);
        }

        //背景往下摺疊
        if (m_ChangeUI && m_ChangeScene)
        {
            if (m_NextPhase != PhaseList.MainMenuLoad)
            {
                AnimatorStateInfo UIState = m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0);
                // Example: with next phase Gacha, the switch waits until UI layer 0 and scene
                // layer 1 both report "Idle". When only one of the two changes, this block never
                // advances.
                if (UIState.IsName("Idle") == true && m_SceneChangePageAnimator.GetCurrentAnimatorStateInfo(1).IsName("Idle"))
                    ChangePhase(m_NextPhase, true, false);
            }
        }
    }
    #endregion

    #region ShopLoad Phase (11)
    /// <summary>
    /// Follows the same load sequence as GachaLoad, including the capsule UI request, but
    /// initialises the shop panel before switching to Shop.
    /// </summary>
    private void ShopLoadPhaseUpdate()
    {
        //第一次進來
        if (IsFirstTime && m_ChangeUI)
        {
            if (m_ChangeScene)
            {
                m_UILoading.LoadingScreenFadeIn();
                m_isLoadResource = true;
                m_isWaitFade = true;
            }
            else
            {
                m_isLoadResource = false;
                m_isWaitFade = false;
            }
        }

        //等待黑幕轉上場景後才開始讀取UI
        if (m_isWaitFade)
        {
            if (!m_UIManager.m_UILoading.IsLoadingScreenFadeInComplete())
                return;
            m_UIManager.LoadUI(UIManager.UIList.UICapsule);
            m_isWaitFade = false;
        }

        //會判斷是否真正初始化下面兩個UI
        if (m_UIManager.IsUILoadComplete()) //確認UI是否已正確讀取
        {
            //讀取Canvas，只有在場景第一次建立時讀取。
            if (m_isLoadResource)
            {
                //參考Canvas上的Controller
                m_UILoading = m_UIManager.m_UILoading;
                m_UILobby = m_UIManager.m_UILobby;
                m_UIChangePageAnimator = m_UILobby.m_PageControlAnimator;

                //參考場景中Model身上的Controller
                m_SceneManager.m_LobbySceneRoot = m_UILobby.m_LobbySceneRoot;
                m_LobbySceneRoot = m_SceneManager.m_LobbySceneRoot;
                m_SceneChangePageAnimator = m_LobbySceneRoot.m_ChangePageAnimator;

                m_UILobby.m_UIShopPanel.Initial();
                m_UILoading.LoadingScreenFadeOut();
                m_isLoadResource = false;
            }
            else
            {
                m_UILobby.m_UIShopPanel.Initial();
            }
            ChangePhase(PhaseList.Shop);
        }
    }

    #endregion

    #region Shop Phase (12)
    /// <summary>
    /// Plays the "In_Shop" transitions on entry and runs the forced-return check every frame.
    /// </summary>
    private void ShopPhaseUpdate()
    {
        //第一次進來
        if (IsFirstTime)
        {
            //切換UI轉場動畫
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("In_Shop");
            }

            //切換Scene轉場動畫
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("In_Shop");
            }
        }
        CheckIsForcedToStartPage();
    }
    #endregion

    #region ShopEnd Phase (13)
    /// <summary>
    /// On entry it plays the exit transitions and releases the shop panel whatever m_ChangeUI and
    /// m_ChangeScene are. It does nothing on later frames.
    /// </summary>
    private void ShopEndPhaseUpdate()
    {
        //第一次進來播放動畫
        if (IsFirstTime)
        {

            //切換UI轉場動畫
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
            }

            //切換Scene轉場動畫
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("Out");
                StartCoroutine(LoadLobbyResource(m_NextPhase));
            }
            m_UILobby.m_UIShopPanel.Release();
            m_AudioManager.PlayFlowSE(FlowSEList.SE_F_025);
        }
    }
    #endregion

    #region CommunityLoad Phase (16)
    /// <summary>
    /// The loading screen fades in whenever the UI changes, not only on a scene change. The friends
    /// UI is loaded once the fade completes.
    /// </summary>
    private void CommunityLoadPhaseUpdate()
    {
        //第一次進來
        if (IsFirstTime && m_ChangeUI)
        {
            m_UIManager.m_UILoading.LoadingScreenFadeIn();
            m_isWaitFade = true;
            m_isLoadResource = true;
        }

        //等待黑幕轉上場景後才開始讀取UI
        if (m_isWaitFade)
        {
            if (!m_UIManager.m_UILoading.IsLoadingScreenFadeInComplete())
                return;
            m_UIManager.LoadUI(UIManager.UIList.UIFriends);
            m_isWaitFade = false;
        }

        //會判斷是否真正初始化下面兩個UI
        if (m_UIManager.IsUILoadComplete()) //確認UI是否已正確讀取
        {
            //讀取Canvas，只有在場景第一次建立時讀取。
            if (m_isLoadResource)
            {
                //參考Canvas上的Controller
                m_UILoading = m_UIManager.m_UILoading;
                m_UILobby = m_UIManager.m_UILobby;
                m_UIChangePageAnimator = m_UILobby.m_PageControlAnimator;

                //參考場景中Model身上的Controller
                m_SceneManager.m_LobbySceneRoot = m_UILobby.m_LobbySceneRoot;
                m_LobbySceneRoot = m_SceneManager.m_LobbySceneRoot;
                m_SceneChangePageAnimator = m_LobbySceneRoot.m_ChangePageAnimator;

                // The community panel is initialised only when m_isLoadResource is set, which on
                // entry requires m_ChangeUI.
                m_UILobby.m_UICommunityPanel.InitialPanel();

                m_isLoadResource = false;
            }

            if (m_ChangeUI)
            {
                // ChangePhase is called before the loading screen fades out, and both happen only
                // when m_ChangeUI is set. Without it, the phase waits here.
                ChangePhase(PhaseList.Community);
                m_UIManager.m_UILoading.LoadingScreenFadeOut();
            }
        }
    }

    #endregion

    #region Community Phase (17)
    private void CommunityPhaseUpdate()
    {
        //第一次進來動畫
        if (IsFirstTime)
        {
            //切換UI轉場動畫
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("In_Friends");
            }

            //切換Scene轉場動畫
            if (m_ChangeScene)
            {
                // The scene animator gets the "In_Team" trigger while the UI animator gets
                // "In_Friends".
                m_SceneChangePageAnimator.SetTrigger("In_Team");
            }
        }
        CheckIsForcedToStartPage();
    }

    #endregion

    #region CommunityEnd Phase (18)
    /// <summary>
    /// On entry it plays the exit transitions and, with a scene change, starts LoadLobbyResource
    /// for m_NextPhase.
    /// </summary>
    private void CommunityEndPhaseUpdate()
    {
        //第一次進來播放動畫
        if (IsFirstTime)
        {
            //切換UI轉場動畫
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
            }

            //切換Scene轉場動畫
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("Out");
                StartCoroutine(LoadLobbyResource(m_NextPhase));
            }
        }
    }
    #endregion

    #region MailLoad Phase (23)
    /// <summary>
    /// Initialises the mail window on entry and switches to Mail in the same frame, with both
    /// change flags false.
    /// </summary>
    private void MailLoadPhaseUpdate()
    {
        //第一次進來初始化郵件視窗
        if (IsFirstTime)
        {
            m_UILobby.m_UIMailWindow.Initial();
        }

        ChangePhase(PhaseList.Mail, false, false);
    }
    #endregion

    #region Mail Phase (24)
    /// <summary>
    /// Shows the mail window once on entry, then runs the forced-return check every frame.
    /// </summary>
    private void MailPhaseUpdate()
    {
        //開啟郵件視窗
        if (IsFirstTime)
        {
            m_UILobby.m_UIMailWindow.ShowWindow();
        }
        CheckIsForcedToStartPage();
    }
    #endregion

    #region MailEnd Phase (25)
    /// <summary>
    /// Hides the mail window on entry and goes straight on to m_NextPhase in the same frame,
    /// without transition animations.
    /// </summary>
    private void MailEndPhaseUpdate()
    {
        //關閉郵件視窗
        if (IsFirstTime)
        {
            m_UILobby.m_UIMailWindow.HideWindow();
        }

        ChangePhase(m_NextPhase, false, false);
    }
    #endregion
}
