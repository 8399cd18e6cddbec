/*
 * Holds a list of per-round AI entries, each pairing a remaining-orb count with rate values, read
 * as one asset through the resource manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AIChanegeRound
{
    [Range(2,16)]
    public uint RemainOrb;
    [Range(0,100)]
    public uint[] Rate;
}

public class AIRoundSetting : ScriptableObject
{
    public List<AIChanegeRound> RoundSettingList = new List<AIChanegeRound>();

    public static AIRoundSetting Load()
    {
        // The as cast returns null when the loaded object is not an AIRoundSetting.
        return MonoSingleton<ResourceManager>.Instance.LoadAsset("AI/AIRoundSetting.asset") as AIRoundSetting;
    }

    private AIRoundSetting()
    {
    }
}
