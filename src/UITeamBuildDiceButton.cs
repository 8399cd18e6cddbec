/*
 * Shows one owned dice in the team-building list and lets a vertical drag pull out a floating
 * copy. Initial must run after m_DiceData is set, since it writes the count text and loads the
 * icon from it. On pointer release, a vertical drag on an interactable button calls BegainDrag,
 * which spawns a UITeamBuildDiceDragButton and disables both this button and the ScrollRect two
 * levels up, and the copy turns them back on when released. A release that is not a drag calls
 * ShowOrbInfo.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Packet;

public class UITeamBuildDiceButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /* ** 以下為編輯器設定參考 ************/
    [Header("Editor Ref.")]
    public Button m_ButtonComponent;
    public Image m_DiceImageComponent;
    public Text m_DiceCountTextComponent;
    public UITeamBuildDiceDragButton m_DiceOnDragButtonPrefab;
    
    /* ** 以下為執行時參考 ****************/
    [Header("Runtime Ref.")]
    public Player m_Player;
    public Camera m_UICamera;
    public RectTransform m_OnDragParentTransform;
    /* ** 以下為執行時參數 ****************/
    [Header("Runtime Param.")]
    public UserItem m_DiceData;

    // --------------------------------
    public void Initial()
    {
        // Codes 300001 and 300002 show an infinity sign; any other code shows its amount, e.g. "x
        // 5" for an amount of 5.
        if (m_DiceData.item_code == 300001 || m_DiceData.item_code == 300002)
        {
            m_DiceCountTextComponent.text = "∞";
        }
        else
        {
            m_DiceCountTextComponent.text = "x " + m_DiceData.item_amount.ToString();
        }
        // 載入圖像
        UnityEngine.Object _Res = ResourceManager.Instance.LoadAsset("UI/Dice/Icon_" + IDConverter.GetStringID(m_DiceData.item_code));
        LoadImageFinAction(_Res);
    }

    // 載入圖像完成
    private void LoadImageFinAction(UnityEngine.Object _Obj)
    {
        // 把圖取到ItemImage上去
        try
        {
            // If the asset is not a GameObject with an Image, the exception is swallowed and the
            // sprite stays as it was.
            m_DiceImageComponent.sprite = ((GameObject)_Obj).GetComponent<Image>().sprite;
        }
        catch { }
    }

    // --------------------------------
    void Awake()
    {
        m_Player = Player.Instance;
        m_UICamera = UIManager.Instance.m_UILobby.m_UICamera;
    }

    // --------------------------------
    // 顯示道具詳細資訊給玩家
    public void ShowOrbInfo()
    {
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
            // Uses the last frame's pointer delta: (2, 9) counts as vertical and starts the copy,
            // while (9, 2) does not and is left to the scroll view.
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
        ShowOrbInfo();
    }

    // 開始拖曳
    private void BegainDrag()
    {
        // 點下去的瞬間關閉Button
        m_ButtonComponent.interactable = false;
        // 產生一個Button
        UITeamBuildDiceDragButton _InstOrbButton = Instantiate(m_DiceOnDragButtonPrefab,
            m_UICamera.ScreenToWorldPoint(Input.mousePosition), Quaternion.identity) as UITeamBuildDiceDragButton;
        _InstOrbButton.m_BelongingButton = this;
        // 這個物件掛在 當前Button的更上層(因為他已經脫離Mask的管理，所以繪畫層會有錯誤。)
        _InstOrbButton.transform.SetParent(m_OnDragParentTransform);
        // Disabling the ScrollRect keeps the list still while the copy moves.
        ScrollRect _ScrollComp = this.transform.parent.parent.GetComponent<ScrollRect>();
        _InstOrbButton.m_BelongingScrollRect = _ScrollComp;
        _ScrollComp.enabled = false;
    }
}
