/*
 * Floating monster copy dragged from a UIMonsterButton and dropped onto one of four team slots.
 * Awake fetches the team panel and UI camera, and Start copies the source sprite. While the left
 * mouse button is held it follows the pointer at its own depth. On release it re-enables the
 * ScrollRect and asks CheckRange for a slot. Slots 0 to 3 call ChangeCharacter with that slot and
 * the pet code's string ID, and any other result re-enables the source button. Every path destroys
 * the copy.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITeamBuildMonsterDragButton : MonoBehaviour
{
    /* ** 以下為編輯器設定參考 ************/
    [Header("Editor Ref.")]
    public Image m_CharacterImageComponent;
    public RectTransform m_RectTransform;


    /* ** 以下為執行時參考 ****************/
    [Header("Runtime Ref.")]
    public UIMonsterButton m_BelongingButton;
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
            switch (CheckRange())
            {
                // Each case passes its own index, so the four cases differ only in the slot
                // argument.
                case 0:
                    // 通知並實際換隊伍
                    m_UITeamPanel.ChangeCharacter(0, IDConverter.GetStringID(m_BelongingButton.m_CharacterData.pet_code));
                    // 刪除
                    Destroy(this.gameObject);
                    break;
                case 1:
                    // 通知並實際換隊伍
                    m_UITeamPanel.ChangeCharacter(1, IDConverter.GetStringID(m_BelongingButton.m_CharacterData.pet_code));
                    // 刪除
                    Destroy(this.gameObject);
                    break;
                case 2:
                    // 通知並實際換隊伍
                    m_UITeamPanel.ChangeCharacter(2, IDConverter.GetStringID(m_BelongingButton.m_CharacterData.pet_code));
                    // 刪除
                    Destroy(this.gameObject);
                    break;
                case 3:
                    // 通知並實際換隊伍
                    m_UITeamPanel.ChangeCharacter(3, IDConverter.GetStringID(m_BelongingButton.m_CharacterData.pet_code));
                    // 刪除
                    Destroy(this.gameObject);
                    break;
                default:
                    // 啟用Button
                    m_BelongingButton.m_ButtonComponent.interactable = true;

                    // 刪除
                    Destroy(this.gameObject);
                    break;
            }
        }
    }

    // --------------------------------
    // 檢查放開瞬間滑鼠是否合乎範圍
    private int CheckRange()
    {
        // Four side-by-side columns, each 180 wide and spanning y from -70 up to 330: slot 0
        // covers x from -140 to 40, slot 1 from 40 to 220, slot 2 from 220 to 400 and slot 3 from
        // 400 to 580.
        Rect _TargetRange = new Rect(-140, -70, 180, 400);
        if (_TargetRange.Contains(m_RectTransform.anchoredPosition))
        {
            return 0;
        }
        // Maximum edges are excluded, so x = 40 lands only in slot 1, and a position of (100, 50)
        // returns 1.
        _TargetRange = new Rect(40, -70, 180, 400);
        if (_TargetRange.Contains(m_RectTransform.anchoredPosition))
        {
            return 1;
        }
        _TargetRange = new Rect(220, -70, 180, 400);
        if (_TargetRange.Contains(m_RectTransform.anchoredPosition))
        {
            return 2;
        }
        _TargetRange = new Rect(400, -70, 180, 400);
        if (_TargetRange.Contains(m_RectTransform.anchoredPosition))
        {
            return 3;
        }

        // Outside all four columns, e.g. at x = 600, the -1 reaches the default case.
        return -1;
    }
}
