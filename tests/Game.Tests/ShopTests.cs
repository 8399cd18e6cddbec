/*
 * Drives the lobby's shop, gacha, mail and coin-tree screens from the main menu and checks both
 * the client and the server's account record. Each test logs in through ToMainMenu, sometimes
 * seeding the account first. It then taps main-page buttons or calls UI handlers directly, and
 * pumps frames with Host.RunUntil until a lobby phase or a shown value appears. Assertions compare
 * text components, DataCenter and Player data against the account's balances, pets and mail, so
 * both sides must have caught up before a check. OpenShopAt and OpenGacha are the shared ways in,
 * and every test ends by calling NoErrors.
 */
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
    /// <summary>
    /// Null until StageManager holds a lobby stage; every use goes through At or runs after a phase
    /// wait.
    /// </summary>
    static LobbyStage Lobby { get { return StageManager.Instance.m_LobbyStage; } }
    static UILobby UI { get { return UIManager.Instance.m_UILobby; } }
    /// <summary>
    /// Returns false instead of throwing while there is no lobby stage, so it can be polled during
    /// scene changes.
    /// </summary>
    static bool At(LobbyStage.PhaseList phase) { return Lobby != null && Lobby.m_CurrentPhase == phase; }

    /// <summary>
    /// Taps the shop, waits for the Shop phase, then polls the panel's product buttons, inactive
    /// ones included, until one with the given main product sid exists. The tiles may appear after
    /// the phase changes, so a single lookup could miss them. Fails the test after 10 seconds if no
    /// tile matches.
    /// </summary>
    UIProductButton OpenShopAt(int sid)
    {
        LobbyTests.Tap(UIMainPageButton.PageList.Shop);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.Shop), 20f));
        UIProductButton button = null;
        // The assignment inside the predicate keeps the matching button so it can be returned
        // after the wait.
        Assert.True(Host.RunUntil(() => (button = UI.m_UIShopPanel.GetComponentsInChildren<UIProductButton>(true)
            .FirstOrDefault(b => b.m_ProductData.m_MainProduct.product_sid == sid)) != null, 10f));
        return button;
    }

    [Fact]
    public void GoldBoughtWithEmerald()
    {
        // The returned account is the server's record, used to read balances without going through
        // the client.
        GameServer.Account account = ToMainMenu();
        UIProductButton gold = OpenShopAt(1);
        // CheckPurchaseProduct raises the purchase prompt; its emerald button is what confirms the
        // buy.
        gold.CheckPurchaseProduct();
        UIManager.Instance.m_UILoading.m_PurchaseMsgEmeraldButtonComponent.onClick.Invoke();
        // Product sid 1 must add 1000 gold on the shop panel and take 10 emerald on the server.
        Assert.True(Host.RunUntil(() => UI.m_UIShopPanel.m_GoldTextComponent.text == (GameServer.StartGold + 1000).ToString(), 10f));
        Assert.Equal(GameServer.StartEmerald - 10, account.User.account_emerald);
        NoErrors();
    }

    [Fact]
    public void CashPurchaseRefusedByTheUnpaidStore()
    {
        GameServer.Account account = ToMainMenu();
        // Unlike the paid test below, IapAndroidManager.PayForTest is not called before this
        // purchase.
        OpenShopAt(3).CheckPurchaseProduct();
        // The store's answer is kept until the server has answered its receipt.
        Assert.NotNull(DataCenter.Instance.m_Data.m_TransactionData.Product);
        // The pending product must clear with the emerald balance untouched, so the receipt was
        // answered without a credit.
        Assert.True(Host.RunUntil(() => DataCenter.Instance.m_Data.m_TransactionData.Product == null, 20f));
        Assert.Equal(GameServer.StartEmerald, account.User.account_emerald);
        NoErrors();
    }

    [Fact]
    public void CashPurchasePaidByTheStore()
    {
        GameServer.Account account = ToMainMenu();
        UIProductButton emerald = OpenShopAt(3);
        // Called before CheckPurchaseProduct, so the store's answer to this purchase is a paid
        // one.
        IapAndroidManager.PayForTest();
        emerald.CheckPurchaseProduct();
        // Product sid 3 adds 6 emerald; the UI text and the server must both show it, and the
        // pending transaction must be gone.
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
        // The callback only saves the store's result through SavePurchasedEmeraldResult and sends
        // nothing, which leaves a pending receipt in the transaction data.
        new IapAndroidManager().BuyProduct(p.identifier, (paid, signature, json) => DataCenter.Instance.SavePurchasedEmeraldResult(p, signature, json, "TWD", 0));
        // Only the shop is opened, with no tap on any product. Clearing the pending product and
        // the +6 emerald can come only from the saved receipt being sent again.
        OpenShopAt(3);
        Assert.True(Host.RunUntil(() => DataCenter.Instance.m_Data.m_TransactionData.Product == null, 10f));
        Assert.Equal(GameServer.StartEmerald + 6, account.User.account_emerald);
        Assert.True(Host.RunUntil(() => UI.m_UIShopPanel.m_EmeraldTextComponent.text == (GameServer.StartEmerald + 6).ToString(), 10f));
        NoErrors();
    }

    /// <summary>
    /// Taps the gacha page, waits for its phase, then returns the machine with the given code.
    /// There is no polling here: First throws if the panel lacks that machine when the phase is
    /// reached.
    /// </summary>
    UIGacha OpenGacha(int machine)
    {
        LobbyTests.Tap(UIMainPageButton.PageList.Gacha);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.Gacha), 20f));
        return UI.m_UIGachaPanel.GetComponentsInChildren<UIGacha>(true).First(g => g.m_GachaData.machine_code == machine);
    }

    [Fact]
    public void DrawAddsAPet()
    {
        GameServer.Account account = ToMainMenu();
        int pets = Player.Instance.m_RemoteData.user_pet.Count;
        // One draw is asked for; the prompt's gold button pays it.
        OpenGacha(200001).StartGacha(1);
        UIManager.Instance.m_UILoading.m_PurchaseMsgGoldButtonComponent.onClick.Invoke();
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.GachaShowEndA), 20f));
        // One draw on machine 200001 costs 300 gold, the same price the one-draw button shows in a
        // later test.
        Assert.Equal(GameServer.StartGold - 300, account.User.account_gold);
        // Assert.Single both checks that there is exactly one result and returns it.
        GashaponRes drawn = Assert.Single(UI.m_UIGetMultipleCharacterWindow.lastGachaResultList);
        Assert.Contains(Player.Instance.m_RemoteData.user_pet, p => p.pet_code == drawn.gashapon_code);
        // The client's pet list must match the server's in size once the draw's resync is done.
        Assert.Equal(account.User.user_pet.Count, Player.Instance.m_RemoteData.user_pet.Count);
        NoErrors();
    }

    [Fact]
    public void TheBackKeyLeavesTheGachaPageBeforeAndAfterADraw()
    {
        ToMainMenu();
        // Waits a second so the page settles, presses Escape, waits for the main menu, then waits
        // half a second before the next tap.
        Action back = () =>
        {
            Host.RunFor(1f);
            Host.PressKey(KeyCode.Escape);
            Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.MainMenu), 20f));
            Host.RunFor(0.5f);
        };
        OpenGacha(200001);
        back();
        OpenGacha(200001).StartGacha(1);
        UIManager.Instance.m_UILoading.m_PurchaseMsgGoldButtonComponent.onClick.Invoke();
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.GachaShowEndA), 20f));
        // The result window's close ends the show and brings the gacha page back.
        LobbyTests.Click(UI.m_UIGetMultipleCharacterWindow, "Close");
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.Gacha), 20f));
        back();
        NoErrors();
    }

    [Fact]
    public void RepeatDrawOnTheFreeMachine()
    {
        // Seeds two free draws, so no purchase prompt is confirmed in this test.
        GameServer.Account account = ToMainMenu(a => a.FreeDraws = 2);
        // Counts copies as cumulative_number + 1 per pet row, so a draw that repeats an owned pet
        // still counts. For example, rows at 0 and 2 make 4, and two draws must make 6.
        int owned = account.User.user_pet.Sum(p => p.cumulative_number + 1);
        OpenGacha(400001).StartGacha(1);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.GachaShowEndA), 20f));
        // Draw again from the result window, as its phase method does.
        Lobby.ChangePhaseToGachaShowFromGachaShow(1);
        // First waits to leave the result phase, then to reach it again; a lone wait for
        // GachaShowEndA would pass at once on the first draw's phase.
        Assert.True(Host.RunUntil(() => !At(LobbyStage.PhaseList.GachaShowEndA), 20f));
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.GachaShowEndA), 20f));
        Assert.Equal(2, account.User.user_pet.Sum(p => p.cumulative_number + 1) - owned);
        Assert.Equal(account.User.user_pet.Count, Player.Instance.m_RemoteData.user_pet.Count);
        NoErrors();
    }

    [Fact]
    public void DrawResyncKeepsEveryPageOfPets()
    {
        // Twenty-five pets: three pages of ten.
        GameServer.Account account = ToMainMenu(a =>
        {
            // The loop tests the count, not i, so an account that already has pets gets only
            // enough codes from 290001 upward to reach 25.
            for (int i = 0; a.User.user_pet.Count < 25; i++)
                a.User.user_pet.Add(new UserPet { ComposeKey = a.User.account_sid + "_" + (290001 + i), account_sid = a.User.account_sid, pet_code = 290001 + i, pet_level = 1 });
        });
        OpenGacha(200001).StartGacha(1);
        UIManager.Instance.m_UILoading.m_PurchaseMsgGoldButtonComponent.onClick.Invoke();
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.GachaShowEndA), 20f));
        // Both code lists are sorted before comparing, so a pet lost or doubled on any page fails
        // while order does not matter.
        Assert.Equal(account.User.user_pet.Select(p => p.pet_code).OrderBy(c => c), Player.Instance.m_RemoteData.user_pet.Select(p => p.pet_code).OrderBy(c => c));
        NoErrors();
    }

    [Fact]
    public void MailListedAndClaimed()
    {
        GameServer.Account account = null;
        // One mail of 200 gold is sent to the account before login, so it is listed when the mail
        // page opens.
        account = ToMainMenu(a => m_Server.SendMail(a, " ", (int)ItemType.Gold, 200));
        LobbyTests.Tap(UIMainPageButton.PageList.Mail);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.Mail), 20f));
        // Exactly one row must exist, and it is kept to check its text and later its removal.
        UIMail mail = Assert.Single(UI.m_UIMailWindow.GetComponentsInChildren<UIMail>(true));
        // The row shows the day it was received, in the player's time zone.
        Assert.True(Host.RunUntil(() => mail.m_RcvTimeTextComponent.text != "", 5f));
        // Today's date in the en-US short form, followed by a space, must begin the text.
        Assert.StartsWith(DateTime.Now.ToString("d", new System.Globalization.CultureInfo("en-US")) + " ", mail.m_RcvTimeTextComponent.text);
        mail.GetMailAttchment();
        // The claim is followed by the attribute refresh (1208), which the main page shows.
        Assert.True(Host.RunUntil(() => UI.m_UIMainPanel.m_GoldTextComponent.text == (GameServer.StartGold + 200).ToString(), 10f));
        Assert.Equal(GameServer.StartGold + 200, account.User.account_gold);
        // The claim must empty both the server's mail and the client's mail list.
        Assert.Empty(account.Mail);
        Assert.Empty(DataCenter.Instance.m_Data.m_MailDataList);
        // The claimed mail plays its effect and goes.
        Assert.True(Host.RunUntil(() => mail == null, 10f));
        NoErrors();
    }

    [Fact]
    public void EverythingTheServerHandsOutHasItsClientData()
    {
        // The account owns, beside a new account's own, what the catalogue sells and the machines draw.
        List<int> codes = m_Server.Products.Select(p => p.item_code).Concat(m_Server.Machines.SelectMany(m => new[] { m.pet_code_one, m.pet_code_two, m.pet_code_three }).Select(IDConverter.GetNumericID)).Distinct().ToList();
        ToMainMenu(a =>
        {
            // code / 100000 gives the kind: 2 marks a pet, and 3 to 5 an item. For example, 402001
            // / 100000 = 4, which is also stored as item_type. Codes already owned are skipped.
            foreach (int code in codes.Where(c => c / 100000 == 2 && !a.User.user_pet.Exists(p => p.pet_code == c)))
                a.User.user_pet.Add(new UserPet { ComposeKey = a.User.account_sid + "_" + code, account_sid = a.User.account_sid, pet_code = code, pet_level = 1 });
            foreach (int code in codes.Where(c => c / 100000 >= 3 && c / 100000 <= 5 && !a.User.user_item.Exists(i => i.item_code == c)))
                a.User.user_item.Add(new UserItem { ComposeKey = a.User.account_sid + "_" + code, account_sid = a.User.account_sid, item_code = code, item_type = code / 100000, item_amount = 1 });
        });
        // The team editor loads an icon for each owned item; the shop's dice opens its preview in the window layer.
        LobbyTests.Tap(UIMainPageButton.PageList.Team);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.TeamEdit), 20f));
        // The editor is left before the shop is opened, since both are reached from the main menu.
        LobbyTests.Click(UI.m_UITeamEditPanel, "QuitButton");
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.MainMenu), 20f));
        // Product sid 2's check must open a preview window whose name is dice D00002's first
        // language entry.
        OpenShopAt(2).CheckPurchaseProduct();
        Assert.Equal(LanguageParser.GetDiceData("D00002")[0], UI.windowTransform.GetComponentInChildren<UIProductPreviewWindow>().productNameTextComponent.text);
        // Each role, pet and item the client was given has its language entry, icon, models and battle data, in both languages.
        foreach (SystemLanguage language in new[] { SystemLanguage.English, SystemLanguage.ChineseTraditional })
        {
            // Switching the current language before each pass makes every lookup below run in both
            // languages.
            UIManager.Instance.m_CurrentLanguage = language;
            foreach (int code in Player.Instance.m_RemoteData.user_role.Select(r => r.role_code).Concat(Player.Instance.m_RemoteData.user_pet.Select(p => p.pet_code)).Concat(Player.Instance.m_RemoteData.user_item.Select(i => i.item_code)))
            {
                string id = IDConverter.GetStringID(code);
                // Kinds 1 and 2 are characters, 3 dice and 4 items; any other kind is looked up as
                // an orb.
                int kind = code / 100000;
                Assert.NotNull(kind <= 2 ? LanguageParser.GetCharacterData(id) : kind == 3 ? LanguageParser.GetDiceData(id) : kind == 4 ? LanguageParser.GetItemInfo(id) : LanguageParser.GetOrbData(id));
                // Characters need an icon, a Character prefab and a model; dice, items and orbs
                // need an icon and a prefab, with orbs in a folder per id. Items also need
                // Item/id, so kind 4 checks three paths: UI/Item/Icon_id, Prefab/Item/id and
                // Item/id.
                string[] paths = kind <= 2 ? new[] { "UI/Character/Icon/" + (kind == 1 ? "Hero" : "Monster") + "/Icon_" + id, "Character/" + id, "CharacterModel/" + id + "/" + id }
                    : new[] { "UI/" + new[] { "Dice", "Item", "Orb" }[kind - 3] + "/Icon_" + id, "Prefab/" + new[] { "Dice/", "Item/", "Orb/" + id + "/" }[kind - 3] + id }.Concat(kind == 4 ? new[] { "Item/" + id } : new string[0]).ToArray();
                // The path is the failure message, so a failing assert names the missing asset.
                foreach (string path in paths) Assert.True(ResourceManager.Instance.LoadAsset(path) != null, path);
            }
        }
        // Every handed-out code of kinds 2 to 5 must be among the client's owned items and pets.
        Assert.Subset(Player.Instance.m_RemoteData.user_item.Select(i => i.item_code).Concat(Player.Instance.m_RemoteData.user_pet.Select(p => p.pet_code)).ToHashSet(), codes.Where(c => c / 100000 >= 2 && c / 100000 <= 5).ToHashSet());
        NoErrors();
    }

    [Fact]
    public void TheMailGachaAndProductButtonsRunTheirHandlers()
    {
        GameServer.Account account = ToMainMenu(a => m_Server.SendMail(a, " ", (int)ItemType.Gold, 200));
        UILoading loading = UIManager.Instance.m_UILoading;
        // A mail row's receive button claims it.
        LobbyTests.Tap(UIMainPageButton.PageList.Mail);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.Mail), 20f));
        // A row's child button named Receive is clicked; the claim is done once the server's mail
        // is empty.
        LobbyTests.Click(UI.m_UIMailWindow, "Receive");
        Assert.True(Host.RunUntil(() => account.Mail.Count == 0, 10f));
        // The mail window's own return handler takes the lobby back to the main menu.
        UI.m_UIMailWindow.GoToMainMenu();
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.MainMenu), 20f));
        // A half-second pause lets the main menu settle before the next tap.
        Host.RunFor(0.5f);

        // A machine's one and ten draw buttons ask for their price; its info button opens the info window.
        UIGacha gacha = OpenGacha(200001);
        LobbyTests.Click(gacha, "One");
        // The one-draw price is 300 and the ten-draw price 3000. HidePurchaseMsg closes each
        // prompt, so the next check reads fresh text.
        Assert.Equal("300", loading.m_PurchaseMsgGoldButtonTextComponent.text);
        loading.HidePurchaseMsg();
        LobbyTests.Click(gacha, "Ten");
        Assert.Equal("3000", loading.m_PurchaseMsgGoldButtonTextComponent.text);
        loading.HidePurchaseMsg();
        LobbyTests.Click(gacha, "Info");
        Assert.NotNull(UI.windowTransform.GetComponentInChildren<UINoticeWindow>());
        // The gacha panel's own end handler returns to the main menu.
        UI.m_UIGachaPanel.GachaPanelEnd();
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.MainMenu), 20f));
        Host.RunFor(0.5f);

        // A product tile is its button: it asks for the price.
        OpenShopAt(1).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.True(loading.IsShowPurchaseWindow);
        NoErrors();
    }

    /// <summary>
    /// A down then an up with one event object and no frames between them counts as a tap on the
    /// tree's touch plane.
    /// </summary>
    static void TapTree(FingerTouchPlane tree)
    {
        var e = new PointerEventData();
        tree.OnPointerDown(e);
        tree.OnPointerUp(e);
    }

    [Fact]
    public void CoinTreeHarvestedWhenReadyAndRefusedBefore()
    {
        GameServer.Account account = ToMainMenu(a =>
        {
            // Tree one became ready a minute ago, and tree two becomes ready an hour from now.
            GameServer.SetTree(a, UICoinTree.TreeID.one, DateTime.UtcNow.AddMinutes(-1));
            GameServer.SetTree(a, UICoinTree.TreeID.two, DateTime.UtcNow.AddHours(1));
        });
        // The unready tree two is tapped first. Gold must end at exactly StartGold + TreeGold, one
        // harvest, so that tap must grant nothing.
        TapTree(UI.CoinTree2Btn);
        TapTree(UI.CoinTree1Btn);
        Assert.True(Host.RunUntil(() => account.User.account_gold == GameServer.StartGold + GameServer.TreeGold, 10f));
        // Harvesting moves tree one's target date about TreeHours ahead; subtracting one hour
        // leaves slack for timing.
        Assert.True(Host.RunUntil(() => DataCenter.Instance.m_Data.m_FarmData[UICoinTree.TreeID.one].targetDate > DateTime.UtcNow.AddHours(GameServer.TreeHours - 1), 10f));
        Assert.Equal(GameServer.StartEmerald, account.User.account_emerald);
        // Once harvested, the tree bears again only at its next date.
        TapTree(UI.CoinTree1Btn);
        Host.RunFor(1f);
        // A second after tapping the harvested tree again, neither the server nor the client shows
        // more gold.
        Assert.Equal(GameServer.StartGold + GameServer.TreeGold, account.User.account_gold);
        Assert.Equal(GameServer.StartGold + GameServer.TreeGold, Player.Instance.gold);
        NoErrors();
    }

    [Fact]
    public void TreeBoughtInTheShopUnlocks()
    {
        ToMainMenu();
        // Tree three starts locked on a logged-in account.
        Assert.DoesNotContain(UICoinTree.TreeID.three, DataCenter.Instance.m_Data.m_FarmData.unlockedTreeID);
        // Product sid 4 opens a preview window, and its Confirm button is what buys it.
        OpenShopAt(4).CheckPurchaseProduct();
        UIProductPreviewWindow window = UI.windowTransform.GetComponentInChildren<UIProductPreviewWindow>();
        Array.Find(window.GetComponentsInChildren<UnityEngine.UI.Button>(), b => b.name == "Confirm").onClick.Invoke();
        Assert.True(Host.RunUntil(() => DataCenter.Instance.m_Data.m_FarmData.unlockedTreeID.Contains(UICoinTree.TreeID.three), 10f));
        // A tree unlocked this way is ready at once: its target date is not in the future.
        Assert.True(DataCenter.Instance.m_Data.m_FarmData[UICoinTree.TreeID.three].targetDate <= DateTime.UtcNow);
        NoErrors();
    }
}
