/*
 * A popup that plays an in animation on start, closes on escape once its animation has settled,
 * and on OK or close plays its out animation, then destroys itself, running the confirm action
 * only for OK. Initial should run before Start to set the text, the font and the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class UIRcvEmeraldInfo : MonoBehaviour
{
    [Header("Runtime Ref.")]
    public Action userConfirmAction;
    [Header("Editor Ref.")]
    public RectTransform rectTransform;
    public Animator infoAnimator;
    public Text infoTextComponent;
    public Button infoOKButtonComponent;
    public Button infoCloseButtonComponent;

    public void Initial(string _text, Action _userConfirmAction)
    {
        userConfirmAction = _userConfirmAction;
        LanguageParser.GetCurrentFont(infoTextComponent);
        infoTextComponent.text = _text;
    }

    void Start()
    {
        infoAnimator.SetTrigger("Page_In");
    }

    void Update()
    {
        if (IsAnimatorStateReady())
        {
            // Escape is ignored until IsAnimatorStateReady, so it cannot cut into the Page_In
            // animation.
            if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
            {
                CloseInfo();
            }
        }
    }

    void ShowInfo()
    {

    }

    public void Confirm()
    {
        infoAnimator.SetTrigger("Page_Out");
        StartCoroutine(DestroyWindow(true));
    }

    public void CloseInfo()
    {
        infoAnimator.SetTrigger("Page_Out");
        StartCoroutine(DestroyWindow(false));
    }

    IEnumerator DestroyWindow(bool _confirm)
    {
        // Polls once per frame until layer 0 is back in its Idle state after Page_Out.
        while (!infoAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
        {
            yield return null;
        }

        // Turns off the loading layer's raycaster, which the opener enabled.
        MonoSingleton<UIManager>.Instance.m_UILoading.m_GraphicRaycaster.enabled = false;

        if (userConfirmAction != null)
        {
            //確認
            if (_confirm)
            {
                userConfirmAction();
            }
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Ready once the current state has played through at least once (normalizedTime above 1) and
    /// no transition is running.
    /// </summary>
    public bool IsAnimatorStateReady() // 防止Animator 觸發中的瞬間完成.
    {
        if (infoAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f && !infoAnimator.IsInTransition(0))
        {
            return true;
        }
        return false;
    }
}
