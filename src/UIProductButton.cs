using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Packet;
using System.Collections.Generic;
using System;

public class UIProductButton : MonoBehaviour {
    [Header("Runtime Ref.")]
    public Player m_Player;
    public UILoading m_UILoading;
    [Space(10)]
    public DataCenter.ProductData m_ProductData;
    public UIShopPanel m_UIShopPanel;

    [Header("Runtime Param.")]
    public string m_ProductCurrency;
    public float m_ProductRealPrice;
    public string cashPriceString;

    [Header("Editor Ref.")]
    public RectTransform rectTransform;
    public Button productButtonComponent;
    public Image m_ProductImageComponent;
    public Text m_GoldPriceTextComponent;
    public Text m_EmeraldPriceTextComponent;
    public Text m_CashPriceTextComponent;
    public Text m_CountTextComponent;
    [Space(10)]
    public GameObject lockedMark;
    public GameObject limitedTimeSaleMark;
    public GameObject limitedPurchaseMark;
    public GameObject newProductMark;
    public GameObject specialSaleMark;
    public GameObject m_SoldOutMark;
    [Space(10)]
    public UIProductPreviewWindow monsterPreviewWindowPrefab;
    public UIGetDupeCharWindow uIGetDupeCharWindowPrefab;

    private int m_WaitConnectCount = 0;
    private bool m_isReceivePurchaseResult = false;
    private List<GashaponRes> waitShowGachaResult = new List<GashaponRes>();
    private string m_Signature = string.Empty;
    private string m_OriginalJson = string.Empty;

    #region Runtime

    void Awake() {
        m_Player = MonoSingleton<Player>.Instance;
        m_UILoading = MonoSingleton<UIManager>.Instance.m_UILoading;
    }

    public void Initial() {
        InitialProductPrice();
        InitialProductImage();
        InitialProductCount();
        RefreshProductState();
        InitTheReactionOfPurchased();
    }

    void InitialProductCount() {
        // Gold and gem tiles always show their count. Other products show it only when more than
        // one.
        m_CountTextComponent.text = "x" + m_ProductData.m_MainProduct.item_amount.ToString();
        if (m_ProductData.m_MainProduct.item_type == (int)ItemType.Gold || m_ProductData.m_MainProduct.item_type == (int)ItemType.Emerald) {
            m_CountTextComponent.gameObject.SetActive(true);
        } else {
            m_CountTextComponent.gameObject.SetActive(m_ProductData.m_MainProduct.item_amount > 1);
        }

    }

    void InitialProductPrice() {
        switch ((ItemCurrency)m_ProductData.m_MainProduct.currency) {
            case ItemCurrency.Gold:
                m_GoldPriceTextComponent.text = m_ProductData.m_MainProduct.price.ToString();
                m_GoldPriceTextComponent.gameObject.SetActive(true);
                break;
            case ItemCurrency.Emerald:
                m_EmeraldPriceTextComponent.text = m_ProductData.m_MainProduct.price.ToString();
                m_EmeraldPriceTextComponent.gameObject.SetActive(true);
                break;
            case ItemCurrency.CashTWD:
                MonoSingleton<SocketNetManager>.Instance.m_IAPManager.GetProductCurrency(m_ProductData.m_MainProduct.identifier, IAPGetProductCurrency);
                break;
            case ItemCurrency.CashUSD:
                MonoSingleton<SocketNetManager>.Instance.m_IAPManager.GetProductCurrency(m_ProductData.m_MainProduct.identifier, IAPGetProductCurrency);
                break;
        }
    }

    /// <summary>
    /// The price is always labelled TWD with the catalogue price cast to int, whatever the store
    /// reports. Only the store's formatted string is shown.
    /// </summary>
    void IAPGetProductCurrency(bool result, string priceCurrncy, string price, string format) {
        if (result) {
            // Casting to int drops any fraction. For example, a price of 4.99 becomes 4.
            m_ProductRealPrice = (int)m_ProductData.m_MainProduct.price;
            m_ProductCurrency = "TWD";
            m_CashPriceTextComponent.text = string.Empty + format;
            cashPriceString = string.Empty + format;
            m_CashPriceTextComponent.gameObject.SetActive(true);
        }
    }

