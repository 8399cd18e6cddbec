/*
 * Presents the results of a multi-draw gacha as up to ten icons and handles what follows: closing
 * back to the lobby or shop, drawing again, or detouring to the shop to buy currency. Drawing
 * again checks the player's gold or emerald against the machine's price. It then either offers
 * shop or friend options or asks for confirmation, storing the draw count until
 * ConfirmGachaAgainAction changes the lobby phase. The shop detour compares the local shop version
 * with the server's and downloads and rebuilds the product list only when they differ. Each
 * request is guarded by an eight-second Invoke timeout that the reply cancels.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using Packet;

public class UIGetMultipleCharacterWindow : MonoBehaviour {
    [Header("Runtime Ref.")]
    public UIRoleData m_UIRoleData;

    [Header("Runtime Param")]
    public List<GashaponRes> lastGachaResultList;
    /// <summary>
    /// Decides where HideWindow sends the lobby. It is cleared there after use, so the next close
    /// takes the default path.
    /// </summary>
    public bool getCharacterFromShop;
    public bool m_isFreeGacha;

    [Header("Editor Ref")]
    public Animator m_WindowAnimatorComponent;
    public UIGetCharacterIcon[] m_UIGetCharacterIconAry;
    public GameObject m_AgainBtn;
    [Space(10.0f)]
    public Text m_Draw1Text;
    public Text m_Time1Text;
    public Text m_Again1Text;
    [Space(10.0f)]
    public Text m_Draw10Text;
    public Text m_Time10Text;
    public Text m_Again10Text;
    /// <summary>
    /// Written by GoToShop or GoToShopGold before the shop requests, and read when a reply arrives,
    /// cast to int as the shop tab index.
    /// </summary>
    private UIShopPanel.FirstPageEnumLList page;

    // Use this for initialization
    void Start ()
    {
        // Cached once here; Update checks it for null before use.
        m_UIRoleData = MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel;
    }

    /// <summary>
    /// The draw count stored by GachaAgain for the confirmation callback, which takes no arguments.
    /// </summary>
    private int WaitConfirmGachaCount;

    private void Update()
    {
        //Window Closing
        if (m_WindowAnimatorComponent.GetBool("InOut")) 
        {
            if (m_WindowAnimatorComponent.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !m_WindowAnimatorComponent.IsInTransition(0))
            {
                // While the role data page is open, escape closes that page, but only once its
                // animator is ready, and the window stays open. The window itself closes on escape
                // only when "Btn" is set and the tutorial is complete.
                if (m_UIRoleData && m_UIRoleData.IsOpenPage())
                {
                    //待機狀態才能關閉
                    if (m_UIRoleData.IsAnimatorStateReady())
                    {
                        if(MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape()){
                            m_UIRoleData.ClosePage();
                        }
                    }
                }
                else if (m_WindowAnimatorComponent.GetBool("InOut") && m_WindowAnimatorComponent.GetBool("Btn") && MonoSingleton<Player>.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressComplete && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                {
                    HideWindow();
                }
            }
        }
    }
	
    //開啟視窗
    public void ShowWindow()
    {
        lastGachaResultList = MonoSingleton<DataCenter>.Instance.lastGachaResultList;

        // The one-draw row reads "TimeAgain" and the ten-draw row "TimesAgain"; the other keys are
        // shared by both rows.
        LanguageParser.GetCurrentFont(m_Draw1Text);
        m_Draw1Text.text = LanguageParser.GetText("DrawAgain");
        LanguageParser.GetCurrentFont(m_Time1Text);
        m_Time1Text.text = LanguageParser.GetText("TimeAgain");
        LanguageParser.GetCurrentFont(m_Again1Text);
        m_Again1Text.text = LanguageParser.GetText("Again");

        LanguageParser.GetCurrentFont(m_Draw10Text);
        m_Draw10Text.text = LanguageParser.GetText("DrawAgain");
        LanguageParser.GetCurrentFont(m_Time10Text);
        m_Time10Text.text = LanguageParser.GetText("TimesAgain");
        LanguageParser.GetCurrentFont(m_Again10Text);
        m_Again10Text.text = LanguageParser.GetText("Again");

        InitialIcon();
        m_WindowAnimatorComponent.SetBool("InOut", true);
    }

    private void InitialIcon()
    {
        // Always walks ten slots, so the icon array needs at least ten entries and results beyond
        // the tenth are not shown. With one result, slot 0 is filled and slots 1 to 9 are reset
        // with null and hidden.
        for (int i = 0; i < 10; i++)
        {
            if (i < lastGachaResultList.Count)
            {
                m_UIGetCharacterIconAry[i].Initial(lastGachaResultList[i]);
                m_UIGetCharacterIconAry[i].gameObject.SetActive(true);
            }
            else
            {
                m_UIGetCharacterIconAry[i].Initial(null);
                m_UIGetCharacterIconAry[i].gameObject.SetActive(false);
            }
        }
    }

    public void StartOpenIcon()
    {
        // Only the first icon is opened here.
        m_UIGetCharacterIconAry[0].OpenIcon();
    }

    public void PlayShowIconSE(int _IconIndex)
    {
        // Hidden slots stay silent, so after a single draw the sound plays only for slot 0, even
        // if this is called for all ten indices.
        if (m_UIGetCharacterIconAry[_IconIndex].gameObject.activeSelf)
        {
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(36);
        }
    }

    //關閉視窗
    public void HideWindow()
    {
        m_WindowAnimatorComponent.SetBool("Btn", false);
        m_WindowAnimatorComponent.SetBool("InOut", false);
        // Without a lobby stage no phase change happens, but the animator flags are still cleared
        // and the models are still released below.
        if (MonoSingleton<StageManager>.Instance.m_LobbyStage != null)
        {
            // Coming from the shop sends the lobby back to the shop phase with a fixed tab index.
            // Otherwise the free-draw flag is cleared and the gacha show ends.
            if (getCharacterFromShop)
            {
                getCharacterFromShop = false;
				MonoSingleton<StageManager>.Instance.m_ShopIndex = 6;
                MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToShopFromGachaShow();
            }
            else
            {
                m_isFreeGacha = false;
                MonoSingleton<StageManager>.Instance.m_LobbyStage.GachaShowEnd();
            }
        }
        // Also destroys any model left under the single-character window's pivot.
        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIGetCharacterWindow.ReleaseCharacter();
    }

    public void RequestGachaAgainAction(int _Count)
    {
    }

	/// <summary>
	/// 二次確認Gacha Again
	/// </summary>
	/// <param name="_Count"></param>
    public void GachaAgain(int _Count)
    {
        // A redraw is allowed only from the lobby's GachaShowEndA phase; in any other state the
        // call is ignored.
        if (MonoSingleton<StageManager>.Instance.m_LobbyStage == null)
        {
            return;
        }
        if (MonoSingleton<StageManager>.Instance.m_LobbyStage.m_CurrentPhase != LobbyStage.PhaseList.GachaShowEndA)
        {
            return;
        }
		//mr01,mr02
        if (MonoSingleton<SocketNetManager>.Instance.WaitGachaData.machine_currency == 1 && MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold < (_Count * MonoSingleton<SocketNetManager>.Instance.WaitGachaData.machine_pay_amount))
        {
            // With too little gold, the dialog offers help from friends or a trip to the gold
            // shop. Help from friends needs a bound account and otherwise only shows a message.
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("NotenoughGold"), false, () =>
            {
                if (MonoSingleton<Player>.Instance.m_LocalData.m_IsBind)
                {
                    MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.OpenAskGoldWindow();
                }
                else
                {
                    MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
                    MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("NeedConnectFB"), false);
                }
            }, GoToShopGold, null, null, false, LanguageParser.GetText("FromFriends"), LanguageParser.GetText("ToShop"));
        }
        else if (MonoSingleton<SocketNetManager>.Instance.WaitGachaData.machine_currency == 2 && MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald + MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald < (_Count * MonoSingleton<SocketNetManager>.Instance.WaitGachaData.machine_pay_amount))
        {
            // With too little emerald, the dialog offers the emerald shop through GoToShop, with
            // literal "Yes" and "No" labels.
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("NotenoughEmerald"), false, null, null, GoToShop, null, false, "Yes", "No");
        }
        else
        {
            string msg = string.Empty;
            // A currency other than 1 or 2 shows nothing.
            switch (MonoSingleton<SocketNetManager>.Instance.WaitGachaData.machine_currency)
            {
                case 1:     //MR01 = GOLD
                    {
                        // Stored before the dialog so that ConfirmGachaAgainAction can use it once
                        // the player accepts. Counts other than 1 or 10 leave the message empty.
                        WaitConfirmGachaCount = _Count;
                        if (_Count == 1)
                        {
                            msg = LanguageParser.GetText("Capsule_onceAgain");
                        }
                        else if (_Count == 10)
                        {
                            msg = LanguageParser.GetText("Capsule_tenAgain");
                        }
                        // The cost goes in the gold slot with -1 for emerald. The emerald case
                        // below swaps them and moves the confirm callback one argument later.
                        MonoSingleton<UIManager>.Instance.m_UILoading.ShowPurchaseMsg(msg, false, null, _Count * MonoSingleton<SocketNetManager>.Instance.WaitGachaData.machine_pay_amount, -1, ConfirmGachaAgainAction);
                        break;
                    }
                case 2:     //MR02 = Emerald
                    {
                        WaitConfirmGachaCount = _Count;
                        if (_Count == 1)
                        {
                            msg = LanguageParser.GetText("Capsule_onceAgain");
                        }
                        else if (_Count == 10)
                        {
                            msg = LanguageParser.GetText("Capsule_tenAgain");
                        }
                        MonoSingleton<UIManager>.Instance.m_UILoading.ShowPurchaseMsg(msg, false, null, -1, _Count * MonoSingleton<SocketNetManager>.Instance.WaitGachaData.machine_pay_amount, null, ConfirmGachaAgainAction);
                        break;
                    }
            }
        }
    }

    //購買寶石
    private void GoToShop()
    {
        page = UIShopPanel.FirstPageEnumLList.Emerald;
        RefreshProductData();
    }

    //購買金幣
    private void GoToShopGold()
    {
        page = UIShopPanel.FirstPageEnumLList.Gold;
        RefreshProductData();
    }

    private void RefreshProductData()
    {
        // Closes the shortage dialog and shows a loading indicator before asking the server for
        // its shop version.
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"));
        // Invoke and IsInvoking find methods by name string, so renaming
        // RequestShopVerTimeoutAction means updating these strings too.
        Invoke("RequestShopVerTimeoutAction", 8.0f);
        MonoSingleton<SocketNetManager>.Instance.RequestShopVersion(RequestShopVerReaction);
    }

    private void RequestShopVerReaction(ShoppingMallVersionRes _respPak)
    {
        // If the timeout has already fired, IsInvoking is false and a late reply is dropped, so
        // the timeout and the reply never both act.
        if (IsInvoking("RequestShopVerTimeoutAction"))
        {
            CancelInvoke("RequestShopVerTimeoutAction");
            if (_respPak.status_code == 1)
            {
                // Matching versions mean the cached product list is current, so the shop opens on
                // the chosen tab without downloading.
                if (MonoSingleton<DataCenter>.Instance.m_LocalShopVersion == _respPak.version_id)
                {
                    MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
                    m_WindowAnimatorComponent.SetBool("Btn", false);
                    m_WindowAnimatorComponent.SetBool("InOut", false);
                    MonoSingleton<StageManager>.Instance.m_ShopIndex = (int)page;
                    MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToShopFromGachaShow();
                }
                else
                {
                    // Saved now but copied to the local version only after the product list has
                    // been rebuilt. A failed download therefore leaves the versions mismatched,
                    // and the next visit retries.
                    MonoSingleton<DataCenter>.Instance.m_ServerShopVersion = _respPak.version_id;
                    RequestShopData();
                }
            }
            else
            {
                // A failed status drops the connection, just as the timeout does.
                MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
                MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
            }
        }
    }
    private void RequestShopVerTimeoutAction()
    {
        MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
    }
    private void RequestShopData()
    {
        // A second timeout guards this request. The loading indicator from RefreshProductData
        // stays up until this reply or the timeout.
        Invoke("RequestShopDataTimeoutAction", 8.0f);
        MonoSingleton<SocketNetManager>.Instance.RequestShopData(RequestShopDataReaction);
    }
    private void RequestShopDataReaction(ProductListRes _respPak)
    {
        if (IsInvoking("RequestShopDataTimeoutAction"))
        {
            CancelInvoke("RequestShopDataTimeoutAction");
            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
            if (_respPak.status_code == 1)
            {
                MonoSingleton<DataCenter>.Instance.m_ProductList.Clear();
                // Products with belong at or below 0 become main entries, ordered by sequence.
                foreach (product MainProductData in _respPak.product.Where(x => x.belong <= 0).OrderBy(y => y.sequence))
                {
                    MonoSingleton<DataCenter>.Instance.m_ProductList.Add(new DataCenter.ProductData() { m_MainProduct = MainProductData });
                }
                // Any other product is attached to every main entry whose product_sid equals its
                // belong value; belong 5 joins main product 5. A product with no matching main
                // entry is dropped.
                foreach (product IncomeProductData in _respPak.product.Where(x => x.belong > 0).OrderBy(y => y.sequence))
                {
                    MonoSingleton<DataCenter>.Instance.m_ProductList.Where(x => x.m_MainProduct.product_sid == IncomeProductData.belong).ToList().ForEach(y => y.m_BelongProduct.Add(IncomeProductData));
                }
                MonoSingleton<DataCenter>.Instance.m_LocalShopVersion = MonoSingleton<DataCenter>.Instance.m_ServerShopVersion;

                m_WindowAnimatorComponent.SetBool("Btn", false);
                m_WindowAnimatorComponent.SetBool("InOut", false);
                MonoSingleton<StageManager>.Instance.m_ShopIndex = (int)page;
                MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToShopFromGachaShow();
            }
            else
            {
                // A failed status here shows the error without disconnecting, unlike the version
                // step.
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
            }
        }
    }
    private void RequestShopDataTimeoutAction()
    {
        MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
    }

    private void ConfirmGachaAgainAction()
    {
        m_WindowAnimatorComponent.SetBool("Btn", false);
        m_WindowAnimatorComponent.SetBool("InOut", false);
        // Models from the previous show are destroyed and the purchase dialog is closed before the
        // lobby starts a new show with the count stored by GachaAgain.
        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIGetCharacterWindow.ReleaseCharacter();
        MonoSingleton<UIManager>.Instance.m_UILoading.HidePurchaseMsg();
        MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToGachaShowFromGachaShow(WaitConfirmGachaCount);
    }
}
