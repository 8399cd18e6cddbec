/*
 * Defines stage records (roles, item, dice, play kind, attack values, scene, orb amount, score
 * levels and two bonus packages) and groups them in a ScriptableObject loaded per stage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StageBonus
{
    [Range(0, 1000)]
    public int Money;
    [Range(0, 1000)]
    public int Diamond;
    public string Role;
    public string Item;
    public string Seed;
}

[Serializable]
public class StageSettingData
{
    public string       Name;
    public string[]     RoleID;
    public string       ItemID;
    public string       DiceID;
    public StagePlayKind PlayKind;
    [Range(1, 500)]
    public int          AttackPoint;
    [Range(0.1f, 100)]
    public float        AttackMultiple = 1.0f;
    public BattleSceneList Scene;
    public OrbAmountList OrbAmount;
    public int[]        ScoreLevel;
    public StageBonus   PassBonus;
    public StageBonus PlayBonus;
    public string BonusStageGet;

    /// <summary>
    /// Only the name is set here; AttackMultiple keeps its 1.0 default and the other fields stay at
    /// their type defaults until filled in.
    /// </summary>
    public StageSettingData( string _name )
    {
        Name = _name;
    }
}

public class StageSetting : ScriptableObject
{
    public List<StageSettingData> StageList = new List<StageSettingData>();

    public static StageSetting Load( string stage )
    {
        // The path is built from the stage string, so stage "3" loads StageData/S3.asset, and the
        // as cast yields null for any other asset type.
        return MonoSingleton<ResourceManager>.Instance.LoadAsset("StageData/S" + stage + ".asset") as StageSetting;
    }

    private StageSetting()
    {
    }
}
