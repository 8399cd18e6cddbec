/*
 * Stores per-stage AI tuning entries (orb amount, forget multiple, cheat rate, remember rates and
 * times) in a ScriptableObject loaded from one of two assets, one for single play and one for
 * versus.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AISettingData
{
    [Range(0,16)]
    public uint OrbAmount;
    [Range(0,1)]
    public float ForgetMultiple;
    [Range(0,100)]
    public uint CheatRate;
    /// <summary>
    /// In the inspector, Range applies to each array element, so every RememberRate entry is held
    /// between 0 and 100 there.
    /// </summary>
    [Range(0,100)]
    public uint[] RememberRate;
    [Range(0,30)]
    public uint[] RememberTime;
}

public class AISetting : ScriptableObject
{
    public List<AISettingData> StageAIList = new List<AISettingData>();

    public static AISetting SingleLoad()
    {
        return MonoSingleton<ResourceManager>.Instance.LoadAsset("AI/AISingleSetting.asset") as AISetting;
    }
    public static AISetting VersusLoad()
    {
        return MonoSingleton<ResourceManager>.Instance.LoadAsset("AI/AIVersusSetting.asset") as AISetting;
    }

    private AISetting()
    {
    }
}