    void InitialProductImage() {

        // Gold and gem tiles keep the icon assigned in the editor.
        if (m_ProductData.m_MainProduct.item_type == (int)ItemType.Gold || m_ProductData.m_MainProduct.item_type == (int)ItemType.Emerald) {
            return;
        }

        string ProductImageURL = string.Empty;

        switch ((ItemType)m_ProductData.m_MainProduct.item_type) {

            case ItemType.Character:
                ProductImageURL = "UI/Character/Icon/Hero/Icon_" + (IDConverter.GetStringID(m_ProductData.m_MainProduct.item_code));
                break;
            case ItemType.Monster:
                ProductImageURL = "UI/Character/Icon/Monster/Icon_" + (IDConverter.GetStringID(m_ProductData.m_MainProduct.item_code));
                break;
            case ItemType.Dice:
                ProductImageURL = "UI/Dice/Icon_" + (IDConverter.GetStringID(m_ProductData.m_MainProduct.item_code));
                break;
            case ItemType.Item:
                ProductImageURL = "UI/Item/Icon_" + (IDConverter.GetStringID(m_ProductData.m_MainProduct.item_code));
                break;
            case ItemType.Orb:
                ProductImageURL = "UI/Orb/Icon_" + (IDConverter.GetStringID(m_ProductData.m_MainProduct.item_code));
                break;
            case ItemType.Box:
                ProductImageURL = "UI/Box/Icon_" + (IDConverter.GetStringID(m_ProductData.m_MainProduct.item_code));
                break;
        }

        // If the asset fails to load, or has no Image component, the icon is cleared instead of
        // throwing.
        try {
            if (m_ProductData.m_MainProduct.item_type != (int)ItemType.Gold && m_ProductData.m_MainProduct.item_type != (int)ItemType.Emerald) {
                var productImageBase = MonoSingleton<ResourceManager>.Instance.LoadAsset(ProductImageURL) as GameObject;
                m_ProductImageComponent.sprite = productImageBase.GetComponent<Image>().sprite;
            }
        } catch (Exception) {
            m_ProductImageComponent.sprite = null;
        }
    }


    void RefreshProductState() {
        switch ((ItemStatusType)m_ProductData.m_MainProduct.status) {

            case ItemStatusType.NotForSale:
                productButtonComponent.interactable = false;
                if (lockedMark) {
                    // The status marks appear only while stock remains. At limit_number 0 the
                    // sold-out mark is shown instead.
                    lockedMark.SetActive(m_ProductData.m_MainProduct.limit_number == 0 ? false : true);
                }
                break;
            case ItemStatusType.OnSale:
                //none
                break;
            case ItemStatusType.LimtedTimeOnSale:
                if (limitedTimeSaleMark) {
                    limitedTimeSaleMark.SetActive(m_ProductData.m_MainProduct.limit_number == 0 ? false : true);
                }
                break;
            case ItemStatusType.NewProduct:
                if (newProductMark) {
                    newProductMark.SetActive(m_ProductData.m_MainProduct.limit_number == 0 ? false : true);
                }
                break;
            case ItemStatusType.SpecialSale:
                if (specialSaleMark) {
                    specialSaleMark.SetActive(m_ProductData.m_MainProduct.limit_number == 0 ? false : true);
                }
                break;
        }


        RefreshProductPurchaseLimit();
    }

    private void InitTheReactionOfPurchased() {
        // The socket manager holds one handler, so the last tile to initialise receives
        // farm-unlock replies.
        MonoSingleton<SocketNetManager>.Instance.RequestUnlockFarmReaction = this.unlockTree;
    }

    void RefreshProductPurchaseLimit() {
        if (m_SoldOutMark) {
            m_SoldOutMark.SetActive(m_ProductData.m_MainProduct.limit_number == 0 ? true : false);
        }
        // A product is buyable only when it has stock left (not zero; a negative value never sells
        // out) and its status is not NotForSale. This overrides the interactable value set in
        // RefreshProductState.
        productButtonComponent.interactable = (m_ProductData.m_MainProduct.limit_number != 0 && m_ProductData.m_MainProduct.status != (int)ItemStatusType.NotForSale) ? true : false;
    }

