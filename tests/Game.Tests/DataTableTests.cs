/*
 * Checks that the tables loaded at login hold what the lobby and the battle read.
 * DataTable.Initial is started, and frames run until the game setting, the character parameters
 * and both kinds of skill icon are in. Settings, dice mappings and character parameters, looked up
 * through DataCenter, are then compared with known values. Finally, each character id of the
 * starting team and of the stages of worlds 00 and 01 must have parameters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTableTests : HostTest
{
    [Fact]
    public void LoginLoadsTheTablesTheLobbyAndBattleRead()
    {
        DataTable table = MonoSingleton<DataTable>.Instance;
        table.Initial();                               // as UIStartPage does at login
        // The lookups below run only once all four of these report data, after at most 5 seconds
        // of frames.
        Assert.True(Host.RunUntil(() => table.GetOZGameSetting() != null && table.m_CharacterParamDic.Count > 0
            && table.GetSkillIconFileName(SkillID.AddHP) != null && table.GetAdvancedSkillIcon(1) != null, 5f));

        Assert.Equal(10f, table.GetOZGameSetting().timeoutSetting);
        Assert.True(table.isFunctionEnabled(OZGameSetting.FunctionVersionControl.AdvancedSkill));
        Assert.Equal(6, table.GetOZGameSetting().rarityBuffLevelSetting.Length);

        DiceSkillMapping.DiceMappingData dice = table.GetDiceSetting("D01001");
        Assert.NotNull(dice.settingProperty.diceProperty);
        Assert.Equal(new[] { SkillID.AddHP }, table.GetDiceSkill("D01001"));
        Assert.Null(table.GetDiceSetting("D00001"));   // the plain dice: the battle keeps its own

        DataCenter center = MonoSingleton<DataCenter>.Instance;
        // DataCenter takes the numeric form of an id as well: 200361 is the number of M00361001.
        Assert.Equal("Common", center.GetCharacterParam(200361).m_BindHeroID);
        Assert.Equal(20, center.GetCharacterParam("H00011001").m_HealthPoint);
        // An id with no parameters gives null rather than throwing.
        Assert.Null(center.GetCharacterParam("M09991001"));

        // Every character of the starting team and of the stages has its parameters.
        var start = Resources.Load<PlayerInitialData>("PlayerData/000000003").IniTeamList.SelectMany(t => t.m_CharacterIDAry);
        var stages = new[] { "00", "01" }.SelectMany(w => StageSetting.Load(w).StageList).SelectMany(s => s.RoleID);
        Assert.All(start.Concat(stages), id => Assert.NotNull(center.GetCharacterParam(id)));
    }
}
