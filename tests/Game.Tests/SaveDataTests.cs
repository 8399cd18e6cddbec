/*
 * Checks the local saves of Player and DataCenter: what one run writes, the next run reads back; a
 * save that can't be read is deleted and replaced by the starting teams. It also checks that the
 * debug server panel keeps separate files per server and ID. Each test starts the Player singleton
 * with one frame step, so its Start has loaded whatever save the data folder holds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveDataTests : HostTest
{
    /// <summary>The starting team of PlayerData/000000003 in numeric ids.</summary>
    static void AssertStartingTeam(Player player)
    {
        // The starting data holds exactly one owned team.
        Packet.team team = Assert.Single(player.m_LocalData.m_OwnedTeam);
        Assert.Equal(100101, team.captain);
        Assert.Equal(new[] { 200361, 200411, 200461, 200771 }, team.pet_list.Select(p => p.pet_code));
        Assert.Equal((0, 500002, 300001), (team.item_code, team.bead_code, team.dice_code));
        // The current team must be the owned team object itself, not a copy. That is why the edit
        // through m_OwnedTeam in the round-trip test shows up through m_CurrentTeam after
        // reloading.
        Assert.Same(team, player.m_LocalData.m_CurrentTeam);
    }

    static Player StartPlayer()
    {
        Player player = MonoSingleton<Player>.Instance;
        Host.Step();                                   // Player.Start loads the local save
        return player;
    }

    [Fact]
    public void SavedGameReadsBackAsSaved()
    {
        Player player = StartPlayer();
        AssertStartingTeam(player);                    // first run: no file
        player.m_LocalData.m_LastSelectLanguage = SystemLanguage.ChineseTraditional;
        player.m_LocalData.m_OwnedTeam[0].pet_list[2].pet_code = 200211;
        DataCenter center = MonoSingleton<DataCenter>.Instance;
        center.m_Data.m_WateringCount = 3;
        center.m_Data.m_MailDataList.Add(new Packet.message { message_sid = 42, content = "OfficialGift" });
        center.m_Data.m_FarmData.UnlockTree(UICoinTree.TreeID.two);
        center.m_Data.m_FarmData.UpdateTreeData(UICoinTree.TreeID.two, new DateTime(2030, 1, 2), UICoinTree.TreeType.Coin);
        // Both halves are saved: the player's local data and the data center's data live in
        // separate files.
        player.SavePlayerLocalSaveData();
        center.SaveDataToMobile();

        // The data path is set back after the reset so that the second run reads the folder the
        // first run wrote.
        Host.Reset();                                  // the next run
        Host.PersistentDataPath = m_DataPath;
        player = StartPlayer();
        center = MonoSingleton<DataCenter>.Instance;
        center.LoadDataFromMobile();                   // as at login (DataCenter.Initial)
        Assert.Equal(SystemLanguage.ChineseTraditional, player.m_LocalData.m_LastSelectLanguage);
        Assert.Equal(200211, player.m_LocalData.m_CurrentTeam.pet_list[2].pet_code);
        Assert.Equal(3, center.m_Data.m_WateringCount);
        Assert.Equal(42, Assert.Single(center.m_Data.m_MailDataList).message_sid);
        Assert.Equal(new DateTime(2030, 1, 2), center.m_Data.m_FarmData[UICoinTree.TreeID.two].targetDate);
    }

    [Fact]
    public void CorruptSaveStartsFromTheStartingTeamsAndLeavesTheTemplate()
    {
        SocketNetManager net = MonoSingleton<SocketNetManager>.Instance;
        // The save name joins the selected server number and ID, as in the file list the panel
        // test checks, e.g. PlayerInfo60.data for server 6, ID 0.
        string file = Path.Combine(Host.PersistentDataPath, "PlayerInfo" + (int)net.m_CurrentSelectServer + net.m_CurrentSelectID + ".data");
        File.WriteAllText(file, "not a save");
        Player player = StartPlayer();
        AssertStartingTeam(player);
        // The unreadable file is removed rather than left for the next start.
        Assert.False(File.Exists(file));

        // After the player's name changes, the template still has its own name and no owned team.
        // So the starting team was built on a copy, not on the loaded template.
        player.m_LocalData.m_FacebookName = "Ann";
        var template = Resources.Load<PlayerInitialData>("PlayerData/000000003").m_InitialLocalSaveData;
        Assert.Empty(template.m_OwnedTeam);
        Assert.Equal("KeyMan", template.m_FacebookName);
    }

    [Fact]
    public void DebugServerPanelSwitchesToEachServersFiles()
    {
        Player player = StartPlayer();
        SocketNetManager net = MonoSingleton<SocketNetManager>.Instance;
        DataCenter center = MonoSingleton<DataCenter>.Instance;
        // The second server is always different from the first: 7 if the first is 6, else 6.
        int first = (int)net.m_CurrentSelectServer, second = first == 6 ? 7 : 6;
        var panel = new GameObject("UIServerSelect").AddComponent<UIServerSelect>();
        Image NewImage() { return new GameObject("Button").AddComponent<Image>(); }
        panel.m_ServerBtnImgComponentAry = Enumerable.Range(0, 9).Select(i => NewImage()).ToArray();
        panel.m_IDBtnImgComponentAry = Enumerable.Range(0, 5).Select(i => NewImage()).ToArray();

        player.m_LocalData.m_FacebookName = "first";
        center.m_Data.m_WateringCount = 1;
        // A server with no files yet starts from the starting teams with a zeroed data center.
        panel.SetServer(second);
        AssertStartingTeam(player);                    // nothing saved for that server yet
        Assert.Equal(0, center.m_Data.m_WateringCount);
        player.m_LocalData.m_FacebookName = "second";
        center.m_Data.m_WateringCount = 2;

        // Switching back restores the values set before leaving. So each switch saves the current
        // server's data and loads the target's.
        panel.SetServer(first);
        Assert.Equal(("first", 1), (player.m_LocalData.m_FacebookName, center.m_Data.m_WateringCount));
        panel.SetServer(second);
        Assert.Equal(("second", 2), (player.m_LocalData.m_FacebookName, center.m_Data.m_WateringCount));

        // IDs within one server behave the same way: ID 2 starts at zero, and each switch keeps
        // its own count.
        panel.SetID(2);
        Assert.Equal(0, center.m_Data.m_WateringCount);
        center.m_Data.m_WateringCount = 5;
        panel.SetID(0);
        Assert.Equal(2, center.m_Data.m_WateringCount);
        panel.SetID(2);
        Assert.Equal(5, center.m_Data.m_WateringCount);
        // Six files are expected: both kinds for the first server with ID 0, and for the second
        // server with IDs 0 and 2.
        foreach (string file in new[] { "PlayerInfo" + first + "0", "DataCenter" + first + "0", "PlayerInfo" + second + "0",
            "DataCenter" + second + "0", "PlayerInfo" + second + "2", "DataCenter" + second + "2" })
            Assert.True(File.Exists(Path.Combine(m_DataPath, file + ".data")), file);
    }
}
