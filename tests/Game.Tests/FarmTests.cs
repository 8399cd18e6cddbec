using System;
using System.Globalization;
using Packet;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The farm (FarmStage), entered by the main page's Farm button after login, against the stand-in game
/// server: a pet and a seed dropped on a tree and planted, the planting restored on entering again, the
/// harvest taken in and listed on the reward panel, friends' watering cutting the time, and a locked tree
/// refusing the drop.
/// </summary>
public class FarmTests : LoggedInTest
{
    const string Pet = "M00011001", Seed = "C00001";
    /// <summary>The pets and seeds of the two trees a returning player has planted.</summary>
    static readonly string[] Pets = { "M00361001", "M00411001" }, Seeds = { "C00002", "C00003" };

    /// <summary>Logs in an account whose first field is unlocked (a coin field, as the login data says) and ends at the given UTC time,
    /// and with <paramref name="fieldTwo"/> its second (an emerald field) too; it owns the test's pets (those of its teams among them) and a seed of each kind.</summary>
    GameServer.Account LoginWithFarm(DateTime fieldOneEnd, bool fieldTwo = false)
    {
        GameServer.Account account = Login(TutorialProgress.TutorialProgressComplete, a =>
        {
            a.User.farming_data.field_status = 1;
            a.User.farming_data.one_fruit_status = (int)UICoinTree.TreeType.Coin;
            a.User.farming_data.one_end_date = long.Parse(fieldOneEnd.AddHours(8).ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            if (fieldTwo) GameServer.SetTree(a, UICoinTree.TreeID.two, fieldOneEnd);
            foreach (string pet in new[] { Pet, Pets[0], Pets[1] })
                if (!a.User.user_pet.Exists(p => p.pet_code == IDConverter.GetNumericID(pet)))
                    a.User.user_pet.Add(new UserPet { ComposeKey = "1_" + IDConverter.GetNumericID(pet), account_sid = 1, pet_code = IDConverter.GetNumericID(pet), pet_level = 1 });
            foreach (string seed in new[] { Seed, Seeds[0], Seeds[1] })
                a.User.user_item.Add(new UserItem { ComposeKey = "1_" + IDConverter.GetNumericID(seed), account_sid = 1, item_code = IDConverter.GetNumericID(seed), item_type = 8, item_amount = 1 });
        });
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_IsChangeStageComplete, 20f));
        return account;
    }

    /// <summary>Enters the farm by the main page's Farm button, as a player does.</summary>
    static FarmStage EnterFarm()
    {
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.MainMenu, 30f));
        LobbyTests.Tap(UIMainPageButton.PageList.Farm);
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_IsChangeStageComplete && StageManager.Instance.m_FarmStage != null, 10f));
        Host.RunFor(0.2f);
        return StageManager.Instance.m_FarmStage;
    }

    /// <summary>Leaves the farm by its home button, back to the lobby.</summary>
    static void LeaveFarm()
    {
        Find<Button>("UIFarm/HomeButton").onClick.Invoke();
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_IsChangeStageComplete && StageManager.Instance.m_CurrentStage == StageManager.StageList.LobbyStage, 10f));
    }

    static T Find<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }

    /// <summary>Drags the pet and the seed from the farm's lists onto the tree's panel, as a drop there does.</summary>
    static void Drop(string plant, string pet = Pet, string seed = Seed)
    {
        Find<DropDetect>(plant).OnDrop(Find<UIDragAndDrop>(pet));
        Find<DropDetect>(plant).OnDrop(Find<UIDragAndDrop>(seed));
    }

    [Fact]
    public void TheMainPagesFarmButtonLeadsToTheFarm()
    {
        LoginWithFarm(DateTime.UtcNow);
        LobbyStage lobby = StageManager.Instance.m_LobbyStage;
        Assert.True(Host.RunUntil(() => lobby.m_CurrentPhase == LobbyStage.PhaseList.MainMenu, 30f));
        var e = new UnityEngine.EventSystems.PointerEventData { pressPosition = Vector2.zero, position = Vector2.zero };
        UIMainPageButton farm = Array.Find(UIManager.Instance.m_UILobby.m_UIMainPanel.GetComponentsInChildren<UIMainPageButton>(), b => b.m_Page == UIMainPageButton.PageList.Farm);
        farm.OnPointerDown(e);
        farm.OnPointerUp(e);
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_IsChangeStageComplete && StageManager.Instance.m_FarmStage != null, 20f));
        Assert.Null(StageManager.Instance.m_LobbyStage);
    }

    [Fact]
    public void PlantingRestoredOnReentryKeepsItsEnd()
    {
        LoginWithFarm(DateTime.UtcNow);
        EnterFarm();
        Drop("UIFarm/Plant1");
        Find<Button>("UIFarm/Plant1/OK").onClick.Invoke();
        FarmTree tree = Find<FarmTree>("Farm/Tree1");
        DateTime end = tree.targetDateTime;
        Assert.True(Host.RunUntil(() => tree.petSeat.transform.childCount == 1, 2f));

        // Back on the farm a few seconds later: the planting is restored with the end it was given, still growing.
        LeaveFarm();
        AtPace(() => false, 3f);
        EnterFarm();
        tree = Find<FarmTree>("Farm/Tree1");
        Assert.Equal(Seed, tree.seedID);
        Assert.Equal(FarmTree.State.Growing, tree.state);
        Assert.InRange((tree.targetDateTime - end).TotalSeconds, -1, 1);
    }

    [Fact]
    public void HarvestIsTakenInListedOnThePanelAndClosed()
    {
        GameServer.Account account = LoginWithFarm(DateTime.UtcNow, true);
        EnterFarm();
        var exceptions = new System.Collections.Generic.List<string>();
        Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception) exceptions.Add(text + "\n" + stack); };
        Drop("UIFarm/Plant1", Pets[0], Seeds[0]);
        Find<Button>("UIFarm/Plant1/OK").onClick.Invoke();
        Drop("UIFarm/Plant2", Pets[1], Seeds[1]);
        Find<Button>("UIFarm/Plant2/OK").onClick.Invoke();
        FarmTree one = Find<FarmTree>("Farm/Tree1"), two = Find<FarmTree>("Farm/Tree2");
        Assert.True(Host.RunUntil(() => one.petSeat.transform.childCount == 1 && two.petSeat.transform.childCount == 1, 2f));

        // Six friends have watered since: entered again, the two restored plantings are cut by their 60 s and ripe.
        LeaveFarm();
        DataCenter.Instance.m_Data.m_WateringCount = 6;
        EnterFarm();
        Assert.True(Host.RunUntil(() => UIManager.Instance.m_UILoading.m_MsgCheckedAction != null, 5f));
        UIManager.Instance.m_UILoading.CloseMsgWindow();
        Assert.True(AtPace(() => GameObject.Find("UIFarm/HarvestButton") != null, 15f));
        one = Find<FarmTree>("Farm/Tree1");
        two = Find<FarmTree>("Farm/Tree2");

        Find<Button>("UIFarm/HarvestButton").onClick.Invoke();
        FarmResultPanel panel = Find<FarmResultPanel>("UIFarm/ResultPanel");
        Animator animator = panel.GetComponentInChildren<Animator>();
        Assert.True(AtPace(() => animator.GetBool("InOut"), 30f));
        Assert.Equal(GameServer.StartGold + GameServer.TreeGold, account.User.account_gold);
        Assert.Equal(GameServer.StartEmerald + GameServer.TreeEmerald, account.User.account_emerald);
        Assert.Equal(account.User.account_gold, Player.Instance.gold);
        Assert.Equal(account.User.account_emerald + account.User.official_emerald, Player.Instance.emerald);
        // The panel lists the gold and the emerald; its close button closes it.
        Assert.True(panel.transform.GetChild(0).childCount == 1 && panel.transform.GetChild(1).childCount == 1);
        Find<Button>("UIFarm/ResultPanel/CloseButton").onClick.Invoke();
        Assert.False(animator.GetBool("InOut"));

        // The trees sink back, their pets come back to the list, and nothing throws afterwards.
        Assert.True(AtPace(() => one.state == FarmTree.State.None && two.state == FarmTree.State.None, 10f));
        Host.RunFor(11f); // a tree's update, were it left running, comes every 10 s with its next date 8 h away
        Assert.True(GameObject.Find(Pets[0]) != null && GameObject.Find(Pets[1]) != null);
        Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));

        // Home: the main page shows the server's gold and emerald, and the coin trees wait for its next dates.
        LeaveFarm();
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.MainMenu, 30f));
        Host.RunFor(1f);
        UIMainPage main = UIManager.Instance.m_UILobby.m_UIMainPanel;
        Assert.Equal(account.User.account_gold.ToString(), main.m_GoldTextComponent.text);
        Assert.Equal((account.User.account_emerald + account.User.official_emerald).ToString(), main.m_EmeraldTextComponent.text);
        foreach (UICoinTree coinTree in StageManager.Instance.m_LobbyStage.m_LobbySceneRoot.coinTreeAry)
            Assert.False(coinTree.awardTime);
    }

    [Fact]
    public void FriendsWateringCutsTheGrowTime()
    {
        LoginWithFarm(DateTime.UtcNow.AddHours(1));
        EnterFarm();
        Drop("UIFarm/Plant1");
        Find<Button>("UIFarm/Plant1/OK").onClick.Invoke();
        DataCenter.FarmTreeData.TreeData saved = DataCenter.Instance.m_Data.m_FarmData[UICoinTree.TreeID.one];
        DateTime end = saved.targetDate;

        // Two friends have watered since: the farm tells of it when entered and cuts 10 s for each.
        LeaveFarm();
        DataCenter.Instance.m_Data.m_WateringCount = 2;
        EnterFarm();
        Assert.True(Host.RunUntil(() => UIManager.Instance.m_UILoading.m_MsgCheckedAction != null, 5f));
        UIManager.Instance.m_UILoading.CloseMsgWindow();
        Host.RunFor(0.2f);
        Assert.Equal(end.AddSeconds(-20), saved.targetDate);
        Assert.InRange((end.AddSeconds(-20) - Find<FarmTree>("Farm/Tree1").targetDateTime).TotalSeconds, -2, 2);
        Assert.Equal(0, DataCenter.Instance.m_Data.m_WateringCount);
    }

    [Fact]
    public void LockedTreeRefusesThePlanting()
    {
        LoginWithFarm(DateTime.UtcNow.AddHours(1));
        EnterFarm();
        Drop("UIFarm/Plant2");
        Assert.Null(Find<FarmTree>("Farm/Tree2").petID);
        Assert.True(Find<FarmTree>("Farm/Tree2").imageLock.activeSelf);
        Assert.True(GameObject.Find(Pet).activeSelf);

        Drop("UIFarm/Plant1");
        Assert.Equal(Pet, Find<FarmTree>("Farm/Tree1").petID);
        Assert.False(Find<FarmTree>("Farm/Tree1").imageLock.activeSelf);
    }
}
