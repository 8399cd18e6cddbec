/*
 * Floating hero copy dragged from a UIHeroButton. Awake fetches the team panel and UI camera, and
 * Start copies the source sprite. Each frame the left mouse button is held it follows the pointer
 * at its own depth. On release it re-enables the list's ScrollRect. Dropped inside the target
 * area, it calls ChangeCharacter with -1 and the source's m_CharacterID; otherwise it re-enables
 * the source button. Both paths destroy the copy.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITeamBuildHeroDragButton : MonoBehaviour
{
    /* ** 以下為編輯器設定參考 ************/
    [Header("Editor Ref.")]
    public Image m_CharacterImageComponent;
    public RectTransform m_RectTransform;

    /* ** 以下為執行時參考 ****************/
    [Header("Runtime Ref.")]
    public UIHeroButton m_BelongingButton;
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
        m_CharacterImageComponent.sprite = m_BelongingButton.m_CharacterImageComponent.sprite;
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
                m_UITeamPanel.ChangeCharacter(-1, m_BelongingButton.m_CharacterID);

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
        // Covers anchored x from -320 up to -140 and y from -70 up to 330; x = -140 itself falls
        // outside, since Rect.Contains excludes the maximum edge.
        Rect _TargetRange = new Rect(-320, -70, 180, 400);
        if (_TargetRange.Contains(m_RectTransform.anchoredPosition))
        {
            return true;
        }

        return false;
    }
}
