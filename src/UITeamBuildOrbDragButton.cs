/*
 * Floating orb copy spawned by UITeamBuildOrbButton. Awake fetches the team panel and UI camera,
 * and Start copies the source button's sprite. While the left mouse button is held it follows the
 * pointer, keeping its own z. On release it re-enables the list's ScrollRect. Inside the drop area
 * it calls ChangeOrb with the orb's string ID; otherwise it makes the source button interactable
 * again. Both paths destroy the copy.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITeamBuildOrbDragButton : MonoBehaviour
{
    /* ** 以下為編輯器設定參考 ************/
    [Header("Editor Ref.")]
    public Image m_OrbImageComponent;
    public RectTransform m_RectTransform;

    /* ** 以下為執行時參考 ****************/
    [Header("Runtime Ref.")]
    public UITeamBuildOrbButton m_BelongingButton;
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
        m_OrbImageComponent.sprite = m_BelongingButton.m_OrbImageComponent.sprite;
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
                m_UITeamPanel.ChangeOrb(IDConverter.GetStringID(m_BelongingButton.m_OrbData.item_code));
                    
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
        // The drop area is anchored x from -640 up to 640 and y from 0 up to 720; a release at
        // (-700, 100) re-enables the source button instead.
        Rect _TargetRange = new Rect(-640, 0, 1280, 720);
        if (_TargetRange.Contains(m_RectTransform.anchoredPosition))
        {
            return true;
        }

        return false;
    }
}
