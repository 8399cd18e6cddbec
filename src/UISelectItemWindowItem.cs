/*
 * One cell of the item selection grid. It shows an owned dice, item or orb with its icon, count
 * and a used label, and it decides whether its button can be pressed. SelectItem writes the cell's
 * code into the current team's dice, item or orb slot, redraws that slot on whichever team panel
 * is linked and closes the window. Holding the pointer for m_Delay seconds instead opens or
 * refills the lobby's product preview for this item. m_UserItemData and the panel links must be
 * set before Initial.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UISelectItemWindowItem : MonoBehaviour, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    #region Editor Params
    [Header("Editor Ref")]
    public Image m_ItemImageComponent;
    public Text m_ItemDisableTextComponent;
    public Text m_ItemCountTextComponent;
    public Button m_ItemButtonComponent;
    [Header("Editor Param.")]
    public float m_Delay = 0.25f;
    #endregion Editor Params

    #region Runtime Params
    [Header("Runtime Ref")]
    public Player m_Player;
    public UISelectTeamPanel m_UISelectTeamPanel;
    public UITeamEditPanel m_UITeamEditPanel;
    public Packet.UserItem m_UserItemData;
    /// <summary>
    /// The hold timer runs only while m_isDown is set; every press restarts it from 0.
    /// </summary>
    private float m_PressTime;
    private bool m_isDown;
    private bool m_isOpenInfo;

    #endregion Runtime Params
    #region Runtime Method
    private void Awake()
    {
        m_Player = MonoSingleton<Player>.Instance;
    }
    private void Update()
    {
        // With m_Delay at 0.25 and 60 fps, the preview opens after about 15 frames of holding.
        // m_isDown is cleared first, so one press opens it only once.
        if (m_isDown)
        {
            m_PressTime += Time.deltaTime;

            if (m_PressTime >= m_Delay)
            {
                m_PressTime = 0;
                m_isDown = false;
                ShowItemInfo();
                MonoSingleton<AudioManager>.Instance.PlayFlowSE(FlowSEList.SE_F_016);
            }
        }
    }
    //----------------------------------------------------------------------------------
    public void Initial()
    {
        if (m_Player == null)
        {
            m_Player = MonoSingleton<Player>.Instance;
        }
        InitialCount();
        InitialImage();
        // Initial always uses the item rule; the window's Show methods later apply the dice or orb
        // rule for those categories.
        RefreshButtonState();

        m_ItemDisableTextComponent.GetComponent<UITextReceiver>().enabled = false;
    }
    //----------------------------------------------------------------------------------

    //----------------------------------------------------------------------------------
    public void RefreshDiceButtonState()
    {
        // Characters 1-2 of the dice ID are compared with characters 3-4 of the captain ID;
        // Substring throws if those IDs are shorter than 3 or 5 characters.
        string strDiceID = IDConverter.GetStringID(m_UserItemData.item_code).Substring(1, 2);
        string strCaptainID = IDConverter.GetStringID(m_Player.m_LocalData.m_CurrentTeam.captain).Substring(3, 2);

        // A dice with '00', or one matching the captain, stays visible; all others are hidden.
        if (strDiceID == "00" || strDiceID == strCaptainID)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }

        // The equipped dice is shown as used and cannot be pressed again.
        if (m_UserItemData.item_code == m_Player.m_LocalData.m_CurrentTeam.dice_code)
        {
            LanguageParser.GetCurrentFont(m_ItemDisableTextComponent);
            m_ItemDisableTextComponent.text = LanguageParser.GetText("ItemUsed");
            m_ItemButtonComponent.interactable = false;
        }
        else
        {
            m_ItemDisableTextComponent.text = string.Empty;
            // A '00' dice stays pressable even at amount 0; any other dice needs a nonzero amount.
            if (strDiceID != "00" && m_UserItemData.item_amount == 0)
            {
                m_ItemButtonComponent.interactable = false;
            }
            else
            {
                m_ItemButtonComponent.interactable = true;
            }
        }
    }
    public void RefreshOrbButtonState()
    {
        // Orbs have no amount check: only the equipped orb is disabled.
        if (m_Player.m_LocalData.m_CurrentTeam.bead_code == m_UserItemData.item_code)
        {
            LanguageParser.GetCurrentFont(m_ItemDisableTextComponent);
            m_ItemDisableTextComponent.text = LanguageParser.GetText("ItemUsed");
            m_ItemButtonComponent.interactable = false;
        }
        else
        {
            m_ItemDisableTextComponent.text = string.Empty;
            m_ItemButtonComponent.interactable = true;
        }
    }
    public void RefreshButtonState()
    {
        // Items are disabled when they are equipped or when their amount is 0.
        if (m_Player.m_LocalData.m_CurrentTeam.item_code == m_UserItemData.item_code)
        {
            LanguageParser.GetCurrentFont(m_ItemDisableTextComponent);
            m_ItemDisableTextComponent.text = LanguageParser.GetText("ItemUsed");
            m_ItemButtonComponent.interactable = false;
        }
        else
        {
            m_ItemDisableTextComponent.text = string.Empty;
            if (m_UserItemData.item_amount == 0)
            {
                m_ItemButtonComponent.interactable = false;
            }
            else
            {
                m_ItemButtonComponent.interactable = true;
            }
        }
    }
    //----------------------------------------------------------------------------------

    //----------------------------------------------------------------------------------
    public void ResetButtonState()
    {
        // Clears the used label and re-enables the button regardless of category.
        m_ItemDisableTextComponent.text = string.Empty;
        m_ItemButtonComponent.interactable = true;
    }
    //----------------------------------------------------------------------------------

    //----------------------------------------------------------------------------------
    private void InitialCount()
    {
        // Orbs show no count, codes 300001 and 300002 show '∞', and all others show 'x ' plus the
        // amount, such as 'x 3'.
        if (m_UserItemData.item_code / 100000 == (int)UserItemType.Orb)
        {
            m_ItemCountTextComponent.text = string.Empty;
            return;
        }
        if (m_UserItemData.item_code == 300001 || m_UserItemData.item_code == 300002)
        {
            m_ItemCountTextComponent.text = "∞";
            return;
        }

        m_ItemCountTextComponent.text = "x " + (m_UserItemData.item_amount);
    }
    //----------------------------------------------------------------------------------
    private void InitialImage()
    {
        // The sprite comes from the linked panel's dictionary, keyed by item code; if both panels
        // are linked, the edit panel's sprite is used.
        if (m_UISelectTeamPanel)
        {
            m_ItemImageComponent.sprite = m_UISelectTeamPanel.m_ItemSpriteDic[m_UserItemData.item_code];
        }
        if (m_UITeamEditPanel)
        {
            m_ItemImageComponent.sprite = m_UITeamEditPanel.m_ItemSpriteDic[m_UserItemData.item_code];
        }
    }
    //----------------------------------------------------------------------------------

    //----------------------------------------------------------------------------------
    public void SelectItem()
    {
        // The category is item_code / 100000 (300001 gives 3); the code goes into the matching
        // team slot, and each linked panel redraws it.
        if (m_UserItemData.item_code / 100000 == (int)UserItemType.Dice)
        {
            m_Player.m_LocalData.m_CurrentTeam.dice_code = m_UserItemData.item_code;
            if (m_UISelectTeamPanel)
            {
                m_UISelectTeamPanel.RefreshDiceImage();
            }
            if (m_UITeamEditPanel)
            {
                m_UITeamEditPanel.RefreshDiceImage();
            }
        }
        if (m_UserItemData.item_code / 100000 == (int)UserItemType.Item)
        {
            m_Player.m_LocalData.m_CurrentTeam.item_code = m_UserItemData.item_code;
            if (m_UISelectTeamPanel)
            {
                m_UISelectTeamPanel.RefreshItemImage();
            }
            if (m_UITeamEditPanel)
            {
                m_UITeamEditPanel.RefreshItemImage();
            }
        }
        if (m_UserItemData.item_code / 100000 == (int)UserItemType.Orb)
        {
            m_Player.m_LocalData.m_CurrentTeam.bead_code = m_UserItemData.item_code;
            if (m_UISelectTeamPanel)
            {
                m_UISelectTeamPanel.RefreshOrbImage();
            }
            if (m_UITeamEditPanel)
            {
                m_UITeamEditPanel.RefreshOrbImage();
            }
        }

        // Closing goes through the linked panel's window reference, which resets every listed
        // cell's button.
        if (m_UISelectTeamPanel)
        {
            m_UISelectTeamPanel.m_UISelectItemWindow.HideWindow();
        }
        if (m_UITeamEditPanel)
        {
            m_UITeamEditPanel.m_UISelectItemWindow.HideWindow();
        }
    }
    //----------------------------------------------------------------------------------

    //----------------------------------------------------------------------------------
    public void ShowItemInfo()
    {
        // One preview is kept on the lobby: the first hold creates it from the commodity page
        // prefab and stores it, and later holds refill it with this item's code.
        if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow == null)
        {
            UIProductPreviewWindow m_UIPreviewWindow = Instantiate((MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/UI/WD_Preview_Commodity") as GameObject).GetComponent<PageCollection>().uIProductPreviewWindowPrefab);

            m_UIPreviewWindow.InitialWindow(m_UserItemData.item_code);
            // After SetParent, local position and scale are reset so the preview sits at the
            // window transform's origin at unit size.
            m_UIPreviewWindow.transform.SetParent(MonoSingleton<UIManager>.Instance.m_UILobby.windowTransform);
            m_UIPreviewWindow.transform.localPosition = Vector3.zero;
            m_UIPreviewWindow.transform.localScale = Vector3.one;
            MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow = m_UIPreviewWindow;
        }
        else
        {
            MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow.InitialWindow(m_UserItemData.item_code);
        }
    }
    //--------------------------------------------------------------------------------------------
    public void OnPointerDown(PointerEventData eventData)
    {
        // A press starts a fresh hold, with the timer at 0.
        m_isDown = true;
        m_isOpenInfo = false;
        m_PressTime = 0;
    }
    //--------------------------------------------------------------------------------------------
    public void OnPointerUp(PointerEventData eventData)
    {
        // Releasing before m_Delay stops the timer, so a short tap never opens the preview.
        m_isDown = false;
    }
    //--------------------------------------------------------------------------------------------
    public void OnPointerExit(PointerEventData eventData)
    {
        // Dragging off the cell also cancels the hold.
        m_isDown = false;
    }
    //--------------------------------------------------------------------------------------------
    #endregion Runtime Method
}
