/*
 * Shows one owned item in the team-building list and lets a vertical drag pull out a floating
 * copy. Initial, called after m_ItemData is set, writes the amount and loads the icon
 * synchronously. On pointer release, a vertical drag on an interactable button calls BegainDrag.
 * That spawns a UITeamBuildItemDragButton and disables this button and the ScrollRect two levels
 * up until the copy is released. A release that is not a drag calls ShowItemInfo, which only logs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Packet;

public class UITeamBuildItemButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /* ** 以下為編輯器設定參考 ************/
    [Header("Editor Ref.")]
    public Button m_ButtonComponent;
    public Image m_ItemImageComponent;
    public Text m_ItemCountTextComponent;
    public UITeamBuildItemDragButton m_ItemOnDragButtonPrefab;
    
    /* ** 以下為執行時參考 ****************/
    [Header("Runtime Ref.")]
    public Camera m_UICamera;
    public RectTransform m_OnDragParentTransform;
    /* ** 以下為執行時參數 ****************/
    [Space(10)]
    public UserItem m_ItemData;

    // --------------------------------
    public void Initial()
    {
        // Every item shows its amount, e.g. "x 3"; there is no infinity case as there is for dice.
        m_ItemCountTextComponent.text = "x " + m_ItemData.item_amount.ToString();
        // 載入圖像
        InitialItemImage();
    }

    // 用來初始
    private void InitialItemImage()
    {
        // The icon path is "UI/Item/Icon_" plus the string ID from IDConverter, and the loaded
        // object must be a GameObject carrying an Image.
        UnityEngine.Object _Res = ResourceManager.Instance.LoadAsset("UI/Item/Icon_" + IDConverter.GetStringID(m_ItemData.item_code));
        InitialItemImageFinAction(_Res);
    }

    // 載入圖像完成
    private void InitialItemImageFinAction(UnityEngine.Object _Obj)
    {
        // 把圖取到ItemImage上去
        m_ItemImageComponent.sprite = ((GameObject)_Obj).GetComponent<Image>().sprite;
    }

    // --------------------------------
    void Awake()
    {
        m_UICamera = UIManager.Instance.m_UILobby.m_UICamera;
    }

    // --------------------------------
    // 顯示道具詳細資訊給玩家
    public void ShowItemInfo()
    {
        Debug.Log("顯示道具資訊?");
    }
    // --------------------------------
    // Pointer事件 : 按下瞬間
    public void OnPointerDown(PointerEventData _EventData)
    {

    }
    // Pointer事件 : 放開瞬間
    public void OnPointerUp(PointerEventData _EventData)
    {
        // 如果是因為拖曳而放開
        if (_EventData.dragging)
        {
            // 垂直拖曳時才開始拖
            Vector2 _DeltaValue = _EventData.delta;
            // Vertical only: a delta of (1, 8) starts the copy, while (8, 1) is left to the scroll
            // view.
            if (Mathf.Abs(_DeltaValue.x) < Mathf.Abs(_EventData.delta.y))
            {
                if (m_ButtonComponent.interactable)
                {
                    // 開始拖曳
                    BegainDrag();
                }
                return;
            }
        }        

        // 如果都不是拖曳，那他只有可能是擊按了
        if (_EventData.dragging)
            return;

        // 顯示道具資訊
        ShowItemInfo();
    }

    // 開始拖曳
    private void BegainDrag()
    {
        // 點下去的瞬間關閉Button
        m_ButtonComponent.interactable = false;
        // 產生一個Button
        UITeamBuildItemDragButton _InstItemButton = Instantiate(m_ItemOnDragButtonPrefab,
            m_UICamera.ScreenToWorldPoint(Input.mousePosition), Quaternion.identity) as UITeamBuildItemDragButton;
        // The copy uses this link to read m_ItemData and to re-enable this button after a missed
        // drop.
        _InstItemButton.m_BelongingButton = this;
        // 這個物件掛在 當前Button的更上層(因為他已經脫離Mask的管理，所以繪畫層會有錯誤。)
        _InstItemButton.transform.SetParent(m_OnDragParentTransform);
        // 取得Scroll Rect Component
        ScrollRect _ScrollComp = this.transform.parent.parent.GetComponent<ScrollRect>();
        _InstItemButton.m_BelongingScrollRect = _ScrollComp;
        // 關閉他的拖曳功能
        _ScrollComp.enabled = false;
    }
}
