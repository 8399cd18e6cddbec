/*
 * Runs the lobby team-edit tutorial as a single coroutine on LobbyStage. It first picks a tutorial
 * monster whose bind hero ID is "Common" or matches the captain of one of the player's owned
 * teams. It then walks the player through switching teams, choosing a captain badge, swapping in
 * that monster and looking at items. Each step places the teach panel's cover and arrow over a
 * team-edit control and shows a KeyMan message. It then waits either for any mouse-button-down
 * (message steps) or for a press on the cover's own button (action steps), after which the
 * coroutine calls that control's team-edit panel method itself. Opened windows are awaited by
 * polling their animators, and Player.Instance.m_TutorialGachaCharacter is both read and rewritten
 * here before every later step uses it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Packet;


public partial class LobbyStage : MonoBehaviour
{
    #region TEACH
    /// <summary>
    /// Each yield hands control back to Unity for a frame or a timed wait, so the tutorial spans
    /// many frames and reads UI state that other code may change between them. The coroutine ends
    /// either at the early exit when no monster qualifies or after the final message is dismissed.
    /// </summary>
    private IEnumerator TeamEditTutorial_2()
    {
        CheckTeachObject();

        // The cover starts at the world origin and the transparent cover is turned on so that taps
        // on the lobby are blocked until the tutorial reaches its first step; it is switched off
        // again at the very end, or at the early exit when no monster fits.
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = Vector3.zero;
        m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(true);

        // Polls once per frame until the loading screen reports its fade-out done, so the first
        // tutorial step is not shown underneath the loading screen.
        while (!m_UILoading.IsLoadingScreenFadeOutComplete())
        {
            yield return null;
        }

        // A stored tutorial monster is discarded when its code is below 200000 or has no character
        // parameters. For example, a stored 150000 becomes 0 here, which sends control to the pet
        // search below.
        if (Player.Instance.m_TutorialGachaCharacter < 200000 ||
            DataCenter.Instance.GetCharacterParam(Player.Instance.m_TutorialGachaCharacter) == null)
        {
            Player.Instance.m_TutorialGachaCharacter = 0;
        }


        if (Player.Instance.m_TutorialGachaCharacter != 0)
        {
            // The flag starts false, so a code that passes the range check but fails the
            // owned-team check is still cleared to 0.
            bool isBindHero = false;

            if (DataCenter.Instance.GetCharacterParam(Player.Instance.m_TutorialGachaCharacter) != null)
            {
                string _BindID = DataCenter.Instance.GetCharacterParam(Player.Instance.m_TutorialGachaCharacter).m_BindHeroID;

                // Keeps the code only if its bind hero ID is "Common" or equals the string ID of
                // the captain of at least one owned team. With an empty m_OwnedTeam list the loop
                // never runs, so the code is reset.
                for (int i = 0; i < m_Player.m_LocalData.m_OwnedTeam.Count; i++)
                {
                    //공통
                    if (_BindID == "Common" || _BindID == IDConverter.GetStringID(m_Player.m_LocalData.m_OwnedTeam[i].captain))
                    {
                        isBindHero = true;
                        break;
                    }
                }
            }
            
            if (!isBindHero)
            {
                Player.Instance.m_TutorialGachaCharacter = 0;
            }
        }

        if (Player.Instance.m_TutorialGachaCharacter == 0)
        {
            // With no valid code left, the remote pets are scanned for codes that leave a
            // remainder of 3 when divided by 10 and whose bind hero fits an owned team in the same
            // way. The break only leaves the inner loop, so the scan continues and the last
            // qualifying pet in user_pet order is the one kept.
            for (int i = 0; i < m_Player.m_RemoteData.user_pet.Count; ++i)
            {
                if (m_Player.m_RemoteData.user_pet[i].pet_code%10 == 3)
                {
                    if(DataCenter.Instance.GetCharacterParam(m_Player.m_RemoteData.user_pet[i].pet_code) != null)
                    {
                        string _BindID = DataCenter.Instance.GetCharacterParam(m_Player.m_RemoteData.user_pet[i].pet_code).m_BindHeroID;

                        for (int j = 0; j < m_Player.m_LocalData.m_OwnedTeam.Count; j++)
                        {
                            //공통
                            if (_BindID == "Common" || _BindID == IDConverter.GetStringID(m_Player.m_LocalData.m_OwnedTeam[j].captain))
                            {
                                Player.Instance.m_TutorialGachaCharacter = m_Player.m_RemoteData.user_pet[i].pet_code;
                                break;
                            }
                        }
                    }
                }
            }
        }

        // If no monster fits, m_TutorialGachaCharacter stays 0 and the tutorial cannot run, so the
        // transparent cover is turned off and the coroutine ends here.
        if (Player.Instance.m_TutorialGachaCharacter == 0)
        {
            m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(false);
            yield break;
        }
        // A one-second pause before the first message appears; WaitForSeconds counts scaled game
        // time.
        yield return new WaitForSeconds(1f);

        // First message step: the cover sits at a fixed anchored offset, stretched to 2.2 by 3 of
        // its normal size with CoverSide on, while message LobbyTeachMessage05 slides in.
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-400f, 65f);
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = new Vector3(2.2f, 3f, 1f);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);

        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage05");
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);

        // WaitShowKeyManAction is started as its own coroutine and not yielded on, so the KeyMan
        // action runs alongside the steps below, with 0.1 seconds passed as its argument.
        StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));
        m_AudioManager.PlayFlowSE(FlowSEList.SE_F_046);

        yield return new WaitForSeconds(1.0f);

        // The skip indicator appears only after a second. The loop below ends on the first frame
        // Input.GetMouseButtonDown(0) is true, and the extra yield after setting the flag lets
        // that click's frame finish before the next step runs. Every message step repeats this
        // pattern.
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);

        bool _IsSkip = false;

        while (_IsSkip == false)
        {
            if (Input.GetMouseButtonDown(0))
            {
                _IsSkip = true;
            }
            yield return null;
        }

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);

        // Message 06 points at the two team arrows in turn: the cover sits on the left arrow with
        // Instruct, then after a second moves to the right arrow as the action switches to
        // Instruct2.
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UITeamEditPanel.m_LeftArrowObject.transform.position;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);

        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage06");

        StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));

        yield return new WaitForSeconds(1.0f);

        StartCoroutine(WaitShowKeyManAction("Instruct2", 0.1f));

        m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UITeamEditPanel.m_RightArrowObject.transform.position;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;

        yield return new WaitForSeconds(1.0f);

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);

        _IsSkip = false;

        while (_IsSkip == false)
        {
            if (Input.GetMouseButtonDown(0))
            {
                _IsSkip = true;
            }
            yield return null;
        }

        // The KeyMan panel, skip indicator and cover are all put away before the first action
        // step, so the cover's CoverSide can be switched on afresh below.
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);

        // Images under the finger object's first child stop being UI raycast targets, so they no
        // longer catch taps meant for the cover's button.
        foreach (Transform _Child in m_UILobby.m_UITeachPanel.m_FingerObject.transform.GetChild(0).transform)
        {
            _Child.GetComponent<Image>().raycastTarget = false;
        }

        // CoverSide was just turned off, so the cover is put back on the right arrow at normal
        // scale and switched on for the action step.
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UITeamEditPanel.m_RightArrowObject.transform.position;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);

        // The arrow starts on the right arrow button, then is shifted by (-60, 60) in anchored
        // units and turned 50 degrees, so it sits off to one side pointing at the control rather
        // than on top of it.
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().position = m_UILobby.m_UITeamEditPanel.m_RightArrowObject.transform.position;
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(-60f, 60f);
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 50f);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", true);

        // Every action step fetches the cover's press button by the same path: the first child of
        // the first child. RemoveAllListeners clears listeners added at runtime by earlier steps,
        // so only this step's lambda sets the captured _IsPress flag.
        Button _Btn = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Button>();
        _Btn.onClick.RemoveAllListeners();
        bool _IsPress = false;
        _Btn.onClick.AddListener(() =>
        {
            _IsPress = true;
        });

        // Waits for a press on the cover's button, not on the right arrow itself. After the cover
        // and arrow animations are turned off, the coroutine calls GoToNextTeam on its own; every
        // later action step follows this pattern.
        while (_IsPress == false)
        {
            yield return null;
        }

        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", false);

        // A 0.3-second pause after the cover and arrow are turned off, before the team page is
        // changed.
        yield return new WaitForSeconds(0.3f);

        m_UILobby.m_UITeamEditPanel.GoToNextTeam();

        yield return new WaitForSeconds(1.0f);

        // The character looked up here has parameters, because both ways of setting
        // m_TutorialGachaCharacter above checked GetCharacterParam against null.
        string _BindHeroID = DataCenter.Instance.GetCharacterParam(Player.Instance.m_TutorialGachaCharacter).m_BindHeroID;

        // After moving to the next team, a second action step runs if the bind hero ID is "Common"
        // or equals the new current team's captain. That step points at the left arrow and calls
        // GoToPreviousTeam; otherwise the tutorial goes straight to the badge step. The arrow is
        // mirrored from the right-arrow step, with offset (60, 60) and rotation -50 degrees.
        if (_BindHeroID == "Common" || _BindHeroID == IDConverter.GetStringID(Player.Instance.m_LocalData.m_CurrentTeam.captain))
        {
            m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UITeamEditPanel.m_LeftArrowObject.transform.position;
            m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;
            m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);

            m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().position = m_UILobby.m_UITeamEditPanel.m_LeftArrowObject.transform.position;
            m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(60f, 60f);
            m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, -50f);
            m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", true);

            _Btn = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Button>();
            _Btn.onClick.RemoveAllListeners();
            _IsPress = false;
            _Btn.onClick.AddListener(() =>
            {
                _IsPress = true;
            });

            while (_IsPress == false)
            {
                yield return null;
            }

            m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);
            m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", false);

            yield return new WaitForSeconds(0.3f);

            m_UILobby.m_UITeamEditPanel.GoToPreviousTeam();

            yield return new WaitForSeconds(1.0f);
        }

        // Badge button step: the cover is placed on the badge button image and lowered 17 anchored
        // units for message 26, which is dismissed with a click. The same spot is then covered
        // again for the action step, with the arrow offset (70, -70) and the Up animation instead
        // of Down.
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UITeamEditPanel.m_BadgeButtonImage.transform.position;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(0f, -17f);
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);

        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage26");
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);

        StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));

        yield return new WaitForSeconds(1.0f);

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);

        _IsSkip = false;

        while (_IsSkip == false)
        {
            if (Input.GetMouseButtonDown(0))
            {
                _IsSkip = true;
            }
            yield return null;
        }

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);

        m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UITeamEditPanel.m_BadgeButtonImage.transform.position;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(0f, -17f);
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);

        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().position = m_UILobby.m_UITeamEditPanel.m_BadgeButtonImage.transform.position;
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(70f, -70f);
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 50f);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Up", true);

        _Btn = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Button>();
        _Btn.onClick.RemoveAllListeners();
        _IsPress = false;
        _Btn.onClick.AddListener(() =>
        {
            _IsPress = true;
        });

        while (_IsPress == false)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Up", false);

        // The coroutine calls OpenCaptainWindow after the press. The half-second pause lets the
        // badge window's animator enter its opening state before the loop polls it.
        m_UILobby.m_UITeamEditPanel.OpenCaptainWindow();

        yield return new WaitForSeconds(0.5f);

        // Waits until layer 0's current state has run past one full normalized cycle and no
        // transition is active, so the badge grid has reached its final positions before their
        // world positions are copied.
        while(m_UILobby.m_UITeamEditPanel.m_UISelectBadgeWindow.m_WindowAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1f ||
            m_UILobby.m_UITeamEditPanel.m_UISelectBadgeWindow.m_WindowAnimator.IsInTransition(0))
        {
            yield return null;
        }

        UITeamEditBadgeButton _BadgeButton;
        Packet.team _TeamData;

        // Searches the badge grid for the first button whose team captain string ID equals the
        // bind hero ID. Only that badge gets an action step, which calls SetCurrentTeam with its
        // team and sets m_isGoing before leaving the loop.
        foreach (Transform _Child in m_UILobby.m_UITeamEditPanel.m_UISelectBadgeWindow.m_BadgeGridTransform)
        {
            _BadgeButton = _Child.GetComponent<UITeamEditBadgeButton>();

            _TeamData = _BadgeButton.m_TeamData;

            if(_BindHeroID == IDConverter.GetStringID(_TeamData.captain))
            {
                m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = _Child.transform.position;
                m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector3.one;
                m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);

                m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = _Child.transform.position;
                m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(0f, 70f);
                m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 0f);
                m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", true);

                _Btn = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Button>();
                _Btn.onClick.RemoveAllListeners();
                _IsPress = false;
                _Btn.onClick.AddListener(() =>
                {
                    _IsPress = true;
                });

                while (_IsPress == false)
                {
                    yield return null;
                }

                // A 0.1-second pause after each press before the cover and arrow are turned off
                // and the panel method is called.
                yield return new WaitForSeconds(0.1f);

                m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);
                m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", false);

                m_UILobby.m_UITeamEditPanel.SetCurrentTeam(_TeamData);
                m_UILobby.m_UITeamEditPanel.m_isGoing = true;

                break;
            }
        }

        // The badge window is closed after the search, whether or not a matching badge was found.
        m_UILobby.m_UITeamEditPanel.m_UISelectBadgeWindow.CloseWindow();

        yield return new WaitForSeconds(0.5f);

        // Waits with no time limit until the team edit panel sets m_isOpenCurrentTeamButton, then
        // waits another 0.7 seconds.
        while (m_UILobby.m_UITeamEditPanel.m_isOpenCurrentTeamButton == false)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.7f);

        // The cover is reset to its parent's origin at normal scale and CoverAll is used for
        // full-screen message steps; the same setup frames messages 07, 08, 09 and 11.
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = Vector3.zero;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;
        
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", true);

        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage07");
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);

        StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));
        m_AudioManager.PlayFlowSE(FlowSEList.SE_F_043);

        yield return new WaitForSeconds(1.0f);

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);

        _IsSkip = false;

        while (_IsSkip == false)
        {
            if (Input.GetMouseButtonDown(0))
            {
                _IsSkip = true;
            }
            yield return null;
        }

        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", false);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);

        yield return new WaitForSeconds(0.2f);

        UITeamEditInfoPanelList _InfoPanelList;

        // Looks for the info panel list whose m_PresentTeam equals the panel's m_CurrentEditTeam
        // and covers its first info panel, scaled to 1.76 by 2.66, with the arrow 160 units above.
        // A press makes the coroutine call OpenCharacterBook on that same first panel.
        foreach (Transform _Child in m_UILobby.m_UITeamEditPanel.m_InfoPanelGridTransform)
        {
            _InfoPanelList = _Child.GetComponent<UITeamEditInfoPanelList>();

            if(_InfoPanelList.m_PresentTeam == m_UILobby.m_UITeamEditPanel.m_CurrentEditTeam)
            {
                m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = _InfoPanelList.m_UITeamEditInfoPanelAry[0].transform.position;
                m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = new Vector3(1.76f, 2.66f, 1f);
                m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);

                m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = _InfoPanelList.m_UITeamEditInfoPanelAry[0].transform.position;
                m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(0f, 160f);
                m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 0f);
                m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", true);

                _Btn = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Button>();
                _Btn.onClick.RemoveAllListeners();
                _IsPress = false;
                _Btn.onClick.AddListener(() =>
                {
                    _IsPress = true;
                });

                while (_IsPress == false)
                {
                    yield return null;
                }

                yield return new WaitForSeconds(0.1f);

                m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);
                m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", false);

                _InfoPanelList.m_UITeamEditInfoPanelAry[0].OpenCharacterBook();

                break;
            }
        }

        // One second after the book opens, the select monster window's animator is polled the same
        // way as the badge window's before its icons are used.
        yield return new WaitForSeconds(1f);

        while(m_UILobby.m_UITeamEditPanel.m_UISelectMonsterWindow.m_WindowAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1f ||
            m_UILobby.m_UITeamEditPanel.m_UISelectMonsterWindow.m_WindowAnimator.IsInTransition(0))
        {
            yield return null;
        }

        // The icon list is copied into a new List so Find runs on a snapshot. Find picks the first
        // icon whose pet_code equals m_TutorialGachaCharacter, the monster chosen at the start.
        List<UIMonsterEditButton>_MonsterBtnList = new List<UIMonsterEditButton>(m_UILobby.m_UITeamEditPanel.m_UISelectMonsterWindow.m_MonsterIconList);

        UIMonsterEditButton _MonsterBtn = _MonsterBtnList.Find(x => x.m_CharacterData.pet_code == Player.Instance.m_TutorialGachaCharacter);

        // The chosen icon is covered at 1.2 times scale with the arrow 80 units above. After the
        // press, the coroutine calls RefreshChangeMonster on that icon, and half a second later
        // moves the cover to the window's OK button.
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = _MonsterBtn.transform.position;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector3.one * 1.2f;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);

        m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = _MonsterBtn.transform.position;
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(0f, 80f);
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 0f);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", true);

        _Btn = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Button>();
        _Btn.onClick.RemoveAllListeners();
        _IsPress = false;
        _Btn.onClick.AddListener(() =>
        {
            _IsPress = true;
        });

        while (_IsPress == false)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        _MonsterBtn.RefreshChangeMonster();

        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", false);

        yield return new WaitForSeconds(0.5f);

        // The OK button cover is lowered 10 units and widened to 1.7 times horizontally, with the
        // arrow 45 units above. Its press leads to ChangeMonsterOK, which the coroutine calls
        // itself.
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UITeamEditPanel.m_UISelectMonsterWindow.m_OKButtonObject.transform.position;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(0f, -10f);
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = new Vector3(1.7f, 1f, 1f);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);

        m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = m_UILobby.m_UITeamEditPanel.m_UISelectMonsterWindow.m_OKButtonObject.transform.position;
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, 45f);
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 0f);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", true);

        _Btn = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Button>();
        _Btn.onClick.RemoveAllListeners();
        _IsPress = false;
        _Btn.onClick.AddListener(() =>
        {
            _IsPress = true;
        });

        while (_IsPress == false)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", false);

        m_UILobby.m_UITeamEditPanel.m_UISelectMonsterWindow.ChangeMonsterOK();

        yield return new WaitForSeconds(0.5f);


        // Tutorial_013 is sent through the game flow event sender half a second after the monster
        // change has been confirmed.
        PartyTrackController.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.Tutorial_013);

        m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = Vector3.zero;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;

        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", true);

        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage08");
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
        m_AudioManager.PlayFlowSE(FlowSEList.SE_F_045);
        StartCoroutine(WaitShowKeyManAction("Happy", 0.1f));

        yield return new WaitForSeconds(1.0f);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);


        _IsSkip = false;

        while (_IsSkip == false)
        {
            if (Input.GetMouseButtonDown(0))
            {
                _IsSkip = true;
            }
            yield return null;
        }

        // Between messages 08 and 09 only the skip indicator is hidden. The KeyMan panel and the
        // full cover stay up, and only the text and action change.
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);

        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage09");
        StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));

        yield return new WaitForSeconds(1.0f);

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);

        _IsSkip = false;

        while (_IsSkip == false)
        {
            if (Input.GetMouseButtonDown(0))
            {
                _IsSkip = true;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", false);

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);

        yield return new WaitForSeconds(0.2f);

        // Item icon step: the cover sits on the team edit panel's item icon with the arrow 70
        // units above. The arrow's rotation is not set here, so it keeps 0 degrees from the OK
        // button step.
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UITeamEditPanel.m_ItemIconImage.transform.position;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);

        m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = m_UILobby.m_UITeamEditPanel.m_ItemIconImage.transform.position;
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(0f, 70f);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", true);

        _Btn = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Button>();
        _Btn.onClick.RemoveAllListeners();
        _IsPress = false;
        _Btn.onClick.AddListener(() =>
        {
            _IsPress = true;
        });

        while (_IsPress == false)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        // After the press, the coroutine opens the item window and hides its close button object,
        // so the window cannot be shut from that button during the item steps that follow.
        m_UILobby.m_UITeamEditPanel.OpenChangeItemWindow();
        m_UILobby.m_UITeamEditPanel.m_UISelectItemWindow.m_CloseButtonComponent.gameObject.SetActive(false);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", false);

        yield return new WaitForSeconds(0.5f);

        // Waits for the item window's animator in the same way as the other windows before reading
        // grid positions.
        while(m_UILobby.m_UITeamEditPanel.m_UISelectItemWindow.m_WindowAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1f ||
            m_UILobby.m_UITeamEditPanel.m_UISelectItemWindow.m_WindowAnimator.IsInTransition(0))
        {
            yield return null;
        }

        // Four item steps follow, for codes 402001, 404001, 405001 and 409001 in that order. Each
        // searches the grid for the first item with that code, moves the cover onto it at 1.2
        // times scale and shows a message. Any click advances each of these steps, and CoverSide
        // stays on throughout while only the cover's position changes.
        foreach(Transform _Child in m_UILobby.m_UITeamEditPanel.m_UISelectItemWindow.m_ItemGridTransform)
        {
            UISelectItemWindowItem _Item = _Child.GetComponent<UISelectItemWindowItem>();

            if (_Item.m_UserItemData.item_code == 402001)
            {
                m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = _Child.transform.position;
                break;
            }
        }
        
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector3.one * 1.2f;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);

        // The KeyMan panel is moved to anchored (300, -140) before message 19; the rest of this
        // coroutine does not move it again.
        m_UILobby.m_UITeachPanel.m_KeyManInOutObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(300f, -140f);
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage19");
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
        StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));

        yield return new WaitForSeconds(1.0f);

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);

        _IsSkip = false;

        while (_IsSkip == false)
        {
            if (Input.GetMouseButtonDown(0))
            {
                _IsSkip = true;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);

        foreach (Transform _Child in m_UILobby.m_UITeamEditPanel.m_UISelectItemWindow.m_ItemGridTransform)
        {
            UISelectItemWindowItem _Item = _Child.GetComponent<UISelectItemWindowItem>();

            if (_Item.m_UserItemData.item_code == 404001)
            {
                m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = _Child.transform.position;
                break;
            }
        }

        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector3.one * 1.2f;

        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage20");
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
        // The KeyMan action alternates across the four item steps: messages 19 and 21 use
        // Instruct, and 20 and 22 use Instruct2.
        StartCoroutine(WaitShowKeyManAction("Instruct2", 0.1f));

        yield return new WaitForSeconds(1.0f);

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);

        _IsSkip = false;

        while (_IsSkip == false)
        {
            if (Input.GetMouseButtonDown(0))
            {
                _IsSkip = true;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);

        foreach (Transform _Child in m_UILobby.m_UITeamEditPanel.m_UISelectItemWindow.m_ItemGridTransform)
        {
            UISelectItemWindowItem _Item = _Child.GetComponent<UISelectItemWindowItem>();

            if (_Item.m_UserItemData.item_code == 405001)
            {
                m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = _Child.transform.position;
                break;
            }
        }

        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector3.one * 1.2f;

        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage21");
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
        StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));

        yield return new WaitForSeconds(1.0f);

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);

        _IsSkip = false;

        while (_IsSkip == false)
        {
            if (Input.GetMouseButtonDown(0))
            {
                _IsSkip = true;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);

        foreach (Transform _Child in m_UILobby.m_UITeamEditPanel.m_UISelectItemWindow.m_ItemGridTransform)
        {
            UISelectItemWindowItem _Item = _Child.GetComponent<UISelectItemWindowItem>();

            if (_Item.m_UserItemData.item_code == 409001)
            {
                m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = _Child.transform.position;
                break;
            }
        }

        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector3.one * 1.2f;
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage22");
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
        StartCoroutine(WaitShowKeyManAction("Instruct2", 0.1f));

        yield return new WaitForSeconds(1.0f);

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);

        _IsSkip = false;

        while (_IsSkip == false)
        {
            if (Input.GetMouseButtonDown(0))
            {
                _IsSkip = true;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);

        // The side cover is turned off and, 0.2 seconds later, replaced by the full cover for
        // message 11. KeyManInOutAnimator's InOut is not set again there because it is still on
        // from the item steps.
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);

        yield return new WaitForSeconds(0.2f);

        m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = Vector3.zero;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", true);

        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage11");
        StartCoroutine(WaitShowKeyManAction("Instruct2", 0.1f));
        m_AudioManager.PlayFlowSE(FlowSEList.SE_F_046);

        yield return new WaitForSeconds(1.0f);

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);

        _IsSkip = false;

        while (_IsSkip == false)
        {
            if (Input.GetMouseButtonDown(0))
            {
                _IsSkip = true;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", false);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);
        // Turning off the transparent cover gives lobby input back to the player; only the early
        // exit taken when no monster fits also turns it off.
        m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(false);
    }
    #endregion TEACH
}