    public void CheckPurchaseProduct() {

        // The sale window is checked against the device UTC clock at tap time. Outside it, closing
        // the message reloads the shop's product data.
        if (DateTime.UtcNow < m_ProductData.StartDate || DateTime.UtcNow > m_ProductData.EndDate) {
            m_UILoading.ShowCheckMsg(LanguageParser.GetText("ShopTimeOut"), false, null, null, m_UIShopPanel.RefreshProductData);
            return;
        }

        // A negative belong means a standalone product. Zero or more takes the bundle preview path
        // below.
        if (m_ProductData.m_MainProduct.belong < 0) {
            #region 購買商品
            if (m_ProductData.m_MainProduct.item_type == (int)ItemType.Gold) {
                m_UILoading.ShowPurchaseMsg(
                                    LanguageParser.GetText("BuyMassage"),
                                    false,
                                    LanguageParser.GetText("Gold") + "x " + m_ProductData.m_MainProduct.item_amount,
                                    -1,
                                    (int)m_ProductData.m_MainProduct.price, null,
                                    ConfirmPruchaseProduct);
            } else if (m_ProductData.m_MainProduct.item_type == (int)ItemType.Emerald) {
                // A gem product is bought with no confirmation dialog.
                ConfirmPruchaseProduct();
            } else if (m_ProductData.m_MainProduct.item_type == (int)ItemType.Monster) {
                UIProductPreviewWindow proPreviewWindow = Instantiate(monsterPreviewWindowPrefab);
                // The window is added to the panel's list, presumably so the panel can close it;
                // this tile never destroys it.
                m_UIShopPanel.proPreviewWindowList.Add(proPreviewWindow);

                proPreviewWindow.InitialWindow(m_ProductData.m_MainProduct, ConfirmPruchaseProduct);
                proPreviewWindow.transform.SetParent(MonoSingleton<UIManager>.Instance.m_UILobby.windowTransform);
                proPreviewWindow.transform.localPosition = Vector3.zero;
                proPreviewWindow.transform.localScale = Vector3.one;
            } else {

                GameObject PageCollection = MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/UI/WD_Preview_Commodity") as GameObject;

                UIProductPreviewWindow proPreviewWindow = Instantiate(PageCollection.GetComponent<PageCollection>().uIProductPreviewWindowPrefab);
                m_UIShopPanel.proPreviewWindowList.Add(proPreviewWindow);

                proPreviewWindow.InitialWindow(m_ProductData.m_MainProduct, ConfirmPruchaseProduct);
                proPreviewWindow.transform.SetParent(MonoSingleton<UIManager>.Instance.m_UILobby.windowTransform);
                proPreviewWindow.transform.localPosition = Vector3.zero;
                proPreviewWindow.transform.localScale = Vector3.one;
            }
            #endregion
        } else {
            #region 購買禮包
            //禮包暫時不會有限購
            GameObject PageCollection = MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/UI/WD_PresentDetail") as GameObject;

            UIPresentPreviewWindow proPreviewWindow = Instantiate(PageCollection.GetComponent<PageCollection>().uIPresentPreviewWindowPrefab);
            m_UIShopPanel.prePreviewWindowList.Add(proPreviewWindow);

            proPreviewWindow.InitialWindow(m_ProductData, ConfirmPruchaseProduct, null, cashPriceString);
            proPreviewWindow.transform.SetParent(MonoSingleton<UIManager>.Instance.m_UILobby.windowTransform);
            proPreviewWindow.transform.localPosition = Vector3.zero;
            proPreviewWindow.transform.localScale = Vector3.one;
            #endregion
        }

    }

    void ConfirmPruchaseProduct() {
        switch ((ItemCurrency)m_ProductData.m_MainProduct.currency) {
            case ItemCurrency.Gold:
                ConfirmPruchaseNoncashProduct();
                break;
            case ItemCurrency.Emerald:
                ConfirmPruchaseNoncashProduct();
                break;
            case ItemCurrency.CashTWD:
                ConfirmPruchaseCashProduct();
                break;
            case ItemCurrency.CashUSD:
                ConfirmPruchaseCashProduct();
                break;
        }
    }

