/*
 * Lists music, sound effects and voice clips by name with per-clip volume, grouped into battle and
 * flow sets inside one ScriptableObject loaded from the Audio folder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AudioData
{
    public string Name;
    public bool Loop;
    /// <summary>
    /// The 0.01 floor keeps an inspector-set fade duration above zero.
    /// </summary>
    [Range(0.01f, 10)]
    public float FadeTime = 1.0f;
    [Range(0, 1)]
    public float Volume = 1.0f;

    /// <summary>
    /// Only the name is set here, so Loop stays false and FadeTime and Volume keep their 1.0
    /// defaults.
    /// </summary>
    public AudioData( string _name )
    {
        Name = _name;
    }
}

[Serializable]
public class SoundEffectData
{
    public string Name;
    [Range(0, 1)]
    public float Volume = 1.0f;

    public SoundEffectData( string _name )
    {
        Name = _name;
    }
}

public class AudioSetting : ScriptableObject
{
    public List<AudioData> BGMBattle = new List<AudioData>();
    public List<AudioData> BGMFlow = new List<AudioData>();

    public List<SoundEffectData> SEBattle = new List<SoundEffectData>();
    public List<SoundEffectData> SEFlow = new List<SoundEffectData>();
    public List<SoundEffectData> Voice = new List<SoundEffectData>();

    public static AudioSetting Load()
    {
        // Unlike the AI and stage loaders, this asset path has no .asset extension.
        return MonoSingleton<ResourceManager>.Instance.LoadAsset("Audio/AudioSetting") as AudioSetting;
    }

    private AudioSetting()
    {
    }
}
