/*
 * Turns a press-and-hold on an item slot into a preview popup. OnPointerDown starts a timer,
 * Update adds frame time to it, and if the pointer is neither released nor moved off the slot
 * before m_Delay runs out, ShowItemInfo opens or refreshes the lobby's single preview window for
 * m_ItemCode. Holds on codes whose leading digit is not 3, 4 or 5 end without any effect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//道具及選角色功能
public class UISelectItemButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    /// <summary>
    /// m_Delay is the hold time in seconds before the preview fires; with 0.25 a press held for a
    /// quarter second triggers it once.
    /// </summary>
    [Header("Editor Param.")]
    public float m_Delay = 0.25f;

    [Header("Editor Ref")]
    public Image m_ItemImageComponent;
    public UISelectItemWindow m_UISelectItemWindow;
    [Header("Runtime Ref")]
    public int m_ItemCode;//道具代碼(1~2開頭為角色,3~5開頭為道具)
    private float m_PressTime;
    private bool m_isDown;
    private bool m_isOpenInfo;

    // Use this for initialization
    void Start()
    {
    }

    void Update()
    {
        if (m_isDown)
        {
            m_PressTime += Time.deltaTime;
            if (m_PressTime >= m_Delay)
            {
                // Clearing the flag makes the preview fire once per press, so a new press is
                // needed to trigger it again.
                m_PressTime = 0f;
                m_isDown = false;
                // Integer division by 100000 keeps the leading digit of a six-digit code: 312345
                // gives 3 and opens the preview, while 112345 gives 1 and the hold does nothing.
                int temp = m_ItemCode / 100000;

                if (temp == 3 || temp == 4 || temp == 5)
                {
                    ShowItemInfo();
                    MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
                }
            }
        }
    }

    public void ShowItemInfo()
    {
        // The window is built once from the loaded prefab and cached on the lobby, so later holds
        // only re-initialise it with the new code.
        if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow == null)
        {
            var window = Instantiate(((GameObject)MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/UI/WD_Preview_Commodity")).GetComponent<PageCollection>().uIProductPreviewWindowPrefab);
            window.InitialWindow(m_ItemCode);
            window.transform.SetParent(MonoSingleton<UIManager>.Instance.m_UILobby.windowTransform);
            // Position and scale are reset after reparenting so the window sits at the centre of
            // windowTransform at unit scale.
            window.transform.localPosition = Vector3.zero;
            window.transform.localScale = Vector3.one;
            MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow = window;
        }
        else
        {
            MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow.InitialWindow(m_ItemCode);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        m_isDown = true;
        m_isOpenInfo = false;
        m_PressTime = 0;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Releasing before m_Delay cancels the hold; OnPointerDown resets the timer for the next
        // press.
        m_isDown = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        m_isDown = false;
    }
}