    void ConfirmPruchaseNoncashProduct() {
        // Only gold and gem products open the purchase dialog, so only they need it closed here.
        // Other products confirm from a preview window.
        if (m_ProductData.m_MainProduct.item_type == (int)ItemType.Gold || m_ProductData.m_MainProduct.item_type == (int)ItemType.Emerald) {
            m_UILoading.HidePurchaseMsg();
        }

        if (CheckPlayerFunds()) {
            if (CheckPlayerBackpackCapacity()) {
                m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"));
                // The timeout is started before the request is sent, so a reply can always find it
                // pending.
                Invoke("PurchaseProductTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
                MonoSingleton<SocketNetManager>.Instance.RequestPurchaseProduct(m_ProductData.m_MainProduct.product_sid, null, null, PurchaseProductReaction);
            } else {
                m_UILoading.ShowCheckMsg(LanguageParser.GetText("ShopItemMax"), false, null, null, CheckOKAction);
            }
        } else {
            switch ((ItemCurrency)m_ProductData.m_MainProduct.currency) {
                case ItemCurrency.Gold:
                    m_UILoading.ShowCheckMsg(LanguageParser.GetText("NotenoughGold"), false, GoToGoldPage, CheckOKAction);
                    break;
                case ItemCurrency.Emerald:
                    m_UILoading.ShowCheckMsg(LanguageParser.GetText("NotenoughEmerald"), false, GotoEmeraldPage, CheckOKAction);
                    break;
            }
        }
    }

    void PurchaseProductReaction(ProductPurchaseRes _RespPak) {
        // A reply is handled only while the purchase timeout is still pending, so a reply that
        // arrives after the timeout has fired and disconnected is dropped. Cash purchases are the
        // exception: their retry loop sets no timeout and waits on m_isReceivePurchaseResult, so
        // they are always accepted.
        bool isInvokeTimeout = IsInvoking("PurchaseProductTimeoutAction");
        if ((ItemCurrency)m_ProductData.m_MainProduct.currency == ItemCurrency.CashTWD ||
            (ItemCurrency)m_ProductData.m_MainProduct.currency == ItemCurrency.CashUSD) {
            isInvokeTimeout = true;
        }
        if (isInvokeTimeout) {
            if (IsInvoking("PurchaseProductTimeoutAction")) {
                CancelInvoke("PurchaseProductTimeoutAction");
            }
            // This ends the retry loop in PurchaseProduct on the next frame. It is set whatever
            // the status code is, so a server rejection also stops the resends.
            m_isReceivePurchaseResult = true;
            m_UILoading.HideSmallLoading();
            m_UILoading.CloseCoverMask();
            if (_RespPak.status_code == 1) {
                //輸入購買成功
                if (m_ProductData.m_MainProduct.limit_number > 0) {
                    m_ProductData.m_MainProduct.limit_number--;
                    if (m_ProductData.m_MainProduct.limit_number == 0) {
                        RefreshProductState();
                    }

                }
                // The draw results are kept here until the inventory sync finishes.
                // CharacterDataReaction then decides whether to play the reveal.
                waitShowGachaResult = _RespPak.gashapon_responses;
                SyncPlayerData();
            } else {
                m_UILoading.ShowMsg(LanguageParser.GetText("StatusCode" + _RespPak.status_code), true);
            }
        }
    }

    void PurchaseProductTimeoutAction() {
        m_UILoading.HideSmallLoading();
        // On timeout the connection is dropped, so the cover mask stays until the message is
        // closed.
        MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
    }

    void SyncPlayerData() {
        switch ((ItemType)m_ProductData.m_MainProduct.item_type) {
            case ItemType.Monster:
                SyncPlayerPropAndCharacterData();
                break;
            case ItemType.Dice:
                SyncPlayerPropData();
                break;
            case ItemType.Item:
                SyncPlayerPropData();
                break;
            case ItemType.Gold:
                SyncPlayerAttData();
                break;
            case ItemType.Emerald:
                SyncPlayerAttData();
                break;
            case ItemType.Box:
                SyncPlayerPropAndCharacterData();
                break;
            default:
                m_UILoading.HideSmallLoading();
                break;
        }
    }

    private void unlockTree(FarmingFieldUnlockResponses res) {
        if (res.status_code != 1) { return; }
        MonoSingleton<DataCenter>.Instance.m_Data.m_FarmData.UnlockTree((UICoinTree.TreeID)res.tree_number);
        // target_date is yyyyMMddHHmmss in server time (UTC+8), as DataCenter reads it.
        DateTime target;
        MonoSingleton<DataCenter>.Instance.m_Data.m_FarmData.UpdateTreeData((UICoinTree.TreeID)res.tree_number, DateTime.TryParseExact(res.target_date.ToString(), "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out target) ? target.AddHours(-8) : DateTime.MaxValue, (UICoinTree.TreeType)res.tree_type);
    }

    void SyncPlayerPropAndCharacterData() {
        Invoke("SyncPlayerPropAndCharacterDataTimeoutAction",
            MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        MonoSingleton<SocketNetManager>.Instance.RequestSyncPlayerPropData(
            PropDataReaction);
    }

    /// <summary>
    /// This is the first step of a two-request chain, item data and then pet data, under one
    /// timeout name. The timer is cancelled and restarted between the two requests, so each request
    /// gets the full timeout on its own.
    /// </summary>
    void PropDataReaction(ReplyUserItemData _respPak) {

        if (IsInvoking("SyncPlayerPropAndCharacterDataTimeoutAction")) {
            CancelInvoke("SyncPlayerPropAndCharacterDataTimeoutAction");
            if (_respPak.header_base.status_code == 1) {
                Invoke("SyncPlayerPropAndCharacterDataTimeoutAction",
                    MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
                MonoSingleton<SocketNetManager>.Instance.RequestSyncPlayerMonsterData(
                    CharacterDataReaction);
            } else {
                Debug.Log("同步物品失敗");
            }
        }
    }

    void CharacterDataReaction(ReplyUserPetData _RespData) {

        // A pet reply that arrives after the timeout has fired is ignored, because the timeout has
        // already disconnected.
        if (IsInvoking("SyncPlayerPropAndCharacterDataTimeoutAction")) {
            CancelInvoke("SyncPlayerPropAndCharacterDataTimeoutAction");
            if (_RespData.header_base.status_code == 1) {

                m_Player.CheckUserPets();

                m_Player.m_RemoteData.account_gold = _RespData.attribute_data.account_gold;
                m_Player.m_RemoteData.account_emerald = _RespData.attribute_data.account_emerald;
                m_Player.m_RemoteData.official_emerald = _RespData.attribute_data.official_emerald;

                MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
                RefreshPlayerFund();
                PurchaseSuccessEffect();

                // The draw reveal runs only when the response holds draw results. A bundle (belong
                // == 0) is checked for the draw item among its sub-products; a single product is
                // checked by its own item code.
                if (waitShowGachaResult.Count > 0) {
                    if (m_ProductData.m_MainProduct.belong == 0) {
                        if (m_ProductData.m_BelongProduct.Find(x => x.item_code == 1300002) != null) {
                            MonoSingleton<DataCenter>.Instance.lastGachaResultList = waitShowGachaResult;
                            GachaShowSequence();
                        } else {
                            // Both outcomes of this condition show the same success message.
                            if (waitShowGachaResult[0].gashapon_pet.cumulative_number > 0 &&
                                MonoSingleton<DataTable>.Instance.GetOZGameSetting().isFunctionEnabled(OZGameSetting.FunctionVersionControl.AdvancedSkill)) {
                                MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("BuySuccess"), false, null, null, CheckOKAction);
                            } else {
                                MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("BuySuccess"), false, null, null, CheckOKAction);
                            }
                        }
                    } else {
                        if (m_ProductData.m_MainProduct.item_code == 1300002) {
                            MonoSingleton<DataCenter>.Instance.lastGachaResultList = waitShowGachaResult;
                            GachaShowSequence();
                        } else {
                            if (waitShowGachaResult[0].gashapon_pet.cumulative_number > 0 &&
                                MonoSingleton<DataTable>.Instance.GetOZGameSetting().isFunctionEnabled(OZGameSetting.FunctionVersionControl.AdvancedSkill)) {
                                MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("BuySuccess"), false, null, null, CheckOKAction);
                            } else {
                                MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("BuySuccess"), false, null, null, CheckOKAction);
                            }
                        }
                    }
                } else {
                    MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("BuySuccess"), false, null, null, CheckOKAction);
                }


            }
        }
    }

