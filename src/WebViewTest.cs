/*
 * On start, finds a WebViewBehavior on the same object. If one is present, it loads a fixed page,
 * makes it visible and attaches a test callback.
 */
using UnityEngine;

public class WebViewTest : MonoBehaviour {
    private WebViewCallbackTest m_callback;

    // Use this for initialization
    void Start () {
        m_callback = new WebViewCallbackTest();
        WebViewBehavior webView = GetComponent<WebViewBehavior>();
        if(null != webView)
        {
            webView.LoadURL("https://www.google.co.jp");
            webView.SetVisibility(true);
            webView.setCallback(m_callback);
        }
    }
}
