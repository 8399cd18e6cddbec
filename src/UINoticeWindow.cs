/*
 * Notice window that hosts a native web view. Initial loads the URL and starts a coroutine that
 * waits for the "In" animation, reparents the web view rect to the lobby, and converts its
 * canvas-space margins into device pixels for SetMargins. Escape or CloseWindow terminates the web
 * view, clears the player's notice flag, optionally stores today as the next open date, then plays
 * the out animation and destroys the object once the animator is Idle.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Four edge distances. The * and / operators scale every edge by the same factor.
/// </summary>
public struct Margins
{
    public float left;
    public float top;
    public float right;
    public float bottom;

    public static Margins operator *(Margins _margins, float _value)
    {
        var finalMargins = new Margins
        {
            left = _margins.left * _value,
            top = _margins.top * _value,
            right = _margins.right * _value,
            bottom = _margins.bottom * _value
        };

        return finalMargins;
    }

    public static Margins operator /(Margins _margins, float _value)
    {
        return new Margins
        {
            left = _margins.left / _value,
            top = _margins.top / _value,
            right = _margins.right / _value,
            bottom = _margins.bottom / _value
        };
    }
}

public class UINoticeWindow : MonoBehaviour
{
    [Header("Runtime Ref.")]
    public Player player;

    [Header("Runtime Param.")]
    public bool dontShowToday;

    [Header("Editor Ref.")]
    public RectTransform windowRectTransform;
    public Animator windowAnimator;
    public GameObject showTodayCheckObject;

    [Space(10)]
    public WebViewBehavior webViewBehavior;
    public RectTransform webViewRectTransform;

    private void Awake()
    {
        player = MonoSingleton<Player>.Instance;
    }

    public void Initial(string _url, bool _showCheck = false)
    {
        webViewBehavior.LoadURL(_url);
        showTodayCheckObject.SetActive(_showCheck);
        StartCoroutine(OpenWebViewCoroutine(_url));
    }

    IEnumerator OpenWebViewCoroutine(string _url)
    {
        // Margins are applied only after the animator sits in "In" with no transition pending,
        // plus a further 0.25 s.
        while (!windowAnimator.GetCurrentAnimatorStateInfo(0).IsName("In") || windowAnimator.IsInTransition(0))
        {
            yield return null;
        }
        yield return new WaitForSeconds(.25f);

        // The web view rect moves under the lobby while shown; CloseWindow moves it back under
        // this window before destruction.
        webViewRectTransform.SetParent(MonoSingleton<UIManager>.Instance.m_UILobby.transform);

        // Caculate panel y offset value
        float panelYOffset = GameInitializer.Instance.GetDeviceOriginalResolution().height / 2 - GetImagePanelCurrentResolution().y / 2F;

        // The Webview visit WebPage by Native code (so we need device resolutions value).
        // Correcting location to accommodate the difference between device Resolution and current canvas resolution.

        // WebView Pixel Value / Event System Resolution Pixel Value
        // = Correcting Value / GetImagePanelCurrentResolution

        Margins finalMargins = GetWebViewRectMargins() * GetImagePanelCurrentResolution().x / windowRectTransform.sizeDelta.x;

        // WebView y axiz offset among device resolution and current canvas resolution.
        finalMargins.top += panelYOffset;
        finalMargins.bottom += panelYOffset;

        // Worked example: an 800x600 window on a 1600x1000 device scales to 1600x1200, so canvas
        // margins double, and top and bottom each shift by 1000/2 − 1200/2 = −100. Values are
        // truncated to int.
        webViewBehavior.SetMargins((int)finalMargins.left, (int)finalMargins.top, (int)finalMargins.right, (int)finalMargins.bottom);
        webViewBehavior.SetVisibility(true);
    }

    private void Start()
    {
        OpenWindow();
    }

    private void Update()
    {
        CheckEscape();
    }

    private void CheckEscape()
    {
        // Escape is ignored until the current animator state has finished (normalizedTime above 1)
        // and no transition is running.
        if (!IsAnimatorStateReady()) return;

        if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
        {
            CloseWindow();
        }
    }

    public void OpenWindow()
    {
        windowAnimator.SetBool("InOut", true);
    }

    public void CloseWindow()
    {
        if (dontShowToday)
        {
            // Stores today's date at midnight when the "don't show today" box is set.
            player.m_LocalData.nextOpenNoticePageDate = System.DateTime.Now.Date;
        }

        webViewBehavior.Terminate();
        MonoSingleton<Player>.Instance.openNoticePageFlag = false;
        // Stopping coroutines keeps a pending open coroutine from reparenting or showing the web
        // view after close. DestroyWindow starts only after that.
        StopAllCoroutines();
        webViewRectTransform.SetParent(transform);
        windowAnimator.SetBool("InOut", false);
        StartCoroutine(DestroyWindow());
    }

    public void SetDontShowToday(bool _value)
    {
        dontShowToday = _value;
    }

    IEnumerator DestroyWindow()
    {
        // The object is destroyed once the out animation reaches Idle.
        while (!windowAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
        {
            yield return null;
        }

        Destroy(gameObject);
    }

    private bool IsShowWindow()
    {
        return windowAnimator.GetBool("InOut");
    }

    private bool IsAnimatorStateReady()
    {
        return windowAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !windowAnimator.IsInTransition(0);
    }

    /// <summary>
    /// Scales the window size so its width equals the device width while keeping its aspect ratio.
    /// For example, 800x600 on a 1600-wide device gives 1600x1200.
    /// </summary>
    private Vector2 GetImagePanelCurrentResolution()
    {
        Vector2 imagePanelCurrentResolution = new Vector2(windowRectTransform.sizeDelta.x, windowRectTransform.sizeDelta.y);
        Vector2 IntendedResolution = new Vector2(GameInitializer.Instance.GetDeviceOriginalResolution().width, GameInitializer.Instance.GetDeviceOriginalResolution().height);

        imagePanelCurrentResolution = imagePanelCurrentResolution * IntendedResolution.x / imagePanelCurrentResolution.x;

        return imagePanelCurrentResolution;
    }

    /// <summary>
    /// Each margin is half the panel size minus the absolute integer offset on that side. An
    /// 800-wide panel with a left offset of −40 gives a left margin of 360.
    /// </summary>
    private Margins GetWebViewRectMargins()
    {
        Vector2 imagePanelSize = new Vector2(windowRectTransform.sizeDelta.x, windowRectTransform.sizeDelta.y);

        int webViewLeft = Mathf.Abs((int)webViewRectTransform.offsetMin.x);
        int webViewTop = Mathf.Abs((int)webViewRectTransform.offsetMax.y);
        int webViewRight = Mathf.Abs((int)webViewRectTransform.offsetMax.x);
        int webViewBottom = Mathf.Abs((int)webViewRectTransform.offsetMin.y);

        return new Margins
        {
            left = imagePanelSize.x / 2F - webViewLeft,
            top = imagePanelSize.y / 2F - webViewTop,
            right = imagePanelSize.x / 2F - webViewRight,
            bottom = imagePanelSize.y / 2F - webViewBottom
        };
    }
}
