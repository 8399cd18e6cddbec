/*
 * Drives a shared overlay layer of popups and loaders: a black fade screen, a full loading screen
 * with a random tip, a small blocking loader, a message bubble, a yes/no check bubble, purchase
 * bubbles, a cover mask, a touch effect and on-demand tutorial objects. Each Show method fills
 * texts and fonts, attaches caller callbacks to buttons, triggers an animator and records itself
 * in a bit mask of open UI, and the matching Hide method clears listeners and the bit. The
 * GraphicRaycaster mostly follows that mask, so input reaches this layer while something is open.
 * Fades run as coroutines that all go through StopAllCoroutines, so starting one cancels any
 * other, and callers poll the Is...Complete methods to wait for them. IsClickEscape lets Escape
 * close an open popup, in a fixed order, before it reports a back request.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class UILoading : MonoBehaviour
{
    /// <summary>
    /// Bit flags, one per overlay that blocks input; several can be open at once, so _openingUI
    /// holds their OR, e.g. Msg|CheckMsg is 0x4|0x8 = 0xC.
    /// </summary>
    [Flags]
    private enum UIMask
    {
        None = 0x0,
        SmallLoading = 0x1,
        NormalLoading = 0x2,
        Msg = 0x4,
        CheckMsg = 0x8,
        PurchaseMsg = 0x10
    }

    /// <summary>
    /// [UI]Black 畫面用
    /// </summary>
    [Header("Editor Ref")]
    public Image BlackScreen;
    /// <summary>
    /// Full-screen Image turned on by ShowSmallLoading and ShowCoverMask and turned off by
    /// HideSmallLoading and CloseCoverMask.
    /// </summary>
    public Image blockScreen;
    /// <summary>
    /// Enabled by OpenUI and CloseUI whenever any UIMask bit is set, and also forced on by
    /// ShowSmallLoading and ShowCoverMask; while it is disabled, clicks on this canvas are not
    /// raycast.
    /// </summary>
    public GraphicRaycaster m_GraphicRaycaster;
    #region Loading
    /// <summary>
    /// [UI]Loading之讀取畫面
    /// </summary>
    [Space(10)]
    public GameObject m_LoadingScreenObject;
    /// <summary>
    /// [UI]Loading之讀取畫面文字物件
    /// </summary>
    public Text m_LoadingScreenTipTextComponent;
    #endregion
    #region Message訊息泡泡
    /// <summary>
    /// [Animator]Loading之訊息泡泡的Animator
    /// </summary>
    [Space(10)]
    public Animator m_MsgAnimatorComponent;
    /// <summary>
    /// [UI]Loading之訊息泡泡裡的訊息文字物件
    /// </summary>
    public Text m_MsgTextComponent;
    /// <summary>
    /// [UI]Loading之訊息泡泡裡的重要訊息文字物件
    /// </summary>
    public Text m_ImportantMsgTextComponent;
    /// <summary>
    /// [UI]Loading之訊息泡泡立即彈出事件
    /// </summary>
    public Action m_MsgCheckedAction;
    #endregion
    #region CheckMessage檢查泡泡
    /// <summary>
    /// [Animator]Loading之檢查泡泡的Animator
    /// </summary>
    [Space(10)]
    public Animator m_CheckMsgAnimatorComponent;
    /// <summary>
    /// [UI]Loading之檢查泡泡裡的訊息文字物件
    /// </summary>
    public Text m_CheckMsgTextComponent;
    /// <summary>
    /// [UI]Loading之檢查泡泡裡的重要訊息文字物件
    /// </summary>
    public Text m_CheckMsgImportantTextComponent;
    /// <summary>
    /// [UI]Loading之檢查泡泡裡的確認按鈕
    /// </summary>
    public Button m_CheckOKButtonComponent;
    /// <summary>
    /// [UI]Loading之檢查泡泡裡的是按鈕
    /// </summary>
    public Button m_CheckYesButtonComponent;
    /// <summary>
    /// [UI]Loading之檢查泡泡裡的是按鈕文字物件
    /// </summary>
    public Text m_CheckYesButtonTextComponent;
    /// <summary>
    /// [UI]Loading之檢查泡泡裡的否按鈕
    /// </summary>
    public Button m_CheckNoButtonComponent;
    /// <summary>
    /// [UI]Loading之檢查泡泡裡的否按鈕文字物件
    /// </summary>
    public Text m_CheckNoButtonTextComponent;
    /// <summary>
    /// [UI]Loading之檢查泡泡裡的關閉按鈕
    /// </summary>
    public Button m_CheckCloseButtonComponent;
    #endregion
    #region Purchase 點數購買泡泡
    /// <summary>
    /// [Animator]Loading之[寶石][鑽石]點數購買泡泡的Animator
    /// </summary>
    [Space(10)]
    public Animator m_PurchaseMsgAnimatorComponent;
    /// <summary>
    /// [UI]Loading之[寶石][鑽石]點數購買泡泡裡的訊息文字物件
    /// </summary>
    public Text m_PurchaseMsgTextComponent;
    /// <summary>
    /// [UI]Loading之[寶石][鑽石]點數購買泡泡裡的重要訊息文字物件
    /// </summary>
    public Text m_PurchaseMsgImportantTextComponent;
    /// <summary>
    /// [UI]Loading之[寶石][鑽石]點數購買泡泡裡的商品名稱文字物件
    /// </summary>
    public Text m_ProductNameTextComponent;
    /// <summary>
    /// [UI]Loading之[寶石][鑽石]點數購買泡泡裡的黃金購買按鈕
    /// </summary>
    public Button m_PurchaseMsgGoldButtonComponent;
    /// <summary>
    /// [UI]Loading之[寶石][鑽石]點數購買泡泡裡的黃金購買按鈕文字物件
    /// </summary>
    public Text m_PurchaseMsgGoldButtonTextComponent;
    /// <summary>
    /// [UI]Loading之[寶石][鑽石]點數購買泡泡裡的寶石購買按鈕
    /// </summary>
    public Button m_PurchaseMsgEmeraldButtonComponent;
    /// <summary>
    /// [UI]Loading之[寶石][鑽石]點數購買泡泡裡的寶石購買按鈕文字物件
    /// </summary>
    public Text m_PurchaseMsgEmeraldButtonTextComponent;
    /// <summary>
    /// [UI]Loading之[寶石][鑽石]點數購買泡泡裡的現金購買按鈕
    /// </summary>
    public Button m_PurchaseCashButtonComponent;
    /// <summary>
    /// [UI]Loading之[寶石][鑽石]點數購買泡泡裡的黃金或寶石顯示文字
    /// </summary>
    public Text m_PurchaseCurrencyButtonTextComponent;
    /// <summary>
    /// [UI]Loading之[寶石][鑽石]點數購買泡泡裡的現金購買按鈕文字物件
    /// </summary>
    public Text m_PurchaseCashButtonTextComponent;
    /// <summary>
    /// [UI]Loading之[寶石][鑽石]點數購買泡泡裡的關閉按鈕
    /// </summary>
    public Button m_PurchaseMsgCloseButtonComponent;
    #endregion

    #region TextInput測試
    [Space(10)]
    /// <summary>
    /// [UI]Loading輸入文字顯示文字
    /// </summary>
    public Text m_TextInputMsgText;
    /// <summary>
    /// [UI]Loading輸入文字測試按鈕
    /// </summary>
    public Button m_TextInputCheckBtn;
    #endregion
    #region SmallLoading
    /// <summary>
    /// [Animator]Loading之小型Loding的Animator
    /// </summary>
    public Animator m_SmallLoadingAnimator;
    /// <summary>
    /// [UI]Loading之小型Loding裡的訊息文字物件
    /// </summary>
    public Text m_SmallLoadingTextComponent;
    /// <summary>
    /// [UI]Loading之小型Loding裡的補償按鈕
    /// </summary>
    public Button m_SmallLoadingButtonComponent;
    /// <summary>
    /// [UI]Loading之小型Loding裡的補償按鈕文字物件
    /// </summary>
    public Text m_SmallLoadingButtonTextComponent;
    #endregion
    #region Cover
    /// <summary>
    /// [Animator]Cover的Animator
    /// </summary>
    [Space(10)]
    public Animator m_CoverAnimator;
    #endregion
    /// <summary>
    /// [參數]黑畫面的淡入時間
    /// </summary>
    [Header("Editor Param")]
    [Range(0.1f, 3.0f)]
    public float FadeSpeed;
    /// <summary>
    /// LoadingScreenFadeIn picks one key from LoadingTips001 up to this count written with three
    /// digits, e.g. 12 gives LoadingTips001 to LoadingTips012.
    /// </summary>
    public int m_LoadingTipsCount;

    [SerializeField]
    private GameObject m_CheckMoneyUI;
    #region effect
    [Space(10)]
    /// <summary>
    /// [GameObject]TouchEffect物件
    /// </summary>
    public ParticleSystem m_TouchEffectObj;
    #endregion effect

    #region Currear 
    public Camera m_UICamera;
    #endregion
    #region Teach
    [Space(10)]
    /// <summary>
    /// [UI]Teach物件
    /// </summary>
    public UITeach m_TeachObj;
    /// <summary>
    /// [UI]Teach箭頭動畫物件
    /// </summary>
    public Animator m_TeachArrowAnimator;
    /// <summary>
    /// Parent under which LoadTeachResource places the instantiated Teach and arrow prefabs.
    /// </summary>
    public GameObject m_TeachDummy;

    #endregion
    #region 讀取文件
    /// <summary>
    /// Key-to-text table for tutorial strings, filled from /Teach/Teach.xml in LoadTeachResource
    /// and read by GetTeachText; it is null until then.
    /// </summary>
    Dictionary<string, string> m_TeachTextDic;
    #endregion
    #region Check window show hide logic
    /// <summary>
    /// Read-only views of the show flags below; IsClickEscape uses the same flags to decide which
    /// popup Escape closes.
    /// </summary>
    public bool IsShowMsgWindow { get { return m_isShowMsgWindow; } }
    public bool IsShowCheckWindow { get { return m_isShowCheckWindow; } }
    public bool IsShowPurchaseWindow { get { return m_isShowPurchaseWindow; } }
    public bool IsShowLoading { get { return m_isShowLoading; } }
    private bool m_isShowMsgWindow;
    private bool m_isShowCheckWindow;
    private bool m_isShowPurchaseWindow;
    private bool m_isShowLoading;
    #endregion 

    /// <summary>
    /// OR of the UIMask bits of every overlay currently open; only OpenUI and CloseUI change it,
    /// and HideSmallLoading reads it to know whether a small loader is up.
    /// </summary>
    UILoading.UIMask _openingUI = UILoading.UIMask.None;

    /// <summary>
    /// Adds the bits of ui and turns the raycaster on, since the mask is now non-empty; opening a
    /// bit that is already set leaves the mask unchanged. The logged list names every set flag, and
    /// because (mask &amp; None) == None always holds, it always starts with "None/".
    /// </summary>
    private void OpenUI(UILoading.UIMask ui)
    {
        Debug.Log("開啟界面:" + ui);
        _openingUI |= ui;
        m_GraphicRaycaster.enabled = _openingUI != UILoading.UIMask.None;
        string openingUIDesc = null;
        foreach (UILoading.UIMask v in Enum.GetValues(typeof(UILoading.UIMask)))
        {
            if ((_openingUI & v) == v)
            {
                openingUIDesc += v.ToString() + "/";
            }
        }
        Debug.LogFormat("目前開啟頁面:{0}", openingUIDesc);
    }

    private void CloseUI(UILoading.UIMask ui)
    {
        Debug.Log("關閉界面:" + ui);
        // XOR would switch a closed bit on, so the bits are removed only when all of them are set:
        // with Msg|CheckMsg (0xC), CloseUI(Msg) gives 0x8, and a second CloseUI(Msg) on 0x8 leaves
        // 0x8 instead of giving 0xC.
        if((_openingUI & ui) == ui)
        {
            _openingUI ^= ui;
        }
        string openingUIDesc = null;
        foreach (UILoading.UIMask v in Enum.GetValues(typeof(UILoading.UIMask)))
        {
            if ((_openingUI & v) == v)
            {
                openingUIDesc += v.ToString() + "/";
            }
        }
        Debug.LogFormat("目前開啟頁面:{0}", openingUIDesc);
        // The raycaster goes off only once no bit is left.
        m_GraphicRaycaster.enabled = _openingUI != UILoading.UIMask.None;
    }

    private void Start()
    {
        // Starts with a fully transparent black screen and every show flag cleared.
        BlackScreen.color = new Color(0, 0, 0, 0);
        m_isShowMsgWindow = false;
        m_isShowCheckWindow = false;
        m_isShowPurchaseWindow = false;
        m_isShowLoading = false;
    }

    private void Update()
    {
    }
    /// <summary>
    /// Escape觸發機制
    /// </summary>
    public bool IsClickEscape()
    {
        // Returns true only when Escape was pressed this frame and nothing in this layer took it.
        // An open message, check or purchase popup is closed first, though message and check
        // popups close only once the tutorial is complete and otherwise the key is swallowed. A
        // shown loader blocks it. With no popup and no loader, true is returned when not logged in
        // or after the tutorial, so the caller can treat it as a back request.
        if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
        {
            if (m_isShowMsgWindow)
            {
                if (Player.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressComplete)
                {
                    // Runs the caller's close callback before hiding.
                    if (m_MsgCheckedAction != null)
                        m_MsgCheckedAction();
                    HideMsg();
                    return false;
                }
                else
                {
                    return false;
                }
            }
            else if (m_isShowCheckWindow)
            {
                if (Player.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressComplete)
                {
                    // Escape counts as pressing No and then Close, so both sets of listeners run
                    // before HideCheckMsg removes them once the open animation has finished.
                    if (m_CheckNoButtonComponent.onClick != null)
                        m_CheckNoButtonComponent.onClick.Invoke();
                    if (m_CheckCloseButtonComponent.onClick != null)
                        m_CheckCloseButtonComponent.onClick.Invoke();
                    HideCheckMsg();
                    return false;
                }
                else
                {
                    return false;
                }
            }
            else if (m_isShowPurchaseWindow)
            {
                HidePurchaseMsg();
                return false;
            }
            else if (!m_isShowLoading)
            {
                if (!SocketNetManager.Instance.m_IsLoggedIn || Player.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressComplete)
                {
                    return true;
                }
            }
        }
        return false;
    }

    #region BlackScreen
    /// <summary>
    /// Instant toggles with no coroutine; a fade that is still running writes its own alpha again
    /// on the next frame.
    /// </summary>
    public void BlackScreenPopIn()
    {
        BlackScreen.color = Color.black;
    }

    public void BlackScreenPopOut()
    {
        BlackScreen.color = Color.clear;
    }

    /// <summary>
    /// StopAllCoroutines cancels every coroutine on this component, including a running
    /// loading-screen fade, before this fade starts from the current alpha.
    /// </summary>
    public void BlackScreenFadeIn()
    {
        StopAllCoroutines();
        StartCoroutine(BlackScreenFadeInCoroutine());
    }

    IEnumerator BlackScreenFadeInCoroutine()
    {
        Color color = BlackScreen.color;
        var tmpAlpha = color.a;

        // Alpha rises by FadeSpeed per second from its current value, and the loop exits on the
        // first frame the written alpha exceeds 1; e.g. FadeSpeed 2 at 60 fps adds about 0.033 per
        // frame and takes about 30 frames from 0.
        while (BlackScreen.color.a <= 1.0f)
        {
            BlackScreen.color = new Color(0.0f, 0.0f, 0.0f, tmpAlpha);
            yield return 0;
            tmpAlpha += (Time.deltaTime * FadeSpeed);
        }
    }

    /// <summary>
    /// Polled by callers after BlackScreenFadeIn; true once alpha has reached 1 or more.
    /// </summary>
    public bool IsBlackScreenFadeInComplete()
    {
        if (BlackScreen.color.a >= 1.0f)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Cancels any other fade, as BlackScreenFadeIn does.
    /// </summary>
    public void BlackScreenFadeOut()
    {
        StopAllCoroutines();
        StartCoroutine(BlackScreenFadeOutCoroutine());
    }

    IEnumerator BlackScreenFadeOutCoroutine()
    {
        Color color = BlackScreen.color;
        var tmpAlpha = color.a;

        while (BlackScreen.color.a >= 0f)
        {
            // Alpha is clamped into 0..1 before it is written, so the screen settles at fully
            // clear and IsBlackScreenFadeOutComplete turns true once alpha reaches 0.
            BlackScreen.color = new Color(0.0f, 0.0f, 0.0f, Mathf.Clamp(tmpAlpha, 0f, 1f));
            yield return 0;
            tmpAlpha -= (Time.deltaTime * FadeSpeed);
        }
    }

    public bool IsBlackScreenFadeOutComplete()
    {
        if (BlackScreen.color.a <= 0f)
            return true;
        else
            return false;
    }
    #endregion

    #region LoadingScreen
    //控制Loading淡入淡出機制
    bool m_LoadingScreenFadeInFlag;
    /// <summary>
    /// Each flag is set false when its loading fade starts and true only at the very end of it, so
    /// a fade cancelled by StopAllCoroutines leaves its flag false.
    /// </summary>
    bool m_LoadingScreenFadeOutFlag;

    /// <summary>
    /// Marks NormalLoading open at once, so input is blocked during the whole fade, and sets
    /// m_isShowLoading so Escape is ignored.
    /// </summary>
    public void LoadingScreenFadeIn()
    {
        OpenUI(UILoading.UIMask.NormalLoading);
        LanguageParser.GetCurrentFont(m_LoadingScreenTipTextComponent);
        // Random.Range with ints excludes the upper bound, hence the +1: with m_LoadingTipsCount 5
        // the key is one of LoadingTips001 to LoadingTips005.
        m_LoadingScreenTipTextComponent.text = LanguageParser.GetText("LoadingTips" + UnityEngine.Random.Range(1, m_LoadingTipsCount + 1).ToString("000"));
        m_LoadingScreenFadeInFlag = false;
        StopAllCoroutines();
        StartCoroutine(LoadingScreenFadeInCoroutine());
        m_isShowLoading = true;
    }

    IEnumerator LoadingScreenFadeInCoroutine()
    {
        Color color = BlackScreen.color;
        var tmpAlpha = color.a;

        while (BlackScreen.color.a <= 1f)
        {
            BlackScreen.color = new Color(0, 0, 0, tmpAlpha);
            yield return 0;
            tmpAlpha += (Time.deltaTime * FadeSpeed);
        }

        // The loading screen is switched on only while the black screen is fully opaque, so the
        // swap is hidden; the second loop then lowers the unclamped alpha until it goes below 0.
        m_LoadingScreenObject.gameObject.SetActive(true);

        tmpAlpha = BlackScreen.color.a;

        while (BlackScreen.color.a >= 0f)
        {
            BlackScreen.color = new Color(0.0f, 0.0f, 0.0f, tmpAlpha);
            yield return 0;
            tmpAlpha -= (Time.deltaTime * FadeSpeed);
        }

        m_LoadingScreenFadeInFlag = true;
    }

    /// <summary>
    /// Polled by callers to wait for the fade; it stays false if another fade cancelled this one.
    /// </summary>
    public bool IsLoadingScreenFadeInComplete()
    {
        return m_LoadingScreenFadeInFlag;
    }

    /// <summary>
    /// The NormalLoading bit and m_isShowLoading stay set until the coroutine finishes, so input
    /// stays blocked through the whole fade.
    /// </summary>
    public void LoadingScreenFadeOut()
    {
        m_LoadingScreenFadeOutFlag = false;
        StopAllCoroutines();
        StartCoroutine(LoadingScreenFadeOutCoroutine());
    }

    IEnumerator LoadingScreenFadeOutCoroutine()
    {
        Color color = BlackScreen.color;
        var tmpAlpha = color.a;

        while (BlackScreen.color.a <= 1f)
        {
            BlackScreen.color = new Color(0, 0, 0, tmpAlpha);
            yield return 0;
            tmpAlpha += (Time.deltaTime * FadeSpeed);
        }

        // The loading screen is hidden behind full black, mirroring LoadingScreenFadeInCoroutine.
        m_LoadingScreenObject.gameObject.SetActive(false);

        tmpAlpha = BlackScreen.color.a;

        while (BlackScreen.color.a >= 0f)
        {
            BlackScreen.color = new Color(0.0f, 0.0f, 0.0f, tmpAlpha);
            yield return 0;
            tmpAlpha -= (Time.deltaTime * FadeSpeed);
        }

        // The loading flag and the NormalLoading bit are cleared only here, after the black screen
        // has faded back out.
        m_LoadingScreenFadeOutFlag = true;
        m_isShowLoading = false;
        CloseUI(UILoading.UIMask.NormalLoading);
    }

    public bool IsLoadingScreenFadeOutComplete()
    {
        return m_LoadingScreenFadeOutFlag;
    }
    #endregion

    #region MessageWindow
    /// <summary>
    /// Guards ShowMsg and HideMsg so only one message is up at a time; a ShowMsg while one is shown
    /// is dropped, not queued.
    /// </summary>
    bool _showMsg = false;
    /// <summary>
    /// _MsgCheckHandler is kept in m_MsgCheckedAction and run when the bubble closes;
    /// _TextClickHandler is wired only for important text.
    /// </summary>
    public void ShowMsg(string _Msg, bool _IsImportant = false, Action _MsgCheckHandler = null, Action _TextClickHandler = null)
    {
        if (_showMsg)
            return;

        OpenUI(UILoading.UIMask.Msg);
        // Any open small loader is hidden first, so the message bubble is not shown under it.
        HideSmallLoading();
        if (_IsImportant)
        {
            m_MsgTextComponent.enabled = false;
            m_ImportantMsgTextComponent.enabled = true;
            LanguageParser.GetCurrentFont(m_ImportantMsgTextComponent);
            m_ImportantMsgTextComponent.text = _Msg;
            m_ImportantMsgTextComponent.enabled = true;
            if(_TextClickHandler != null)
            {
                // The handler goes on a Button found under the important text object; with no such
                // Button the click handler is ignored. HideMsg removes this listener again.
                Button tmp = m_ImportantMsgTextComponent.gameObject.GetComponentInChildren<Button>();
                if(tmp != null)
                {
                    tmp.enabled = true;
                    UnityEngine.Events.UnityAction onclickFunc = () =>
                    {
                        _TextClickHandler();
                    };
                    tmp.onClick.AddListener(onclickFunc);
                }
            }
        }
        else
        {
            m_ImportantMsgTextComponent.enabled = false;
            m_MsgTextComponent.enabled = true;
            LanguageParser.GetCurrentFont(m_MsgTextComponent);
            m_MsgTextComponent.text = _Msg;
            m_MsgTextComponent.enabled = true;
        }

        // Overwrites any earlier callback; null means nothing runs on close.
        m_MsgCheckedAction = _MsgCheckHandler;

        m_MsgAnimatorComponent.SetTrigger("Page_In");
        _showMsg = true;
        m_isShowMsgWindow = true;
    }

    /// <summary>
    /// Marks the message closed and clears the Msg bit at once. The Page_Out trigger, the callback
    /// and m_isShowMsgWindow are handled only when the current state has played past its end
    /// (normalizedTime above 1) and no transition is running; otherwise they stay as they were.
    /// </summary>
    public void HideMsg()
    {
        if (!_showMsg)
            return;

        CloseUI(UILoading.UIMask.Msg);
        _showMsg = false;
        AnimatorStateInfo info = m_MsgAnimatorComponent.GetCurrentAnimatorStateInfo(0);
        if (info.normalizedTime > 1f && m_MsgAnimatorComponent.IsInTransition(0) == false)
        {
            // The trigger is skipped when the animator already sits in Idle.
            if (!m_MsgAnimatorComponent.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                m_MsgAnimatorComponent.SetTrigger("Page_Out");
            if (m_MsgCheckedAction != null)
            {
                // Cleared after running so a later close cannot run it a second time.
                m_MsgCheckedAction();
                m_MsgCheckedAction = null;
            }
            m_isShowMsgWindow = false;
        }
        
        // The click listener from ShowMsg is removed only while the important text object is
        // active in the hierarchy.
        if (m_ImportantMsgTextComponent.gameObject.activeInHierarchy)
        {
            Button tmp = m_ImportantMsgTextComponent.gameObject.GetComponentInChildren<Button>();
            if (tmp != null)
            {
                tmp.onClick.RemoveAllListeners();
                tmp.enabled = false;
            }
        }
    }

    /// <summary>
    /// Button entry point that plays a flow sound effect and then hides; IsClickEscape calls
    /// HideMsg directly, so Escape closes without the sound.
    /// </summary>
    public void CloseMsgWindow()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
        HideMsg();
    }
    #endregion

    #region CheckMessageWindow
    /// <summary>
    /// Only buttons whose action is non-null are activated here, and each action is added as a
    /// listener that stays until HideCheckMsg clears it.
    /// </summary>
    public void ShowCheckMsg(string _Msg, bool _IsImportant,
        Action _CheckYesAction = null, Action _CheckNoAction = null, Action _CheckOKAction = null,
        Action _CheckCloseAddtionalAction = null, bool _hideCloseBtn = false, string _YesBtnText = "Yes", string _NoBtnText = "No")
    {
        // OK starts disabled and is re-enabled 0.5 s later by the Invoke at the end, so it cannot
        // be pressed in the first half second.
        m_CheckOKButtonComponent.enabled = false;
        if (!_IsImportant)
        {
            m_CheckMsgTextComponent.text = _Msg;
            m_CheckMsgTextComponent.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
            m_CheckMsgTextComponent.gameObject.SetActive(true);
        }
        else
        {
            m_CheckMsgImportantTextComponent.text = _Msg;
            m_CheckMsgImportantTextComponent.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
            m_CheckMsgImportantTextComponent.gameObject.SetActive(true);
        }

        // The default Yes and No labels use the first font of the font collection, while custom
        // labels take the current language font.
        if (_YesBtnText == "Yes")
            m_CheckYesButtonTextComponent.font = MonoSingleton<UIManager>.Instance.fontCollection.fontRefAry[0].font;
        else
            LanguageParser.GetCurrentFont(m_CheckYesButtonTextComponent);
        m_CheckYesButtonTextComponent.text = _YesBtnText;

        if (_NoBtnText == "No")
            m_CheckNoButtonTextComponent.font = MonoSingleton<UIManager>.Instance.fontCollection.fontRefAry[0].font;
        else
            LanguageParser.GetCurrentFont(m_CheckNoButtonTextComponent);
        m_CheckNoButtonTextComponent.text = _NoBtnText;
        m_CheckCloseButtonComponent.gameObject.SetActive(!_hideCloseBtn);

        if (_CheckYesAction != null)
        {
            m_CheckYesButtonComponent.onClick.AddListener(() =>
            {
                _CheckYesAction();
            });
            m_CheckYesButtonComponent.gameObject.SetActive(true);
        }

        if (_CheckNoAction != null)
        {
            m_CheckNoButtonComponent.onClick.AddListener(() =>
            {
                _CheckNoAction();
            });
            m_CheckNoButtonComponent.gameObject.SetActive(true);
        }

        if (_CheckOKAction != null)
        {
            m_CheckOKButtonComponent.onClick.AddListener(() =>
            {
                _CheckOKAction();
            });
            m_CheckOKButtonComponent.gameObject.SetActive(true);
        }

        // Only an extra listener is added here; the close button's other behaviour is left as it
        // is, and this listener is cleared in HideCheckMsg.
        if (_CheckCloseAddtionalAction != null)
        {
            m_CheckCloseButtonComponent.onClick.AddListener(() =>
            {
                _CheckCloseAddtionalAction();
            });
        }
        OpenUI(UILoading.UIMask.CheckMsg);
        m_CheckMsgAnimatorComponent.SetTrigger("Page_In");
        m_isShowCheckWindow = true;
        // Invoke looks the method up by its name string, so renaming EnableCheckOKButton stops the
        // re-enable without any compile error.
        Invoke("EnableCheckOKButton", 0.5f);
    }

    private void EnableCheckOKButton()
    {
        m_CheckOKButtonComponent.enabled = true;
    }

    /// <summary>
    /// Does nothing unless the open animation has finished and no transition runs. In that case all
    /// texts and buttons are reset and every listener added by ShowCheckMsg is removed, so
    /// listeners do not pile up across shows.
    /// </summary>
    public void HideCheckMsg()
    {
        AnimatorStateInfo info = m_CheckMsgAnimatorComponent.GetCurrentAnimatorStateInfo(0);
        if (info.normalizedTime > 1f && m_CheckMsgAnimatorComponent.IsInTransition(0) == false)
        {
            if (!m_CheckMsgAnimatorComponent.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                m_CheckMsgAnimatorComponent.SetTrigger("Page_Out");
            m_CheckMsgTextComponent.gameObject.SetActive(false);
            m_CheckMsgImportantTextComponent.gameObject.SetActive(false);
            m_CheckYesButtonComponent.onClick.RemoveAllListeners();
            m_CheckYesButtonComponent.gameObject.SetActive(false);
            m_CheckNoButtonComponent.onClick.RemoveAllListeners();
            m_CheckNoButtonComponent.gameObject.SetActive(false);
            m_CheckOKButtonComponent.onClick.RemoveAllListeners();
            m_CheckOKButtonComponent.gameObject.SetActive(false);
            m_CheckCloseButtonComponent.onClick.RemoveAllListeners();
            CloseUI(UILoading.UIMask.CheckMsg);
            m_isShowCheckWindow = false;
        }
    }

    public void CloseCheckMsgWindow()
    {
        // Same sound-then-hide pattern as CloseMsgWindow.
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
        HideCheckMsg();
    }
    #endregion

    #region PurchaseMsgWindow
    /// <summary>
    /// Purchase bubble with a single cash button: the button is shown only when _Format is
    /// non-null, _Format becomes its label, and the currency label is cleared.
    /// </summary>
    public void ShowCashPurchaseMsg(string _Msg, bool _IsImportant,
        string _ProductName = null, string _Format = null,
        Action _PurchaseAction = null, Action _HidePurchaseMsgAddtionalAction = null)
    {
        if (!_IsImportant)
        {
            LanguageParser.GetCurrentFont(m_PurchaseMsgTextComponent);
            m_PurchaseMsgTextComponent.text = _Msg;
            m_PurchaseMsgTextComponent.gameObject.SetActive(true);
        }
        else
        {
            LanguageParser.GetCurrentFont(m_PurchaseMsgImportantTextComponent);
            m_PurchaseMsgImportantTextComponent.text = _Msg;
            m_PurchaseMsgImportantTextComponent.gameObject.SetActive(true);
        }
        // The product name row is toggled through the Text's parent object, so a null or empty
        // name hides the whole row.
        if (string.IsNullOrEmpty(_ProductName))
        {
            m_ProductNameTextComponent.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            LanguageParser.GetCurrentFont(m_ProductNameTextComponent);
            m_ProductNameTextComponent.text = _ProductName;
            m_ProductNameTextComponent.transform.parent.gameObject.SetActive(true);
        }

        if (_Format != null)
        {
            LanguageParser.GetCurrentFont(m_PurchaseCashButtonTextComponent);
            m_PurchaseCurrencyButtonTextComponent.text = string.Empty;
            m_PurchaseCashButtonTextComponent.text = _Format.ToString();
            m_PurchaseCashButtonComponent.onClick.AddListener(() =>
            {
                _PurchaseAction();
            });
            m_PurchaseCashButtonComponent.gameObject.SetActive(true);
        }

        if (_HidePurchaseMsgAddtionalAction != null)
        {
            m_PurchaseMsgCloseButtonComponent.onClick.AddListener(() =>
            {
                _HidePurchaseMsgAddtionalAction();
            });
        }
        OpenUI(UILoading.UIMask.PurchaseMsg);
        m_PurchaseMsgAnimatorComponent.SetTrigger("Page_In");
        m_isShowPurchaseWindow = true;
    }
    /// <summary>
    /// 確認購買，[寶石][方塊]都可以使用
    /// </summary>
    /// <param name="_Msg">訊息內容</param>
    /// <param name="_IsImportant">粗體</param>
    /// <param name="_ProductName">商品名稱</param>
    /// <param name="_GoldPrice">黃金價格，為-1時不顯示</param>
    /// <param name="_EmeraldPrice">寶石價格，為-1時不顯示</param>
    /// <param name="_GoldPurchaseAction">購買功能事件</param>
    /// <param name="_EmeraldPruchaseAction">寶石購買功能事件</param>
    public void ShowPurchaseMsg(string _Msg, bool _IsImportant,
        string _ProductName = null, int _GoldPrice = -1, int _EmeraldPrice = -1,
        Action _GoldPurchaseAction = null, Action _EmeraldPruchaseAction = null, Action _HidePurchaseMsgAddtionalAction = null)
    {
        if (!_IsImportant)
        {
            LanguageParser.GetCurrentFont(m_PurchaseMsgTextComponent);
            m_PurchaseMsgTextComponent.text = _Msg;
            m_PurchaseMsgTextComponent.gameObject.SetActive(true);
        }
        else
        {
            LanguageParser.GetCurrentFont(m_PurchaseMsgImportantTextComponent);
            m_PurchaseMsgImportantTextComponent.text = _Msg;
            m_PurchaseMsgImportantTextComponent.gameObject.SetActive(true);
        }
        if (string.IsNullOrEmpty(_ProductName))
        {
            m_ProductNameTextComponent.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            LanguageParser.GetCurrentFont(m_ProductNameTextComponent);
            m_ProductNameTextComponent.text = _ProductName;
            m_ProductNameTextComponent.transform.parent.gameObject.SetActive(true);
        }

        // -1 means no gold price; any other value, 0 included, shows the gold button with that
        // number. E.g. ShowCheckWindow with Purchase_Coin and price 100 shows a gold button
        // reading 100 and leaves the emerald button hidden.
        if (_GoldPrice != -1)
        {
            LanguageParser.GetCurrentFont(m_PurchaseMsgGoldButtonTextComponent);
            m_PurchaseMsgGoldButtonTextComponent.text = _GoldPrice.ToString();
            m_PurchaseMsgGoldButtonComponent.onClick.AddListener(() =>
            {
                _GoldPurchaseAction();
            });
            m_PurchaseMsgGoldButtonComponent.gameObject.SetActive(true);
        }

        if (_EmeraldPrice != -1)
        {
            LanguageParser.GetCurrentFont(m_PurchaseMsgEmeraldButtonTextComponent);
            m_PurchaseMsgEmeraldButtonTextComponent.text = _EmeraldPrice.ToString();
            m_PurchaseMsgEmeraldButtonComponent.onClick.AddListener(() =>
            {
                _EmeraldPruchaseAction();
            });
            m_PurchaseMsgEmeraldButtonComponent.gameObject.SetActive(true);
        }

        if (_HidePurchaseMsgAddtionalAction != null)
        {
            m_PurchaseMsgCloseButtonComponent.onClick.AddListener(() =>
            {
                _HidePurchaseMsgAddtionalAction();
            });
        }
        OpenUI(UILoading.UIMask.PurchaseMsg);
        m_PurchaseMsgAnimatorComponent.SetTrigger("Page_In");
        m_isShowPurchaseWindow = true;
    }

    /// <summary>
    /// Shared by both purchase bubbles, so it resets the gold, emerald and cash buttons alike,
    /// behind the same finished-animation gate as HideCheckMsg.
    /// </summary>
    public void HidePurchaseMsg()
    {
        AnimatorStateInfo info = m_PurchaseMsgAnimatorComponent.GetCurrentAnimatorStateInfo(0);
        if (info.normalizedTime > 1f && m_PurchaseMsgAnimatorComponent.IsInTransition(0) == false)
        {
            if (!m_PurchaseMsgAnimatorComponent.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                m_PurchaseMsgAnimatorComponent.SetTrigger("Page_Out");
            m_PurchaseMsgTextComponent.gameObject.SetActive(false);
            m_PurchaseMsgImportantTextComponent.gameObject.SetActive(false);
            m_PurchaseMsgGoldButtonComponent.onClick.RemoveAllListeners();
            m_PurchaseMsgGoldButtonComponent.gameObject.SetActive(false);
            m_PurchaseMsgEmeraldButtonComponent.onClick.RemoveAllListeners();
            m_PurchaseMsgEmeraldButtonComponent.gameObject.SetActive(false);
            m_PurchaseCashButtonComponent.onClick.RemoveAllListeners();
            m_PurchaseCashButtonComponent.gameObject.SetActive(false);
            m_PurchaseMsgCloseButtonComponent.onClick.RemoveAllListeners();
            CloseUI(UILoading.UIMask.PurchaseMsg);
            m_isShowPurchaseWindow = false;
        }
    }

    public void ClosePurchaseMsgWindow()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
        HidePurchaseMsg();
    }
    #endregion

    #region InputTextWindow
    public void ShowInputTextMsg()
    {
    }
    #endregion

    #region SmallLoading

    /// <summary>
    /// Sets m_GraphicRaycaster both directly and through OpenUI. The button's listeners are
    /// replaced rather than added to, so only the latest _ButtonAction runs. It also sets
    /// m_isShowLoading, the flag the full loading screen uses.
    /// </summary>
    public void ShowSmallLoading(string _Msg, string _ButtonMsg = null, Action _ButtonAction = null)
    {
        blockScreen.gameObject.SetActive(true);
        m_GraphicRaycaster.enabled = true;
        m_SmallLoadingTextComponent.text = _Msg;
        m_SmallLoadingTextComponent.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
        m_SmallLoadingAnimator.SetBool("InOut", true);
        OpenUI(UILoading.UIMask.SmallLoading);
        // A null _ButtonMsg hides the button even when _ButtonAction is given.
        if (_ButtonMsg == null)
        {
            m_SmallLoadingButtonComponent.onClick.RemoveAllListeners();
            m_SmallLoadingButtonComponent.gameObject.SetActive(false);
        }
        else
        {
            m_SmallLoadingButtonTextComponent.text = _ButtonMsg;
            m_SmallLoadingButtonTextComponent.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
            m_SmallLoadingButtonComponent.onClick.RemoveAllListeners();
            m_SmallLoadingButtonComponent.onClick.AddListener(() =>
            {
                _ButtonAction();
            });
            m_SmallLoadingButtonComponent.gameObject.SetActive(true);
        }

        m_isShowLoading = true;
    }

    public void HideSmallLoading()
    {
        // Returns early when no small loader is recorded in the mask, so ShowMsg can call it
        // unconditionally without touching blockScreen or m_isShowLoading.
        if ((_openingUI & UILoading.UIMask.SmallLoading) != UILoading.UIMask.SmallLoading)
            return;

        CloseUI(UILoading.UIMask.SmallLoading);
        blockScreen.gameObject.SetActive(false);
        m_SmallLoadingAnimator.SetBool("InOut", false);
        m_SmallLoadingButtonComponent.gameObject.SetActive(false);
        // Clears the shared m_isShowLoading even while the full loading screen is still up.
        m_isShowLoading = false;
    }
    #endregion

    #region Cover
    /// <summary>
    /// The cover mask uses no UIMask bit; it turns the raycaster on directly, and the raycaster
    /// changes next when OpenUI or CloseUI runs.
    /// </summary>
    public void ShowCoverMask()
    {
        blockScreen.gameObject.SetActive(true);
        m_GraphicRaycaster.enabled = true;
        m_CoverAnimator.SetBool("BlackHalf", true);
    }

    /// <summary>
    /// Leaves m_GraphicRaycaster as it is.
    /// </summary>
    public void CloseCoverMask()
    {
        blockScreen.gameObject.SetActive(false);
        m_CoverAnimator.SetBool("BlackHalf", false);
    }

    #endregion

    #region UICheckWindow
    public void ShowCheckWindow(string msg, int price, UICheckWindow.CheckType checkType, Action confirm)
    {
        // Maps a check type to a purchase bubble: coin fills the gold price and action, diamond
        // fills the emerald ones, and any other type shows nothing.
        if (checkType == UICheckWindow.CheckType.Purchase_Coin)
        {
            ShowPurchaseMsg(msg, false, null, price, -1, confirm, null, null);
        }
        else if (checkType == UICheckWindow.CheckType.Purchase_Diamond)
        {
            ShowPurchaseMsg(msg, false, null, -1, price, null, confirm, null);
        }
    }
    #endregion


    #region ShowTouchEffect
    /// <summary>
    /// 顯示圓圈點擊效果
    /// </summary>
    /// <param name="pos">effect obj 的worldposition</param>
    public void ShowTouchEffect(Vector3 pos)
    {
        // Moves the particle system to the given world position and plays it there.
        m_TouchEffectObj.transform.position = pos;
        m_TouchEffectObj.Play();
    }
    #endregion

    #region Teach
    public void LoadTeachResource(bool isBattle = false)
    {
        // Creates the Teach object only when none exists, and the arrow only for battle when none
        // exists, so repeated calls reuse them. The text table is loaded only on the branch that
        // creates the Teach object.
        if (m_TeachObj == null)
        {
            GameObject prefab = Instantiate(
                ResourceManager.Instance.LoadAsset("Prefab/UI/Common/Teach/Teach")) as GameObject;

            m_TeachObj = prefab.GetComponent<UITeach>();
            m_TeachObj.transform.SetParent(m_TeachDummy.transform);
            // After SetParent the local scale, position and sizeDelta are reset, so the object
            // sits at the parent's origin at unit scale whatever the parent's transform is.
            m_TeachObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            m_TeachObj.GetComponent<RectTransform>().localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            m_TeachObj.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);

            m_TeachTextDic = LanguageParser.LoadLangXML("/Teach/Teach.xml");
        }
        if (isBattle && m_TeachArrowAnimator == null)
        {
            GameObject prefab = Instantiate(
                ResourceManager.Instance.LoadAsset("Prefab/UI/Battle/Teach_Arrow3D/Teach_Arrow3D")) as GameObject;
            
            m_TeachArrowAnimator = prefab.GetComponent<Animator>();
            m_TeachArrowAnimator.transform.SetParent(m_TeachDummy.transform);
            m_TeachArrowAnimator.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            m_TeachArrowAnimator.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }
    }

    public string GetTeachText(string _TextKey)
    {
        // Returns the stored text, or the key wrapped in # marks (e.g. "#Step1#") when the table
        // is missing or lacks the key, so the missing key shows on screen.
        if (m_TeachTextDic != null && m_TeachTextDic.ContainsKey(_TextKey))
            return m_TeachTextDic[_TextKey];

        return "#" + _TextKey + "#";
    }

    public void SetRayCast(bool _value)
    {
    }

    public void ReleaseTeachResource()
    {
        // Destroys only the instantiated objects and nulls the fields so LoadTeachResource creates
        // them again; the loaded text table is kept.
        if (m_TeachObj != null)
        {
            Destroy(m_TeachObj.gameObject);
            m_TeachObj = null;
        }
        if (m_TeachArrowAnimator != null)
        {
            Destroy(m_TeachArrowAnimator.gameObject);
            m_TeachArrowAnimator = null;
        }
    }
    #endregion Teach
}
