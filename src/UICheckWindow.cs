/*
 * Confirmation dialog. ShowCheckWindow removes old buttons and writes the message into either the
 * common or the important text. It then spawns one button of the chosen kind under
 * m_CheckButtonTransform, carrying the caller's callback, and animates the window in.
 * HideCheckWindow only animates it out. The spawned button runs the callback, not this window, so
 * closing the window after a confirm is up to that callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICheckWindow : MonoBehaviour{

    public enum CheckType
    {
        Purchase_Coin,
        Purchase_Diamond,
        Confirm
    }

    public Animator m_WindowAnimator;
    public Text m_CommonTextComponent;
    public Text m_ImportantTextComponent;
    public Transform m_CheckButtonTransform;
    public UICheckWindowButton m_CheckConfirmButtonPrefab;
    public UICheckWindowButton m_CheckCoinButtonPrefab;
    public UICheckWindowButton m_CheckDiamondButtonPrefab;

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the old buttons still sit beside the new
    /// one until then.
    /// </summary>
    void ReleaseCheckButton()
    {
        foreach(Transform _myChild in m_CheckButtonTransform)
        {
            Destroy(_myChild.gameObject);
        }
    }

    public void ShowCheckWindow(string _Msg, bool _IsImportant, string _ButtonMsg, CheckType _CheckType, UICheckWindowButton.ConfirmAction _ConfirmAction)
    {
        ReleaseCheckButton();

        // Only one of the two text objects is active at a time. The inactive one keeps whatever
        // text it had before.
        if (_IsImportant)
        {
            m_CommonTextComponent.gameObject.SetActive(false);
            m_ImportantTextComponent.gameObject.SetActive(true);
            m_ImportantTextComponent.text = _Msg;
        }else{
            m_CommonTextComponent.gameObject.SetActive(true);
            m_ImportantTextComponent.gameObject.SetActive(false);
            m_CommonTextComponent.text = _Msg;
        }

        UICheckWindowButton _MyButton; 
        switch (_CheckType)
        {
            case CheckType.Confirm:
                // The Confirm button keeps its prefab text. Only the two purchase buttons receive
                // _ButtonMsg.
                _MyButton = Instantiate(m_CheckConfirmButtonPrefab,new Vector3(0,0), Quaternion.identity) as UICheckWindowButton;
                // Scale and local position are reset after SetParent because parenting keeps the
                // world placement. Without the reset, the button would end up offset or scaled by
                // the canvas.
                _MyButton.transform.SetParent(m_CheckButtonTransform);
                _MyButton.transform.localScale = Vector3.one;
                _MyButton.transform.localPosition = Vector2.zero;
                _MyButton.myConfirmAction = _ConfirmAction;

                break;
            case CheckType.Purchase_Coin:
                _MyButton = Instantiate(m_CheckCoinButtonPrefab, new Vector3(0, 0), Quaternion.identity) as UICheckWindowButton;
                _MyButton.transform.SetParent(m_CheckButtonTransform);
                _MyButton.transform.localScale = Vector3.one;
                _MyButton.transform.localPosition = Vector2.zero;
                _MyButton.m_TextComponent.text = _ButtonMsg;
                _MyButton.myConfirmAction = _ConfirmAction;

                break;
            case CheckType.Purchase_Diamond:
                _MyButton = Instantiate(m_CheckDiamondButtonPrefab, new Vector3(0, 0), Quaternion.identity) as UICheckWindowButton;
                _MyButton.transform.SetParent(m_CheckButtonTransform);
                _MyButton.transform.localScale = Vector3.one;
                _MyButton.transform.localPosition = Vector2.zero;
                _MyButton.m_TextComponent.text = _ButtonMsg;
                _MyButton.myConfirmAction = _ConfirmAction;

                break;
        }

        m_WindowAnimator.SetTrigger("Page_In");

    }

    public void HideCheckWindow()
    {
        m_WindowAnimator.SetTrigger("Page_Out");
    }

}
