/*
 * Builds and runs the lobby shop screen. Initial reads the cached product list and keeps products
 * whose sale window contains the current UTC time. It creates a button for each under one of six
 * category grids, but holds back store-priced products for this build's platform until the in-app
 * purchase listing returns. The Switch and Set methods show one grid, turn on one toggle and
 * record the tab in the stage manager's shop index, so the next Initial opens there.
 * RefreshProductData checks the server shop version, downloads products only when it differs, then
 * rebuilds through Release and Initial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Linq;
using System;

public class UIShopPanel : MonoBehaviour
{
    [Header("Runtime Ref.")]
    public DataCenter m_DataCenter;
    public SceneLobbyShopPanel m_SceneLobbyShopPanel;
    [Header("Runtime Param.")]
    private FirstPageEnumLList _firstPage;


    [Header("Editor Ref.")]
    public RectTransform m_MonsterGridRectTransform;
    public RectTransform m_EmeraldGridRectTransform;
    public RectTransform m_GoldGridRectTransform;
    public RectTransform m_DiceGridRectTransform;
    public RectTransform m_ItemGridRectTransform;
    public RectTransform m_HotGridRectTransform;
    [Space(10)]
    public Toggle m_MonsterToggle;
    public Toggle m_EmeraldToggle;
    public Toggle m_GoldToggle;
    public Toggle m_DiceToggle;
    public Toggle m_ItemToggle;
    public Toggle m_HotToggle;
    [Space(10)]
    public Text m_GoldTextComponent;
    public Text m_EmeraldTextComponent;
    [Space(10)]
    public Animator m_DicePreviewWindow;
    [Space(10)]
    public UIProductButton m_ProductButtonPrefab;
    public UIProductButton m_CashProductButtonPrefab;
    public UIProductButton m_EmeraldProductButtonPrefab;

    /// <summary>
    /// While either preview list holds a window, Update does not leave the shop on Escape.
    /// </summary>
    public List<UIProductPreviewWindow> proPreviewWindowList = new List<UIProductPreviewWindow>();
    public List<UIPresentPreviewWindow> prePreviewWindowList = new List<UIPresentPreviewWindow>();
    /// <summary>
    /// True only while Initial selects the opening tab, so the tab sound is not played then.
    /// </summary>
    private bool m_isStopPlaySound = false;
    /// <summary>
    /// Identifiers and data of the products held back for the store listing, in matching order.
    /// Initial fills them and a successful IAPGetAllProductList empties them.
    /// </summary>
    private List<string> m_ProductIds = new List<string>();
    private List<DataCenter.ProductData> m_ProductPacket = new List<DataCenter.ProductData>();
    /// <summary>
    /// Initial sets this false and ShopEnd sets it true, so Escape in Update ends the shop only
    /// once per opening.
    /// </summary>
    private bool m_isBackToLobby = true;

    public FirstPageEnumLList firstPage
    {
        get
        {
            return _firstPage;
        }

        set
        {
            _firstPage = value;
        }
    }

    /// <summary>
    /// Escape counts only after the lobby page change has finished, with no preview window open and
    /// the shop not already ended. Then the buttons are destroyed and the lobby returns to the main
    /// menu.
    /// </summary>
    void Update()
    {
        if (MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete())
        {
            if (proPreviewWindowList.Count > 0 || prePreviewWindowList.Count > 0)
            {
                if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                {
                }
            }
            else
            {
                if (!m_isBackToLobby && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                {
                    Release();
                    ShopEnd();
                }
            }
        }
    }

    /// <summary>
    /// Every call instantiates a new set of buttons under the grids, so a repeat call must come
    /// after Release, as RefreshProductIcon and the version check do.
    /// </summary>
    public void Initial()
    {
        m_isBackToLobby = false;

        m_DataCenter = MonoSingleton<DataCenter>.Instance;
        // A store receipt saved but not yet answered by the server is sent again first.
        m_DataCenter.IsBuyFlowOK();
        m_SceneLobbyShopPanel = MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_ShopPanel;

        m_GoldTextComponent.text = MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold.ToString();
        // The emerald label shows both emerald balances added together; for example, 30 account
        // and 5 official emeralds show 35.
        m_EmeraldTextComponent.text = (MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald + MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald).ToString();

        // Either of the two listed bundle identifiers picks its platform. Any other identifier
        // keeps GooglePlay_TW, which decides which cash products are queried.
        string bundleIdentifier = Application.bundleIdentifier;
        UIShopPanel.PlatformType platformType = PlatformType.GooglePlay_TW;
        if (bundleIdentifier == "com.teldatia.oz.zhtw")
        {
            platformType = PlatformType.GooglePlay_TW;
        }
        if (bundleIdentifier == "com.teldatia.oz.zhen")
        {
            platformType = PlatformType.GooglePlay_EN;
        }
        // Clearing here drops products held back by an earlier call whose store listing failed.
        m_ProductIds.Clear();
        m_ProductPacket.Clear();

        foreach (DataCenter.ProductData pData in m_DataCenter.m_ProductList)
        {
            // Both bounds are strict, so a product is hidden at exactly its start or end time.
            // Products outside the window get no button at all.
            if (System.DateTime.UtcNow > pData.StartDate && System.DateTime.UtcNow < pData.EndDate)
            {
                switch (pData.m_MainProduct.product_type)
                {
                    // Cash products for another platform are skipped. Matching ones get their
                    // button only after the store listing succeeds.
                    case (int)Packet.productConfig.PRODUCT_TYPE_CASH:
                        if (pData.m_MainProduct.platform_type == (int)platformType)
                        {
                            m_ProductIds.Add(pData.m_MainProduct.identifier);
                            m_ProductPacket.Add(pData);
                        }
                        break;

                    // Emerald-priced currency products use the emerald button prefab but are
                    // placed in the gold grid.
                    case (int)Packet.productConfig.PRODUCT_TYPE_EMRCPURCHASE:
                        UIProductButton currencyButton = Instantiate<UIProductButton>(m_EmeraldProductButtonPrefab);
                        currencyButton.m_UIShopPanel = this;
                        currencyButton.m_ProductData = pData;
                        // Panel and product data are assigned before the button's Initial so it
                        // can read them. Scale and position are reset because SetParent keeps the
                        // world transform by default.
                        currencyButton.transform.SetParent(m_GoldGridRectTransform);
                        currencyButton.transform.localScale = Vector3.one;
                        currencyButton.transform.localPosition = Vector3.zero;
                        currencyButton.Initial();
                        break;

                    case (int)Packet.productConfig.PRODUCT_TYPE_TELDATIA:
                        UIProductButton teldatiaDiceButton = Instantiate<UIProductButton>(m_ProductButtonPrefab);
                        teldatiaDiceButton.m_UIShopPanel = this;
                        teldatiaDiceButton.m_ProductData = pData;
                        teldatiaDiceButton.transform.SetParent(m_DiceGridRectTransform);
                        teldatiaDiceButton.transform.localScale = Vector3.one;
                        teldatiaDiceButton.transform.localPosition = Vector3.zero;
                        teldatiaDiceButton.Initial();
                        break;

                    case (int)Packet.productConfig.PRODUCT_TYPE_PACKAGE:
                        UIProductButton packageButton = Instantiate<UIProductButton>(m_ProductButtonPrefab);
                        packageButton.m_UIShopPanel = this;
                        packageButton.m_ProductData = pData;
                        packageButton.transform.SetParent(m_ItemGridRectTransform);
                        packageButton.transform.localScale = Vector3.one;
                        packageButton.transform.localPosition = Vector3.zero;
                        packageButton.Initial();
                        break;

                    case (int)Packet.productConfig.PRODUCT_TYPE_HOT:
                        // Hot products with currency 3 or 4 take the cash path and wait for the
                        // store listing, and only when their platform matches. Any other currency
                        // gets a hot-grid button at once.
                        if (pData.m_MainProduct.currency == 3 || pData.m_MainProduct.currency == 4)
                        {
                            if (pData.m_MainProduct.platform_type == (int)platformType)
                            {
                                m_ProductIds.Add(pData.m_MainProduct.identifier);
                                m_ProductPacket.Add(pData);
                            }
                        }
                        else
                        {
                            UIProductButton hotButton = Instantiate<UIProductButton>(m_ProductButtonPrefab);
                            hotButton.m_UIShopPanel = this;
                            hotButton.m_ProductData = pData;
                            hotButton.transform.SetParent(m_HotGridRectTransform);
                            hotButton.transform.localScale = Vector3.one;
                            hotButton.transform.localPosition = Vector3.zero;
                            hotButton.Initial();
                        }
                        break;

                    case (int)Packet.productConfig.PRODUCT_TYPE_CHARACTER:
                        UIProductButton characterButton = Instantiate<UIProductButton>(m_ProductButtonPrefab);
                        characterButton.m_UIShopPanel = this;
                        characterButton.m_ProductData = pData;
                        characterButton.transform.SetParent(m_MonsterGridRectTransform);
                        characterButton.transform.localScale = Vector3.one;
                        characterButton.transform.localPosition = Vector3.zero;
                        characterButton.Initial();
                        break;
                }
            }
        }

        // The store query is sent even when no identifiers were collected. Its callback adds the
        // held-back buttons.
        SocketNetManager.Instance.m_IAPManager.GetAllProductList(m_ProductIds.ToArray(), IAPGetAllProductList);

        // A remembered shop index from 0 to 6 picks the opening tab; any other value opens
        // Emerald. For example, index 5 opens Dice and index 9 opens Emerald.
        if (MonoSingleton<StageManager>.Instance.m_ShopIndex >= (int)UIShopPanel.FirstPageEnumLList.None && MonoSingleton<StageManager>.Instance.m_ShopIndex <= (int)UIShopPanel.FirstPageEnumLList.Hot)
        {
            firstPage = (UIShopPanel.FirstPageEnumLList)MonoSingleton<StageManager>.Instance.m_ShopIndex;
        }
        else
        {
            firstPage = UIShopPanel.FirstPageEnumLList.Emerald;
        }

        // Each Switch runs before its Set, so the Switch method's sound-and-index branch sees the
        // toggle's state from before this call. This flag mutes the sound in that branch.
        m_isStopPlaySound = true;
        switch (firstPage)
        {
            case UIShopPanel.FirstPageEnumLList.None:
            case UIShopPanel.FirstPageEnumLList.Emerald:
                SwitchToEmeraldGrid();
                SetEmeraldToggle();
                break;
            case UIShopPanel.FirstPageEnumLList.Item:
                SwitchToItemGrid();
                SetItemToggle();
                break;
            case UIShopPanel.FirstPageEnumLList.Monster:
                SwitchToMonsterGrid();
                SetMonsterToggle();
                break;
            case UIShopPanel.FirstPageEnumLList.Gold:
                SwitchToGoldGrid();
                SetGoldToggle();
                break;
            case UIShopPanel.FirstPageEnumLList.Dice:
                SwitchToDiceGrid();
                SetDiceToggle();
                break;
            case UIShopPanel.FirstPageEnumLList.Hot:
                SwitchToHotGrid();
                SetHotToggle();
                break;
        }

        // The request is used once. The stage manager's shop index still holds the tab for the
        // next opening.
        firstPage = UIShopPanel.FirstPageEnumLList.None;
        m_isStopPlaySound = false;
    }

    /// <summary>
    /// Only entries kept by Initial reach this list, so only the CASH and HOT cases are expected.
    /// On failure the lists stay filled until the next Initial clears them, and the purchase
    /// service is restarted.
    /// </summary>
    void IAPGetAllProductList(bool result)
    {
        Debug.Log("(UIShopPanel) IAP Get All List : " + result);

        if (result)
        {
            // Buttons are added in the order the products were collected, which follows the cached
            // product list.
            for (int i = 0; i < m_ProductPacket.Count; ++i)
            {
                switch (m_ProductPacket[i].m_MainProduct.product_type)
                {
                    case (int)Packet.productConfig.PRODUCT_TYPE_CASH:
                        UIProductButton cashButton = Instantiate<UIProductButton>(m_CashProductButtonPrefab);
                        cashButton.m_UIShopPanel = this;
                        cashButton.m_ProductData = m_ProductPacket[i];
                        cashButton.transform.SetParent(m_EmeraldGridRectTransform);
                        cashButton.transform.localScale = Vector3.one;
                        cashButton.transform.localPosition = Vector3.zero;
                        cashButton.Initial();
                        break;

                    case (int)Packet.productConfig.PRODUCT_TYPE_HOT:
                        UIProductButton hotButton = Instantiate<UIProductButton>(m_ProductButtonPrefab);
                        hotButton.m_UIShopPanel = this;
                        hotButton.m_ProductData = m_ProductPacket[i];
                        hotButton.transform.SetParent(m_HotGridRectTransform);
                        hotButton.transform.localScale = Vector3.one;
                        hotButton.transform.localPosition = Vector3.zero;
                        hotButton.Initial();
                        break;

                    default:
                        Debug.Log("參數無效");
                        break;
                }
            }
            m_ProductIds.Clear();
            m_ProductPacket.Clear();
        }
        else
        {
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("GetProductListFail"), false);
            MonoSingleton<SocketNetManager>.Instance.IAPRestart();
        }
    }
    
    /// <summary>
    /// Unity destroys objects at the end of the frame. When Initial follows in the same call, old
    /// and new buttons are both children of the grids until then.
    /// </summary>
    public void Release()
    {
        foreach (Transform childObject in m_DiceGridRectTransform)
        {
            Destroy(childObject.gameObject);
        }
        foreach (Transform childObject in m_EmeraldGridRectTransform)
        {
            Destroy(childObject.gameObject);
        }
        foreach (Transform childObject in m_GoldGridRectTransform)
        {
            Destroy(childObject.gameObject);
        }
        foreach (Transform childObject in m_HotGridRectTransform)
        {
            Destroy(childObject.gameObject);
        }
        foreach (Transform childObject in m_ItemGridRectTransform)
        {
            Destroy(childObject.gameObject);
        }
        foreach (Transform childObject in m_MonsterGridRectTransform)
        {
            Destroy(childObject.gameObject);
        }
    }

    public void ShopEnd()
    {
        m_isBackToLobby = true;
        // The flag is set before the phase change, so Escape in Update cannot trigger ShopEnd
        // again.
        MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToMainMenuFromShop();
    }

    /// <summary>
    /// Each grid's parent object is shown or hidden, so the grid and its container switch together.
    /// Sound and shop index are written only when the emerald toggle is already on. Unlike the
    /// other tabs, no flow event is sent here.
    /// </summary>
    public void SwitchToEmeraldGrid()
    {
        m_GoldGridRectTransform.parent.gameObject.SetActive(false);
        m_ItemGridRectTransform.parent.gameObject.SetActive(false);
        m_HotGridRectTransform.parent.gameObject.SetActive(false);
        m_DiceGridRectTransform.parent.gameObject.SetActive(false);
        m_MonsterGridRectTransform.parent.gameObject.SetActive(false);
        m_EmeraldGridRectTransform.parent.gameObject.SetActive(true);

        if (m_EmeraldToggle.isOn)
        {
            if (!m_isStopPlaySound)
            {
                MonoSingleton<AudioManager>.Instance.PlayFlowSE(17); //台技子音效
            }
            
            MonoSingleton<StageManager>.Instance.m_ShopIndex = (int)UIShopPanel.FirstPageEnumLList.Emerald;
        }
    }

    /// <summary>
    /// The other toggles are turned off first and this one last, which leaves exactly one of the
    /// six on.
    /// </summary>
    public void SetEmeraldToggle()
    {
        m_GoldToggle.isOn = false;
        m_DiceToggle.isOn = false;
        m_ItemToggle.isOn = false;
        m_HotToggle.isOn = false;
        m_MonsterToggle.isOn = false;
        m_EmeraldToggle.isOn = true;
    }

    /// <summary>
    /// Same pattern as the emerald tab, plus a flow event whenever the gold toggle is on while
    /// switching.
    /// </summary>
    public void SwitchToGoldGrid()
    {
        m_EmeraldGridRectTransform.parent.gameObject.SetActive(false);
        m_ItemGridRectTransform.parent.gameObject.SetActive(false);
        m_DiceGridRectTransform.parent.gameObject.SetActive(false);
        m_HotGridRectTransform.parent.gameObject.SetActive(false);
        m_MonsterGridRectTransform.parent.gameObject.SetActive(false);
        m_GoldGridRectTransform.parent.gameObject.SetActive(true);

        if (m_GoldToggle.isOn)
        {
            if (!m_isStopPlaySound)
            {
                MonoSingleton<AudioManager>.Instance.PlayFlowSE(17); //台技子音效
            }

            MonoSingleton<StageManager>.Instance.m_ShopIndex = (int)UIShopPanel.FirstPageEnumLList.Gold;

            // [BI] 玩家進入選擇商店(金幣)
            MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.SelectShopGold);
        }
    }

    /// <summary>
    /// Same single-toggle rule as SetEmeraldToggle, leaving only gold on.
    /// </summary>
    public void SetGoldToggle()
    {
        m_EmeraldToggle.isOn = false;
        m_DiceToggle.isOn = false;
        m_ItemToggle.isOn = false;
        m_HotToggle.isOn = false;
        m_MonsterToggle.isOn = false;
        m_GoldToggle.isOn = true;
    }

    /// <summary>
    /// Same pattern as the emerald tab, with the dice flow event sent only when its toggle is on.
    /// </summary>
    public void SwitchToDiceGrid()
    {
        m_EmeraldGridRectTransform.parent.gameObject.SetActive(false);
        m_GoldGridRectTransform.parent.gameObject.SetActive(false);
        m_ItemGridRectTransform.parent.gameObject.SetActive(false);
        m_HotGridRectTransform.parent.gameObject.SetActive(false);
        m_MonsterGridRectTransform.parent.gameObject.SetActive(false);
        m_DiceGridRectTransform.parent.gameObject.SetActive(true);

        if (m_DiceToggle.isOn)
        {
            if (!m_isStopPlaySound)
            {
                MonoSingleton<AudioManager>.Instance.PlayFlowSE(17); //台技子音效
            }

            MonoSingleton<StageManager>.Instance.m_ShopIndex = (int)UIShopPanel.FirstPageEnumLList.Dice;

            // [BI] 玩家進入選擇商店(骰子)
            MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.SelectShopDice);
        }
    }

    public void SetDiceToggle()
    {
        m_EmeraldToggle.isOn = false;
        m_ItemToggle.isOn = false;
        m_HotToggle.isOn = false;
        m_MonsterToggle.isOn = false;
        m_GoldToggle.isOn = false;
        m_DiceToggle.isOn = true;
    }

    /// <summary>
    /// Same pattern as the emerald tab, with the item flow event.
    /// </summary>
    public void SwitchToItemGrid()
    {
        m_EmeraldGridRectTransform.parent.gameObject.SetActive(false);
        m_GoldGridRectTransform.parent.gameObject.SetActive(false);
        m_DiceGridRectTransform.parent.gameObject.SetActive(false);
        m_HotGridRectTransform.parent.gameObject.SetActive(false);
        m_MonsterGridRectTransform.parent.gameObject.SetActive(false);
        m_ItemGridRectTransform.parent.gameObject.SetActive(true);

        if (m_ItemToggle.isOn)
        {
            if (!m_isStopPlaySound)
            {
                MonoSingleton<AudioManager>.Instance.PlayFlowSE(17); //台技子音效
            }

            MonoSingleton<StageManager>.Instance.m_ShopIndex = (int)UIShopPanel.FirstPageEnumLList.Item;

            // [BI] 玩家進入選擇商店(道具)
            MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.SelectShopItem);
        }
    }

    public void SetItemToggle()
    {
        m_EmeraldToggle.isOn = false;
        m_DiceToggle.isOn = false;
        m_HotToggle.isOn = false;
        m_MonsterToggle.isOn = false;
        m_GoldToggle.isOn = false;
        m_ItemToggle.isOn = true;
    }

    /// <summary>
    /// Same pattern as the emerald tab, with the hot flow event.
    /// </summary>
    public void SwitchToHotGrid()
    {
        m_EmeraldGridRectTransform.parent.gameObject.SetActive(false);
        m_GoldGridRectTransform.parent.gameObject.SetActive(false);
        m_ItemGridRectTransform.parent.gameObject.SetActive(false);
        m_DiceGridRectTransform.parent.gameObject.SetActive(false);
        m_MonsterGridRectTransform.parent.gameObject.SetActive(false);
        m_HotGridRectTransform.parent.gameObject.SetActive(true);

        if (m_HotToggle.isOn)
        {
            if (!m_isStopPlaySound)
            {
                MonoSingleton<AudioManager>.Instance.PlayFlowSE(17); //台技子音效
            }
            
            MonoSingleton<StageManager>.Instance.m_ShopIndex = (int)UIShopPanel.FirstPageEnumLList.Hot;

            // [BI] 玩家進入選擇商店(HOT商品)
            MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.SelectShopHot);
        }
    }

    public void SetHotToggle()
    {
        m_EmeraldToggle.isOn = false;
        m_DiceToggle.isOn = false;
        m_ItemToggle.isOn = false;
        m_MonsterToggle.isOn = false;
        m_GoldToggle.isOn = false;
        m_HotToggle.isOn = true;
    }

    /// <summary>
    /// Same pattern as the emerald tab, with the pet flow event for the monster grid.
    /// </summary>
    public void SwitchToMonsterGrid()
    {
        m_EmeraldGridRectTransform.parent.gameObject.SetActive(false);
        m_GoldGridRectTransform.parent.gameObject.SetActive(false);
        m_ItemGridRectTransform.parent.gameObject.SetActive(false);
        m_DiceGridRectTransform.parent.gameObject.SetActive(false);
        m_HotGridRectTransform.parent.gameObject.SetActive(false);
        m_MonsterGridRectTransform.parent.gameObject.SetActive(true);

        if (m_MonsterToggle.isOn)
        {
            if (!m_isStopPlaySound)
            {
                MonoSingleton<AudioManager>.Instance.PlayFlowSE(17); //台技子音效
            }

            MonoSingleton<StageManager>.Instance.m_ShopIndex = (int)UIShopPanel.FirstPageEnumLList.Monster;

            // [BI] 玩家進入選擇商店(寵物)
            MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.SelectShopPet);
        }
    }

    public void SetMonsterToggle()
    {
        m_EmeraldToggle.isOn = false;
        m_DiceToggle.isOn = false;
        m_ItemToggle.isOn = false;
        m_HotToggle.isOn = false;
        m_GoldToggle.isOn = false;
        m_MonsterToggle.isOn = true;
    }

    /// <summary>
    /// Starts a two-step refresh: a version request guarded by an 8 second timer, then, if needed,
    /// a data request with its own timer. The string passed to Invoke, IsInvoking and CancelInvoke
    /// must match the timeout method's name exactly.
    /// </summary>
    public void RefreshProductData()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"));
        Invoke("RequestShopVerTimeoutAction", 8.0f);
        MonoSingleton<SocketNetManager>.Instance.RequestShopVersion(RequestShopVerReaction);
    }
    private void RequestShopVerReaction(Packet.ShoppingMallVersionRes _respPak)
    {
        // A reply that arrives after the timer has fired finds nothing invoking and is ignored.
        // The timeout has already disconnected and shown the failure.
        if (IsInvoking("RequestShopVerTimeoutAction"))
        {
            CancelInvoke("RequestShopVerTimeoutAction");
            // Any status other than 1 hides the small loading and shows a connect failure message.
            if (_respPak.status_code == 1)
            {
                // A matching version means the cached list is current, so the panel is rebuilt
                // without downloading.
                if (m_DataCenter.m_LocalShopVersion == _respPak.version_id)
                {
                    MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
                    firstPage = UIShopPanel.FirstPageEnumLList.None;
                    Release();
                    Initial();
                }
                else
                {
                    // The server version is copied to the local one only after the data arrives. A
                    // failed download therefore leaves the two different, and the next refresh
                    // fetches again. The small loading stays shown until the data reply hides it.
                    m_DataCenter.m_ServerShopVersion = _respPak.version_id;
                    RequestShopData();
                }
            }
            else
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
            }
        }
    }
    private void RequestShopVerTimeoutAction()
    {
        //取得商店版本號逾時，斷與server的連線
        MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
    }

    private void RequestShopData()
    {
        Invoke("RequestShopDataTimeoutAction", 8.0f);
        MonoSingleton<SocketNetManager>.Instance.RequestShopData(RequestShopDataReaction);
    }
    private void RequestShopDataReaction(Packet.ProductListRes _respPak)
    {
        if (IsInvoking("RequestShopDataTimeoutAction"))
        {
            CancelInvoke("RequestShopDataTimeoutAction");
            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
            
            if (_respPak.status_code == 1) 
            {
                // The list is cleared only after a successful status, so a failure keeps the
                // previous products.
                m_DataCenter.m_ProductList.Clear();

                // Products whose belong is 0 or below are main products, added in sequence order.
                IEnumerable<Packet.product> mainProducts = _respPak.product.Where(x => x.belong <= 0).OrderBy(y => y.sequence);
                foreach (var mainProduct in mainProducts)
                {
                    m_DataCenter.m_ProductList.Add(new DataCenter.ProductData { m_MainProduct = mainProduct });
                }

                // Each sub product is added to every main product whose product_sid equals its
                // belong, and one with no match is dropped. For example, a sub product with belong
                // 12 joins main product 12's list.
                IEnumerable<Packet.product> subProducts = _respPak.product.Where(x => x.belong > 0).OrderBy(y => y.sequence);
                foreach (var subProduct in subProducts)
                {
                    Packet.product _IncomeProductData = subProduct;
                    m_DataCenter.m_ProductList.Where(x => x.m_MainProduct.product_sid == _IncomeProductData.belong).ToList().ForEach(y => { y.m_BelongProduct.Add(_IncomeProductData); });
                }

                // Recording the version only after the list is rebuilt keeps local and server
                // versions equal only when the cache really holds that version's data.
                m_DataCenter.m_LocalShopVersion = m_DataCenter.m_ServerShopVersion;
                RefreshProductIcon();
            }
            else 
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
            }
        }
    }
    private void RequestShopDataTimeoutAction()
    {
        //取得商店資料逾時，斷與server的連線
        MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
    }

    /// <summary>
    /// Same rebuild as the matching-version path. The small loading was already hidden in
    /// RequestShopDataReaction.
    /// </summary>
    private void RefreshProductIcon()
    {
        firstPage = UIShopPanel.FirstPageEnumLList.None;
        Release();
        Initial();
    }
    /// <summary>
    /// The values match the shop index range checked in Initial. None and Emerald both open the
    /// emerald grid.
    /// </summary>
    public enum FirstPageEnumLList
    {
        None = 0,
        Emerald = 1,
        Item = 2,
        Monster = 3,
        Gold = 4,
        Dice = 5,
        Hot = 6
    }
    /// <summary>
    /// Compared as an int with each product's platform_type, so member order fixes the numbers; for
    /// example, GooglePlay_TW is 3 and GooglePlay_EN is 4.
    /// </summary>
    public enum PlatformType
    {
        PlatformType_None,
        AppleStore_TW,
        AppleStore_EN,
        GooglePlay_TW,
        GooglePlay_EN,
        PlatformType_Max
    }
}