    void SyncPlayerPropAndCharacterDataTimeoutAction() {
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
    }

    void SyncPlayerAttData() {
        Invoke("SyncPlayerAttDataTimeoutAction",
            MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        MonoSingleton<SocketNetManager>.Instance.RequestPlayerAttributeData(SyncPlayerAttDataReaction);
    }

    void SyncPlayerAttDataReaction(ReplyUserAttributeUnit _RespPak) {

        if (IsInvoking("SyncPlayerAttDataTimeoutAction")) {
            CancelInvoke("SyncPlayerAttDataTimeoutAction");
            if (_RespPak.status_code == 1) {
                MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
                RefreshPlayerFund();
                PurchaseSuccessEffect();

                MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("BuySuccess"), false, null, null, CheckOKAction);

            } else {
                m_UILoading.HideSmallLoading();
                MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
            }
        }
    }

    void SyncPlayerAttDataTimeoutAction() {
        m_UILoading.HideSmallLoading();
        MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
    }

    /// <summary>
    /// Item syncs reuse the purchase timeout name, so SyncPlayerPropDataReaction checks and cancels
    /// that same timer.
    /// </summary>
    void SyncPlayerPropData() {
        Invoke("PurchaseProductTimeoutAction",
            MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        MonoSingleton<SocketNetManager>.Instance.RequestSyncPlayerPropData(SyncPlayerPropDataReaction);
    }

    void SyncPlayerPropDataReaction(ReplyUserItemData _RespData) {
        if (IsInvoking("PurchaseProductTimeoutAction")) {
            CancelInvoke("PurchaseProductTimeoutAction");
            if (_RespData.header_base.status_code == 1) {
                // The local item list is replaced as a whole by the server copy, not merged with
                // it.
                m_Player.m_RemoteData.user_item.Clear();
                m_Player.m_RemoteData.user_item.AddRange(_RespData.user_item);

                m_Player.m_RemoteData.account_gold = _RespData.attribute_data.account_gold;
                m_Player.m_RemoteData.account_emerald = _RespData.attribute_data.account_emerald;
                m_Player.m_RemoteData.official_emerald = _RespData.attribute_data.official_emerald;

                MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
                RefreshPlayerFund();
                PurchaseSuccessEffect();

                MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("BuySuccess"), false, null, null, CheckOKAction);
            }
        }
    }

