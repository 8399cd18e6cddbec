using System;
using System.Globalization;
using Packet;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The farm (FarmStage), entered by StageManager.ChangeStage after login, against the stand-in game
/// server: a pet and a seed dropped on a tree and planted, the tree growing to its harvest, friends'
/// watering cutting the time, and a locked tree refusing the drop.
/// </summary>
public class FarmTests : LoggedInTest
{
    const string Pet = "M00011001", Seed = "C00001";

    /// <summary>Logs in an account whose first field is unlocked (a coin field, as the login data says) and ends at the given UTC time; it owns the test's pet and one seed.</summary>
    GameServer.Account LoginWithFarm(DateTime fieldOneEnd)
    {
        GameServer.Account account = m_Server.Create(Player.Instance.GetLoginToken());
        account.User.tutorial_progress = (int)TutorialProgress.TutorialProgressComplete;
        account.User.farming_data.field_status = 1;
        account.User.farming_data.one_fruit_status = (int)UICoinTree.TreeType.Coin;
        account.User.farming_data.one_end_date = long.Parse(fieldOneEnd.AddHours(8).ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
        account.User.user_pet.Add(new UserPet { ComposeKey = "1_200011", account_sid = 1, pet_code = IDConverter.GetNumericID(Pet), pet_level = 1 });
        account.User.user_item.Add(new UserItem { ComposeKey = "1_800001", account_sid = 1, item_code = IDConverter.GetNumericID(Seed), item_type = 8, item_amount = 1 });
        UIStartPage page = (UIStartPage)UnityEngine.Object.FindObjectOfType(typeof(UIStartPage));
        SocketNetManager.Instance.ConnectToProxy(code => page.StartCoroutine("CheckServerService"));
        Assert.True(Host.RunUntil(() => SocketNetManager.Instance.m_IsLoggedIn && StageManager.Instance.m_IsChangeStageComplete, 20f));
        return account;
    }

    static FarmStage EnterFarm()
    {
        StageManager.Instance.ChangeStage(StageManager.StageList.FarmStage);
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
    static void Drop(string plant)
    {
        Find<DropDetect>(plant).OnDrop(Find<UIDragAndDrop>(Pet));
        Find<DropDetect>(plant).OnDrop(Find<UIDragAndDrop>(Seed));
    }

    [Fact]
    public void PlantedTreeGrowsAndIsHarvestedToTheRewardPanel()
    {
        GameServer.Account account = LoginWithFarm(DateTime.UtcNow);
        EnterFarm();
        Drop("UIFarm/Plant1");
        Find<Button>("UIFarm/Plant1/OK").onClick.Invoke();
        FarmTree tree = Find<FarmTree>("Farm/Tree1");
        Assert.Equal(FarmTree.State.Growing, tree.state);
        Assert.Equal(Pet, DataCenter.Instance.m_Data.m_FarmData[UICoinTree.TreeID.one].petID);
        Assert.True(Host.RunUntil(() => tree.petSeat.transform.childCount == 1, 2f));

        // Back on the farm once the field's end date has come: the planting is restored, grown.
        LeaveFarm();
        EnterFarm();
        tree = Find<FarmTree>("Farm/Tree1");
        Assert.Equal(Seed, tree.seedID);
        Assert.True(Host.RunUntil(() => GameObject.Find("UIFarm/HarvestButton") != null, 15f));
        Assert.Equal(FarmTree.State.GrowingFinish, tree.state);

        Find<Button>("UIFarm/HarvestButton").onClick.Invoke();
        Animator panel = Find<FarmResultPanel>("UIFarm/ResultPanel").GetComponentInChildren<Animator>();
        Assert.True(Host.RunUntil(() => panel.GetBool("InOut"), 30f));
        Assert.True(account.User.farming_data.one_end_date > long.Parse(DateTime.UtcNow.AddHours(8).ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)));
        // The tree sinks back over a second of the clock, and the pet is free again.
        Assert.True(Host.RunUntil(() => tree.state == FarmTree.State.None, 60f));
        Assert.False(DataCenter.Instance.m_Data.m_FarmData.PetIsWorking(Pet));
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
