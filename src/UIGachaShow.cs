/*
 * Drives the slide-to-open step of the gacha result show. The slider drags the banana model along
 * x, and reaching the slider's end fires the panel's Banana trigger once. Escape, or
 * GoToGachashowEndA, also fires the trigger if needed and moves the lobby stage to the end phase.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGachaShow : MonoBehaviour
{
    [Header("Runtime Ref.")]
    public LobbySceneRoot m_LobbySceneRoot = null;
    [Header("Runtime Param.")]
    public bool m_IsTriggered = false;
    [Header("Editor Ref.")]
    public Animator SlideScreenAnimator = null;
    public Scrollbar m_BananaScrollBar;

    /// <summary>
    /// Reset in OnEnable and set when the phase change starts, so escape acts once per showing.
    /// </summary>
    private bool m_isSkipPhase = true;

    private void Awake()
    {
        m_LobbySceneRoot = MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot;
    }

    private void OnEnable()
    {
        m_isSkipPhase = false;
    }

    private void Update()
    {
        if (MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete() == true &&
            m_isSkipPhase == false &&
            MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape() == true)
        {
            GoToGachashowEndA();
        }
    }

    public void OnBananaSlide(float _Value)
    {
        if (_Value >= 1f && m_IsTriggered == false)
        {
            m_LobbySceneRoot.m_GachaShowPanel.m_PanelAnimator.SetTrigger("Banana");
            SlideScreenAnimator.SetBool("Msg", false);
            m_IsTriggered = true;
        }

        if (m_IsTriggered == false)
        {
            // A slider value of 0 puts the banana at x -5 and 1 puts it at x -3; the banana stops
            // following once triggered.
            m_LobbySceneRoot.m_GachaShowPanel.m_Banana.transform.position = new Vector3(_Value * 2f - 5f, -2.5f, -1f);
        }
    }

    public void GoToGachashowEndA()
    {
        if (m_IsTriggered == false)
        {
            m_LobbySceneRoot.m_GachaShowPanel.m_PanelAnimator.SetTrigger("Banana");
            SlideScreenAnimator.SetBool("Msg", false);
            m_IsTriggered = true;
        }

        m_isSkipPhase = true;
        MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToGachaShowEndAFromGachaShowB();
    }
}