    void RefreshPlayerFund() {
        m_UIShopPanel.m_GoldTextComponent.text = this.m_Player.m_RemoteData.account_gold.ToString();
        m_UIShopPanel.m_EmeraldTextComponent.text = (m_Player.m_RemoteData.account_emerald + this.m_Player.m_RemoteData.official_emerald).ToString();
    }

    void PurchaseSuccessEffect() {
        m_UIShopPanel.m_SceneLobbyShopPanel.m_PanelAnimator.SetTrigger("Buy");
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(6);
    }

    void ConfirmPruchaseCashProduct() {
        m_UILoading.HideCheckMsg();
        m_UILoading.ShowCoverMask();
        MonoSingleton<SocketNetManager>.Instance.m_IAPManager.BuyProduct(m_ProductData.m_MainProduct.identifier, OnBuyProductResult);
    }

    /// <summary>
    /// The signature/receipt and JSON come from the store plugin. They are stored in fields before
    /// the coroutine starts, because PurchaseProduct reads them on every resend. For gem products
    /// they are handed to DataCenter and the fields are cleared.
    /// </summary>
    void OnBuyProductResult(bool _isSuccess, string iAndroidSignature_OrIosBase64EncodedTransactionReceipt, string iAndroidOriginalJson) {
        // The farm-unlock handler is registered again here because another tile may have taken the
        // shared slot since Initial ran.
        MonoSingleton<SocketNetManager>.Instance.RequestUnlockFarmReaction = this.unlockTree;
        if (m_ProductData.m_MainProduct.product_type == (int)Packet.productConfig.PRODUCT_TYPE_CASH) {
            // The gem purchase result is saved even when the store reports failure. The server
            // report that follows is also sent either way.
            MonoSingleton<DataCenter>.Instance.SavePurchasedEmeraldResult(m_ProductData.m_MainProduct, iAndroidSignature_OrIosBase64EncodedTransactionReceipt, iAndroidOriginalJson, m_ProductCurrency, m_ProductRealPrice);
            if (_isSuccess) {
                //只拿來觀看購買商品的口號
                MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.AppEvent_PurchasedEmerald(m_ProductData.m_MainProduct.identifier.ToString(), m_ProductCurrency, m_ProductRealPrice);
                MonoSingleton<PartyTrackController>.Instance.SendPayment(m_ProductData.m_MainProduct.identifier.ToString(), m_ProductCurrency, m_ProductRealPrice);
                // Only these pack sizes send a per-size analytics event. Any other amount records
                // just the payment.
                if (m_ProductData.m_MainProduct.item_amount == 1) {
                    MonoSingleton<PartyTrackController>.Instance.SendEvent(PartyTrackEvent.BuyEmerald_001);
                } else if (m_ProductData.m_MainProduct.item_amount == 6) {
                    MonoSingleton<PartyTrackController>.Instance.SendEvent(PartyTrackEvent.BuyEmerald_006);
                } else if (m_ProductData.m_MainProduct.item_amount == 14) {
                    MonoSingleton<PartyTrackController>.Instance.SendEvent(PartyTrackEvent.BuyEmerald_014);
                } else if (m_ProductData.m_MainProduct.item_amount == 30) {
                    MonoSingleton<PartyTrackController>.Instance.SendEvent(PartyTrackEvent.BuyEmerald_030);
                } else if (m_ProductData.m_MainProduct.item_amount == 50) {
                    MonoSingleton<PartyTrackController>.Instance.SendEvent(PartyTrackEvent.BuyEmerald_050);
                } else if (m_ProductData.m_MainProduct.item_amount == 120) {
                    MonoSingleton<PartyTrackController>.Instance.SendEvent(PartyTrackEvent.BuyEmerald_120);
                } else if (m_ProductData.m_MainProduct.item_amount == 180) {
                    MonoSingleton<PartyTrackController>.Instance.SendEvent(PartyTrackEvent.BuyEmerald_180);
                }
            }
            m_Signature = string.Empty;
            m_OriginalJson = string.Empty;
            StartCoroutine(CheckConnectServerStstus(true));
        } else {
            //只拿來觀看購買商品的口號
            if (_isSuccess) {
                MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.AppEvent_BuyJuniorPackage(m_ProductData.m_MainProduct.identifier.ToString(), m_ProductCurrency, m_ProductRealPrice);
                MonoSingleton<PartyTrackController>.Instance.SendPayment(m_ProductData.m_MainProduct.identifier.ToString(), m_ProductCurrency, m_ProductRealPrice);

                if (m_ProductData.m_MainProduct.item_code == (int)IDEnums.AdventureID.Junior01ID) {
                    MonoSingleton<PartyTrackController>.Instance.SendEvent(PartyTrackEvent.BuyJuniorPackage_01);
                }

                if (m_ProductData.m_MainProduct.item_code == (int)IDEnums.AdventureID.Junior02ID) {
                    MonoSingleton<PartyTrackController>.Instance.SendEvent(PartyTrackEvent.BuyJuniorPackage_02);
                }
            }
            m_Signature = iAndroidSignature_OrIosBase64EncodedTransactionReceipt;
            m_OriginalJson = iAndroidOriginalJson;
            StartCoroutine(CheckConnectServerStstus(false));
        }


    }

