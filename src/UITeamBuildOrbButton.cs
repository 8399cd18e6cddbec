/*
 * Shows one owned orb in the team-building list and pulls out a floating copy when a press turns
 * into a vertical drag. OnPointerDown keeps the press's event data. Update checks it each frame
 * and starts the copy as soon as a vertical drag begins. OnPointerUp clears it and shows info only
 * for a plain tap. BegainDrag spawns a UITeamBuildOrbDragButton and disables this button and the
 * ScrollRect two levels up until the copy is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Packet;

public class UITeamBuildOrbButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /* ** 以下為編輯器設定參考 ************/
    [Header("Editor Ref.")]
    public Button m_ButtonComponent;
    public Image m_OrbImageComponent;
    public UITeamBuildOrbDragButton m_OrbOnDragButtonPrefab;
    
    /* ** 以下為執行時參考 ****************/
    [Header("Runtime Ref.")]
    public Player m_Player;
    public Camera m_UICamera;
    public RectTransform m_OnDragParentTransform;
    /* ** 以下為執行時參數 ****************/
    [Header("Runtime Param.")]
    public UserItem m_OrbData;
    // 按下中的Pointer資料(放開後清空)
    private PointerEventData m_PressEventData;

    // --------------------------------
    public void Initial()
    {
        // 載入圖像
        UnityEngine.Object _Res = ResourceManager.Instance.LoadAsset("UI/Orb/Icon_" + IDConverter.GetStringID(m_OrbData.item_code));
        LoadImageFinAction(_Res);
    }

    // --------------------------------
    // 載入圖像完成
    private void LoadImageFinAction(UnityEngine.Object _Obj)
    {
        // 把圖取到ItemImage上去
        m_OrbImageComponent.sprite = ((GameObject)_Obj).GetComponent<Image>().sprite;
    }

    // --------------------------------
    void Awake()
    {
        m_Player = Player.Instance;
        m_UICamera = UIManager.Instance.m_UILobby.m_UICamera;
    }

    // --------------------------------
    void Update()
    {
        // 按住中且拖曳剛開始時，依方向決定是否拖出複本
        if (m_PressEventData == null || !m_PressEventData.dragging)
            return;
        Vector2 _DeltaValue = m_PressEventData.delta;
        // Cleared before the test, so each press is judged once, on the first frame dragging is
        // seen: a delta of (1, 6) starts the copy, while (6, 1) leaves that press to the scroll
        // view.
        m_PressEventData = null;
        if (Mathf.Abs(_DeltaValue.x) < Mathf.Abs(_DeltaValue.y) && m_ButtonComponent.interactable)
            BegainDrag();
    }

    // --------------------------------
    // 顯示道具詳細資訊給玩家
    public void ShowOrbInfo()
    {
        Debug.Log("顯示道具資訊?");
    }
    // --------------------------------
    // Pointer事件 : 按下瞬間
    public void OnPointerDown(PointerEventData _EventData)
    {
        // Update reads this same object later, relying on its dragging and delta fields being
        // updated as the pointer moves.
        m_PressEventData = _EventData;
    }
    // Pointer事件 : 放開瞬間
    public void OnPointerUp(PointerEventData _EventData)
    {
        // Clearing here stops Update from starting a copy after the pointer is up.
        m_PressEventData = null;
        // 如果是因為拖曳而放開(垂直拖曳已在Update拖出複本)，那就不是擊按
        if (_EventData.dragging)
            return;

        // 顯示道具資訊
        ShowOrbInfo();
    }

    // 開始拖曳
    private void BegainDrag()
    {
        // 點下去的瞬間關閉Button
        m_ButtonComponent.interactable = false;
        // 產生一個Button
        UITeamBuildOrbDragButton _InstOrbButton = Instantiate(m_OrbOnDragButtonPrefab,
            m_UICamera.ScreenToWorldPoint(Input.mousePosition), Quaternion.identity) as UITeamBuildOrbDragButton;
        _InstOrbButton.m_BelongingButton = this;
        // 這個物件掛在 當前Button的更上層(因為他已經脫離Mask的管理，所以繪畫層會有錯誤。)
        _InstOrbButton.transform.SetParent(m_OnDragParentTransform);
        ScrollRect _ScrollComp = this.transform.parent.parent.GetComponent<ScrollRect>();
        _InstOrbButton.m_BelongingScrollRect = _ScrollComp;
        _ScrollComp.enabled = false;
    }
}
