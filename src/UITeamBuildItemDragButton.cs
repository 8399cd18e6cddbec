/*
 * Floating item copy spawned by UITeamBuildItemButton. Awake fetches the team panel and UI camera,
 * and Start copies the source sprite. It tracks the pointer while the left mouse button is held,
 * keeping its z. When the button is up it re-enables the ScrollRect. If its anchored position is
 * inside the drop area, it calls ChangeItem with the item's string ID; otherwise it re-enables the
 * source button. It destroys itself in both cases.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITeamBuildItemDragButton : MonoBehaviour
{
    /* ** 以下為編輯器設定參考 ************/
    [Header("Editor Ref.")]
    public Image m_ItemImageComponent;
    public RectTransform m_RectTransform;

    /* ** 以下為執行時參考 ****************/
    [Header("Runtime Ref.")]
    public UITeamBuildItemButton m_BelongingButton;
    public ScrollRect m_BelongingScrollRect;
    public Camera m_UICamera;
    public UITeamPanel m_UITeamPanel;


    // -------------------------------------
    void Awake()
    {
        m_UITeamPanel = UIManager.Instance.m_UILobby.m_UITeamPanel;
        m_UICamera = UIManager.Instance.m_UILobby.m_UICamera;
    }

    // --------------------------------
    void Start()
    {
        m_ItemImageComponent.sprite = m_BelongingButton.m_ItemImageComponent.sprite;
    }

    // --------------------------------
    void Update()
    {
        // 追隨滑鼠
        if (Input.GetMouseButton(0))
        {
            Vector3 _WorldPoint = m_UICamera.ScreenToWorldPoint(Input.mousePosition);
            this.transform.position = new Vector3(_WorldPoint.x, _WorldPoint.y, m_RectTransform.position.z);
        }
        else
        {
            // 釋放父物件的連動
            m_BelongingScrollRect.enabled = true;
            // 如果放開瞬間滑鼠在預設範圍內
            if (CheckRange())
            {                
                // 通知並實際換隊伍
                m_UITeamPanel.ChangeItem(IDConverter.GetStringID(m_BelongingButton.m_ItemData.item_code));
                
                // 刪除
                Destroy(this.gameObject);
            }
            else
            {
                // 啟用Button
                m_BelongingButton.m_ButtonComponent.interactable = true;

                // 刪除
                Destroy(this.gameObject);
            }
        }
    }

    // --------------------------------
    // 檢查放開瞬間滑鼠是否合乎範圍
    private bool CheckRange()
    {
        // Same area as the dice and orb copies: x from -640 up to 640 and y from 0 up to 720, so
        // (0, 0) counts and (0, 720) does not.
        Rect _TargetRange = new Rect(-640, 0, 1280, 720);
        if (_TargetRange.Contains(m_RectTransform.anchoredPosition))
        {
            return true;
        }

        return false;
    }
}