    /// <summary>
    /// After a store purchase the client logs in to the server again before it reports the receipt.
    /// It waits 1.5 s first, then resends the login once per 5 s bucket of elapsed time (at 5 s, 10
    /// s and so on) and gives up after 30 s. For example, at 12.3 s the bucket is 2, so the third
    /// resend has gone out.
    /// </summary>
    IEnumerator CheckConnectServerStstus(bool _isEmerald) {
        int _ConnectCnt = 0;
        float _Time = 0;
        m_UILoading.ShowSmallLoading(LanguageParser.GetText("SyncMessage"));
        yield return new WaitForSeconds(1.5f);
        // This resets the bucket counter the loop compares against, so the first resend happens at
        // 5 s and not on the first frame.
        m_WaitConnectCount = 0;
        MonoSingleton<SocketNetManager>.Instance.RequestLoginServer(null);
        // Time.deltaTime is summed instead of using a clock, so the 30 s limit counts only frames
        // the coroutine runs. The count stops while the component is disabled.
        while (!MonoSingleton<SocketNetManager>.Instance.m_IsLoggedIn) {
            _Time += Time.deltaTime;
            _ConnectCnt = (int)(_Time / 5f);

            if (m_WaitConnectCount != _ConnectCnt) {
                m_WaitConnectCount = _ConnectCnt;
                MonoSingleton<SocketNetManager>.Instance.RequestLoginServer(null);
            }

            // After 30 s the loop leaves even without a login, and the check below shows the
            // purchase failure.
            if (_Time > 30) {
                break;
            }
            yield return null;
        }

        if (MonoSingleton<SocketNetManager>.Instance.m_IsLoggedIn) {
            if (_isEmerald) {
                // Gem purchases are reported through DataCenter using the result saved in
                // OnBuyProductResult. Every other cash product sends the receipt directly from
                // this tile.
                MonoSingleton<DataCenter>.Instance.SendPurchaseProductResult();
            } else {
                StartCoroutine(PurchaseProduct());
            }
        } else {
            m_UILoading.HideSmallLoading();
            m_UILoading.CloseCoverMask();
            m_UILoading.ShowCheckMsg(LanguageParser.GetText("PurchaseFail"), false, null, null, CheckOKAction, null, true);
        }
    }

    /// <summary>
    /// This resends the purchase request with the store receipt once per 5 s until
    /// PurchaseProductReaction sets m_isReceivePurchaseResult, and stops after 30 s. The server can
    /// therefore receive the same receipt several times.
    /// </summary>
    IEnumerator PurchaseProduct() {
        int _ConnectCnt = 0;
        float _Time = 0;
        // This must be cleared before the first send. Otherwise a flag left over from an earlier
        // purchase would end the loop at once.
        m_isReceivePurchaseResult = false;
        m_WaitConnectCount = 0;
        MonoSingleton<SocketNetManager>.Instance.RequestPurchaseProduct(m_ProductData.m_MainProduct.product_sid, m_Signature, m_OriginalJson, PurchaseProductReaction);
        while (!m_isReceivePurchaseResult) {
            _Time += Time.deltaTime;
            _ConnectCnt = (int)(_Time / 5);
            if (m_WaitConnectCount != _ConnectCnt) {
                m_WaitConnectCount = _ConnectCnt;
                MonoSingleton<SocketNetManager>.Instance.RequestPurchaseProduct(m_ProductData.m_MainProduct.product_sid, m_Signature, m_OriginalJson, PurchaseProductReaction);
            }
            if (_Time > 30) {
                break;
            }
            yield return null;
        }
        if (!m_isReceivePurchaseResult) {
            m_UILoading.HideSmallLoading();
            m_UILoading.CloseCoverMask();
            m_UILoading.ShowCheckMsg(LanguageParser.GetText("PurchaseFail"), false, null, null, CheckOKAction, null, true);
        }
    }

