using System;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The lobby's shop, gacha, mail and coin trees, from the main page against the stand-in game server.</summary>
public class ShopTests : LoggedInTest
{
    readonly List<string> m_Errors = new List<string>();

    static LobbyStage Lobby { get { return StageManager.Instance.m_LobbyStage; } }
    static UILobby UI { get { return UIManager.Instance.m_UILobby; } }
    static bool At(LobbyStage.PhaseList phase) { return Lobby != null && Lobby.m_CurrentPhase == phase; }

    GameServer.Account ToMainMenu()
    {
        Application.logMessageReceived += (condition, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error) m_Errors.Add(condition + "\n" + stack);
        };
        GameServer.Account account = Login(TutorialProgress.TutorialProgressComplete);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.MainMenu), 30f));
        Host.RunFor(0.5f);
        return account;
    }

    void NoErrors() { Assert.True(m_Errors.Count == 0, string.Join("\n", m_Errors)); }

    /// <summary>A tap on one of the main page's buttons: pressed and released at one point.</summary>
    static void Tap(UIMainPageButton.PageList page)
    {
        foreach (UIMainPageButton b in UI.m_UIMainPanel.GetComponentsInChildren<UIMainPageButton>())
            if (b.m_Page == page)
            {
                var e = new PointerEventData { pressPosition = Vector2.zero, position = Vector2.zero };
                b.OnPointerDown(e);
                b.OnPointerUp(e);
            }
    }

    UIProductButton OpenShopAt(int sid)
    {
        Tap(UIMainPageButton.PageList.Shop);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.Shop), 20f));
        UIProductButton button = null;
        Assert.True(Host.RunUntil(() => (button = UI.m_UIShopPanel.GetComponentsInChildren<UIProductButton>(true)
            .FirstOrDefault(b => b.m_ProductData.m_MainProduct.product_sid == sid)) != null, 10f));
        return button;
    }

    [Fact]
    public void GoldBoughtWithEmerald()
    {
        GameServer.Account account = ToMainMenu();
        UIProductButton gold = OpenShopAt(1);
        gold.CheckPurchaseProduct();
        UIManager.Instance.m_UILoading.m_PurchaseMsgEmeraldButtonComponent.onClick.Invoke();
        Assert.True(Host.RunUntil(() => UI.m_UIShopPanel.m_GoldTextComponent.text == (GameServer.StartGold + 1000).ToString(), 10f));
        Assert.Equal(GameServer.StartEmerald - 10, account.User.account_emerald);
        NoErrors();
    }

    [Fact]
    public void CashPurchaseRefusedByTheUnpaidStore()
    {
        GameServer.Account account = ToMainMenu();
        OpenShopAt(3).CheckPurchaseProduct();
        // The store's answer is kept until the server has answered its receipt.
        Assert.NotNull(DataCenter.Instance.m_Data.m_TransactionData.Product);
        Assert.True(Host.RunUntil(() => DataCenter.Instance.m_Data.m_TransactionData.Product == null, 20f));
        Assert.Equal(GameServer.StartEmerald, account.User.account_emerald);
        NoErrors();
    }

    [Fact]
    public void CashPurchasePaidByTheStore()
    {
        GameServer.Account account = ToMainMenu();
        UIProductButton emerald = OpenShopAt(3);
        IapAndroidManager.PayForTest();
        emerald.CheckPurchaseProduct();
        Assert.True(Host.RunUntil(() => UI.m_UIShopPanel.m_EmeraldTextComponent.text == (GameServer.StartEmerald + 6).ToString(), 20f));
        Assert.Equal(GameServer.StartEmerald + 6, account.User.account_emerald);
        Assert.Null(DataCenter.Instance.m_Data.m_TransactionData.Product);
        NoErrors();
    }

    [Fact]
    public void PendingReceiptSentAgainWhenTheShopOpens()
    {
        GameServer.Account account = ToMainMenu();
        // The store paid, but the game ended before the server answered the receipt it saved.
        product p = m_Server.Products.First(x => x.product_sid == 3);
        IapAndroidManager.PayForTest();
        new IapAndroidManager().BuyProduct(p.identifier, (paid, signature, json) => DataCenter.Instance.SavePurchasedEmeraldResult(p, signature, json, "TWD", 0));
        OpenShopAt(3);
        Assert.True(Host.RunUntil(() => DataCenter.Instance.m_Data.m_TransactionData.Product == null, 10f));
        Assert.Equal(GameServer.StartEmerald + 6, account.User.account_emerald);
        Assert.True(Host.RunUntil(() => UI.m_UIShopPanel.m_EmeraldTextComponent.text == (GameServer.StartEmerald + 6).ToString(), 10f));
        NoErrors();
    }
}