    void CheckOKAction() {
        m_UILoading.HideCheckMsg();
    }

    void GotoEmeraldPage() {
        m_UILoading.HideCheckMsg();
        m_UIShopPanel.SwitchToEmeraldGrid();
        m_UIShopPanel.SetEmeraldToggle();
    }

    void GoToGoldPage() {
        m_UILoading.HideCheckMsg();
        m_UIShopPanel.SwitchToGoldGrid();
        m_UIShopPanel.SetGoldToggle();
    }

    #endregion

    #region Game Logic

    void GachaShowSequence() {
        var GachaShowResultList = new List<Packet.GashaponRes>();

        // An empty result list leaves the lobby stage untouched, and no reveal starts.
        if (waitShowGachaResult.Count == 0) {
            return;
        }
        GachaShowResultList = waitShowGachaResult;
        var _LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
        var _LobbyScene = MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot;
        var _LobbyUI = MonoSingleton<UIManager>.Instance.m_UILobby;
        var _DataCenter = MonoSingleton<DataCenter>.Instance;

        // The lobby stage's own draw state is reset so the reveal takes its results from
        // DataCenter.lastGachaResultList, set just before this call.
        _LobbyStage.m_GachaData = null;
        _LobbyStage.m_GachaCount = 0;

        _LobbyScene.m_GachaShowPanel.m_LastGachaType = UIGacha.GachaTypeList.Emerald;

        _LobbyScene.m_GachaShowPanel.lastGachaResultList.Clear();

        // This flag tells the multi-character window the results came from the shop, not from the
        // draw screen.
        _LobbyUI.m_UIGetMultipleCharacterWindow.getCharacterFromShop = true;



        MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToGachaShowFromShop();
    }

    #endregion

    /// <summary>
    /// Gems are the sum of the account and official balances. This is the same sum shown in
    /// RefreshPlayerFund.
    /// </summary>
    bool CheckPlayerFunds() {
        switch ((ItemCurrency)m_ProductData.m_MainProduct.currency) {
            case ItemCurrency.Gold:
                return MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold >= m_ProductData.m_MainProduct.price;
            case ItemCurrency.Emerald:
                // Funds are read from m_RemoteAttData, while the sync methods write m_RemoteData.
                return MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald + MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald
                    >= m_ProductData.m_MainProduct.price;
            // Cash currencies never pass this check, so they must go through
            // ConfirmPruchaseCashProduct.
            default:
                return false;
        }
    }

    bool CheckPlayerBackpackCapacity() {
        switch ((ItemType)m_ProductData.m_MainProduct.item_type) {
            case ItemType.Dice:
                var check_dice = MonoSingleton<Player>.Instance.m_RemoteData.user_item.Find(
                    x => x.item_code == m_ProductData.m_MainProduct.item_code);
                // A stack may hold at most 99. For example, an owned 95 plus a bought 5 makes 100
                // and is refused. An item the player doesn't own always fits.
                return check_dice == null ? true : check_dice.item_amount + m_ProductData.m_MainProduct.item_amount <= 99;
            case ItemType.Item:
                var check_item = MonoSingleton<Player>.Instance.m_RemoteData.user_item.Find(
                    x => x.item_code == m_ProductData.m_MainProduct.item_code);
                return check_item == null ? true : check_item.item_amount + m_ProductData.m_MainProduct.item_amount <= 99;
            case ItemType.GiftContent:
                return CheckPresentContentCapacity();
            default:
                return true;
        }
    }

    /// <summary>
    /// Every dice or item in the bundle is checked against the 99 cap. A bundle with no
    /// sub-products always fits.
    /// </summary>
    bool CheckPresentContentCapacity() {
        var fitness = true;
        foreach (var subProduct in m_ProductData.m_BelongProduct) {
            if (subProduct.item_type == (int)ItemType.Dice || subProduct.item_type == (int)ItemType.Item) {
                var checkItem = MonoSingleton<Player>.Instance.m_RemoteData.user_item.Find(
                    x => x.item_code == subProduct.item_code);
                if (checkItem != null && checkItem.item_amount + subProduct.item_amount > 99) {
                    fitness = false;
                }
            }
        }
        return fitness;
    }
}
