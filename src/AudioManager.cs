using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Music, sound effects and voices. The clips come in five sets named by Audio/AudioSetting
/// (BGMFlow, SEFlow, BGMBattle, SEBattle, Voice), each list indexed by its id enum in
/// SoundDefinition.cs; a set is loaded through ResourceManager from "Audio/&lt;Name&gt;" into an
/// AudioDataSource on this object and held until it is released. StageManager keeps one side at a time: the flow sets outside battle,
/// the battle sets and voices in battle.
/// One music channel plays the flow or battle track, a second plays the "last music" (a battle
/// track laid over the lowered music: a finisher or the result), a third the looping effect;
/// effects share a small pool of channels and voices have one of their own.
/// The music and sound switches are kept in Player.m_LocalData (m_IsMusicOn/m_IsSoundOn), with
/// the other local settings.
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    #region Constants
    /// <summary>
    /// Clips live under Resources/Audio (or the bundle holding that path) by their setting name.
    /// </summary>
    private const string AUDIO_PATH = "Audio/";
    private const int SE_CHANNEL_COUNT = 8;
    /// <summary>
    /// Share of its own volume that a lowered music track keeps (BGMFlowVolumeSub/BGMBattleVolumeSub).
    /// </summary>
    private const float LOWERED_VOLUME_RATE = 0.3f;
    /// <summary>
    /// Pitch of the music while a player is close to losing (AdjustMusicPitch).
    /// </summary>
    private const float ADJUSTED_MUSIC_PITCH = 1.2f;
    private const int NONE = -1;
    #endregion

    #region Clip sets
    /// <summary>
    /// One list of AudioSetting: its clips sit in an AudioDataSource on this object, indexed by
    /// the list's id enum. m_IsHeld is set while the set is loading or loaded; m_Version changes
    /// on release, so loads still under way for a dropped set are ignored.
    /// </summary>
    private class AudioClipSet
    {
        public AudioDataSource m_Source;
        public bool m_IsHeld;
        public int m_LoadedCount;
        public int m_Version;

        public AudioClipSet(AudioDataSource _Source)
        {
            m_Source = _Source;
        }

        public List<AudioClip> Clips
        {
            get { return m_Source.m_SoundSourceList; }
        }

        public bool IsLoaded
        {
            get { return m_IsHeld && m_LoadedCount == Clips.Count; }
        }

        /// <summary>
        /// Whether the set is loaded or loading and its list has an entry at _Index.
        /// </summary>
        public bool HasEntry(int _Index)
        {
            return m_IsHeld && _Index >= 0 && _Index < Clips.Count;
        }

        public AudioClip GetClip(int _Index)
        {
            return HasEntry(_Index) ? Clips[_Index] : null;
        }
    }

    private AudioSetting m_AudioSetting;
    private AudioClipSet m_FlowMusicSet;
    private AudioClipSet m_FlowSESet;
    private AudioClipSet m_BattleMusicSet;
    private AudioClipSet m_BattleSESet;
    private AudioClipSet m_VoiceSet;
    #endregion

    #region Channels
    private AudioSource m_MusicSource;
    private AudioSource m_LastMusicSource;
    private AudioSource m_LoopSESource;
    private AudioSource m_VoiceSource;
    private AudioSource[] m_SESources = new AudioSource[SE_CHANNEL_COUNT];
    private int m_NextSEChannel = 0;
    #endregion

    #region State
    // The music channel holds at most one track: a flow track or a battle track.
    private FlowMusicList m_FlowMusic = FlowMusicList.BGM_F_NONE;
    private BattleMusicList m_BattleMusic = BattleMusicList.BGM_B_NONE;
    private BattleMusicList m_NextBattleMusic = BattleMusicList.BGM_B_NONE;
    private AudioData m_MusicData;
    private bool m_MusicStarted = false;

    // Last music: indexes of BattleMusicList.
    private int m_LastMusic = NONE;
    private int m_NextLastMusic = NONE;
    private AudioData m_LastMusicData;
    private bool m_LastMusicStarted = false;

    private bool m_IsMusicOn = true;
    private bool m_IsSoundOn = true;
    private float m_FlowMusicRate = 1f;
    private float m_BattleMusicRate = 1f;
    private float m_MusicPitch = 1f;
    #endregion

    void Awake()
    {
        m_FlowMusicSet = new AudioClipSet(this.gameObject.AddComponent<AudioDataSource>());
        m_FlowSESet = new AudioClipSet(this.gameObject.AddComponent<AudioDataSource>());
        m_BattleMusicSet = new AudioClipSet(this.gameObject.AddComponent<AudioDataSource>());
        m_BattleSESet = new AudioClipSet(this.gameObject.AddComponent<AudioDataSource>());
        m_VoiceSet = new AudioClipSet(this.gameObject.AddComponent<AudioDataSource>());

        m_MusicSource = CreateChannel(true);
        m_LastMusicSource = CreateChannel(false);
        m_LoopSESource = CreateChannel(true);
        m_VoiceSource = CreateChannel(false);
        for (int i = 0; i < SE_CHANNEL_COUNT; i++)
        {
            m_SESources[i] = CreateChannel(false);
        }
    }

    void Update()
    {
        // A track that does not loop gives way to its follower once it has played out.
        if (m_MusicStarted && !m_MusicSource.loop && !m_MusicSource.isPlaying)
        {
            BattleMusicList next = m_NextBattleMusic;
            if (m_BattleMusic != BattleMusicList.BGM_B_NONE && next != BattleMusicList.BGM_B_NONE)
            {
                PlayBattleMusic(next, BattleMusicList.BGM_B_NONE);
            }
            else
            {
                StopMusic();
            }
        }

        if (m_LastMusicStarted && !m_LastMusicSource.loop && !m_LastMusicSource.isPlaying)
        {
            if (m_NextLastMusic != NONE)
            {
                PlayLastMusic(m_NextLastMusic, NONE);
            }
            else
            {
                StopLastMusic();
            }
        }

        FadeTowards(m_MusicSource, m_MusicData, GetMusicTargetVolume());
        FadeTowards(m_LastMusicSource, m_LastMusicData, m_LastMusicData != null ? m_LastMusicData.Volume : 0f);
    }

    #region Setup
    /// <summary>
    /// Called at login (UIStartPage) and by CheckMode: reads the audio setting and takes the music
    /// and sound switches from the player's local settings.
    /// </summary>
    public void Initial()
    {
        GetAudioSetting();

        Player player = MonoSingleton<Player>.Instance;
        if (player.m_LocalData != null)
        {
            m_IsMusicOn = player.m_LocalData.m_IsMusicOn;
            m_IsSoundOn = player.m_LocalData.m_IsSoundOn;
        }
        ApplyMute();
    }

    private AudioSetting GetAudioSetting()
    {
        if (m_AudioSetting == null)
        {
            m_AudioSetting = AudioSetting.Load();
            if (m_AudioSetting == null)
            {
                Debug.LogError("AudioManager: Audio/AudioSetting is missing.");
            }
        }
        return m_AudioSetting;
    }

    private AudioSource CreateChannel(bool _Loop)
    {
        AudioSource source = this.gameObject.AddComponent<AudioSource>();
        source.loop = _Loop;
        return source;
    }
    #endregion

    #region Load and release
    public void LoadFlowMusic()
    {
        AudioSetting setting = GetAudioSetting();
        m_FlowMusicRate = 1f;
        LoadSet(m_FlowMusicSet, setting != null ? setting.BGMFlow.ConvertAll(x => x.Name) : null);
    }

    public void LoadFlowEffect()
    {
        AudioSetting setting = GetAudioSetting();
        LoadSet(m_FlowSESet, setting != null ? setting.SEFlow.ConvertAll(x => x.Name) : null);
    }

    public void LoadBattleMusic()
    {
        AudioSetting setting = GetAudioSetting();
        // Each battle starts at full volume, even if the lobby lowered the battle music before it.
        m_BattleMusicRate = 1f;
        LoadSet(m_BattleMusicSet, setting != null ? setting.BGMBattle.ConvertAll(x => x.Name) : null);
    }

    public void LoadBattleEffect()
    {
        AudioSetting setting = GetAudioSetting();
        LoadSet(m_BattleSESet, setting != null ? setting.SEBattle.ConvertAll(x => x.Name) : null);
    }

    public void LoadVoice()
    {
        AudioSetting setting = GetAudioSetting();
        LoadSet(m_VoiceSet, setting != null ? setting.Voice.ConvertAll(x => x.Name) : null);
    }

    /// <summary>
    /// The lobby, farm and rank stages wait on this: flow music and flow effects are loaded.
    /// </summary>
    public bool IsLoadFlowComplete()
    {
        return m_FlowMusicSet.IsLoaded && m_FlowSESet.IsLoaded;
    }

    /// <summary>
    /// The battle and tutorial stages wait on this: battle music, battle effects and voices are loaded.
    /// </summary>
    public bool IsLoadBattleComplete()
    {
        return m_BattleMusicSet.IsLoaded && m_BattleSESet.IsLoaded && m_VoiceSet.IsLoaded;
    }

    /// <summary>
    /// Drops the flow sets (StageManager, on the way into a battle); a flow track still playing stops.
    /// </summary>
    public void ReleaseFlowAudio()
    {
        if (m_FlowMusic != FlowMusicList.BGM_F_NONE)
        {
            StopMusic();
        }
        StopChannelsUsing(m_FlowSESet);
        ReleaseSet(m_FlowMusicSet);
        ReleaseSet(m_FlowSESet);
        m_FlowMusicRate = 1f;
        RestoreMusicPitch();
    }

    /// <summary>
    /// Drops the battle sets and voices (StageManager, on the way out of a battle); battle and last
    /// music stop.
    /// </summary>
    public void ReleaseBattleAudio()
    {
        if (m_BattleMusic != BattleMusicList.BGM_B_NONE)
        {
            StopMusic();
        }
        StopLastMusic();
        StopChannelsUsing(m_BattleSESet);
        StopChannelsUsing(m_VoiceSet);
        ReleaseSet(m_BattleMusicSet);
        ReleaseSet(m_BattleSESet);
        ReleaseSet(m_VoiceSet);
        m_BattleMusicRate = 1f;
        RestoreMusicPitch();
    }

    /// <summary>
    /// Stops everything and drops every set (back to the start page).
    /// </summary>
    public void Release()
    {
        Stop();
        ReleaseFlowAudio();
        ReleaseBattleAudio();
    }

    private void LoadSet(AudioClipSet _Set, List<string> _Names)
    {
        // A set already loaded or loading is kept as it is, with what is playing from it.
        if (_Set.m_IsHeld)
        {
            return;
        }

        if (_Names == null)
        {
            _Names = new List<string>();
        }

        _Set.m_IsHeld = true;
        _Set.m_LoadedCount = 0;
        _Set.Clips.Clear();
        _Set.Clips.AddRange(new AudioClip[_Names.Count]);
        int version = _Set.m_Version;

        for (int i = 0; i < _Names.Count; i++)
        {
            if (string.IsNullOrEmpty(_Names[i]))
            {
                _Set.m_LoadedCount++;
                continue;
            }

            // A clip with no file arrives as a blank clip (or null) and still counts as loaded.
            MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc<int>(AUDIO_PATH + _Names[i], (Object clip, int index) =>
            {
                if (version != _Set.m_Version)
                {
                    return;
                }
                _Set.Clips[index] = clip as AudioClip;
                _Set.m_LoadedCount++;
                StartWaitingMusic();
            }, i, typeof(AudioClip));
        }
    }

    private void ReleaseSet(AudioClipSet _Set)
    {
        _Set.m_Version++;
        _Set.m_IsHeld = false;
        _Set.m_LoadedCount = 0;
        _Set.Clips.Clear();
    }

    private void StopChannelsUsing(AudioClipSet _Set)
    {
        List<AudioSource> sources = new List<AudioSource>(m_SESources);
        sources.Add(m_LoopSESource);
        sources.Add(m_VoiceSource);
        foreach (AudioSource source in sources)
        {
            if (source.clip != null && _Set.Clips.Contains(source.clip))
            {
                source.Stop();
                source.clip = null;
            }
        }
    }
    #endregion

    #region Music
    public void PlayFlowMusic(FlowMusicList _Music)
    {
        if (_Music == FlowMusicList.BGM_F_NONE)
        {
            StopMusic();
            return;
        }
        // The track already on the channel goes on rather than starting over; with the flow set
        // neither loaded nor loading (in battle), or no entry for the id, there is nothing to play.
        if (m_FlowMusic == _Music || !m_FlowMusicSet.HasEntry((int)_Music))
        {
            return;
        }

        StopMusic();
        m_FlowMusic = _Music;
        m_MusicData = GetMusicData(GetAudioSetting() != null ? m_AudioSetting.BGMFlow : null, (int)_Music);
        StartWaitingMusic();
    }

    /// <summary>
    /// Plays _Music on the music channel; when it does not loop, _Next follows once it has played
    /// out (BGM_B_NONE: nothing follows).
    /// </summary>
    public void PlayBattleMusic(BattleMusicList _Music, BattleMusicList _Next)
    {
        if (_Music == BattleMusicList.BGM_B_NONE)
        {
            StopMusic();
            return;
        }
        if (!m_BattleMusicSet.HasEntry((int)_Music))
        {
            return;
        }
        m_NextBattleMusic = _Next;
        if (m_BattleMusic == _Music)
        {
            return;
        }

        StopMusic();
        m_NextBattleMusic = _Next;
        m_BattleMusic = _Music;
        m_MusicData = GetMusicData(GetAudioSetting() != null ? m_AudioSetting.BGMBattle : null, (int)_Music);
        StartWaitingMusic();
    }

    /// <summary>
    /// Plays the battle track _Music (a BattleMusicList index) over the music, which callers lower
    /// first: the finisher (3) or the result (win 4 then 5, lose 6). _Next (-1: none) follows a
    /// track that does not loop.
    /// </summary>
    public void PlayLastMusic(int _Music, int _Next = NONE)
    {
        StopLastMusic();
        if (!m_BattleMusicSet.HasEntry(_Music))
        {
            return;
        }
        m_LastMusic = _Music;
        m_NextLastMusic = _Next;
        m_LastMusicData = GetMusicData(GetAudioSetting() != null ? m_AudioSetting.BGMBattle : null, _Music);
        StartWaitingMusic();
    }

    public void StopLastMusic()
    {
        m_LastMusicSource.Stop();
        m_LastMusicSource.clip = null;
        m_LastMusic = NONE;
        m_NextLastMusic = NONE;
        m_LastMusicData = null;
        m_LastMusicStarted = false;
    }

    public bool IsLastMusicPlaying()
    {
        return m_LastMusic != NONE;
    }

    /// <summary>
    /// Stops all music, effects and voices; the loaded sets stay.
    /// </summary>
    public void Stop()
    {
        StopMusic();
        StopLastMusic();
        StopLoopSE();
        m_VoiceSource.Stop();
        foreach (AudioSource source in m_SESources)
        {
            source.Stop();
        }
    }

    // Lowers the flow music while a story plays its own sound (UISelectMap), and brings it back.
    public void BGMFlowVolumeSub()
    {
        m_FlowMusicRate = LOWERED_VOLUME_RATE;
    }

    public void BGMFlowVolumeUp()
    {
        m_FlowMusicRate = 1f;
    }

    // Lowers the battle music under a last music (finisher, result), and brings it back.
    public void BGMBattleVolumeSub()
    {
        m_BattleMusicRate = LOWERED_VOLUME_RATE;
    }

    public void BGMBattleVolumeUp()
    {
        m_BattleMusicRate = 1f;
    }

    /// <summary>
    /// Raises the music's pitch while a player's health is low (BattleStage, TeachStage).
    /// </summary>
    public void AdjustMusicPitch()
    {
        m_MusicPitch = ADJUSTED_MUSIC_PITCH;
        m_MusicSource.pitch = m_MusicPitch;
    }

    public void RestoreMusicPitch()
    {
        m_MusicPitch = 1f;
        m_MusicSource.pitch = m_MusicPitch;
    }

    private AudioData GetMusicData(List<AudioData> _List, int _Index)
    {
        if (_List == null || _Index < 0 || _Index >= _List.Count)
        {
            return null;
        }
        return _List[_Index];
    }

    private void StopMusic()
    {
        m_MusicSource.Stop();
        m_MusicSource.clip = null;
        m_FlowMusic = FlowMusicList.BGM_F_NONE;
        m_BattleMusic = BattleMusicList.BGM_B_NONE;
        m_NextBattleMusic = BattleMusicList.BGM_B_NONE;
        m_MusicData = null;
        m_MusicStarted = false;
    }

    /// <summary>
    /// Starts a requested track whose clip has arrived: a stage may ask for its music before its
    /// set has finished loading.
    /// </summary>
    private void StartWaitingMusic()
    {
        if (!m_MusicStarted)
        {
            AudioClip clip = null;
            if (m_FlowMusic != FlowMusicList.BGM_F_NONE)
            {
                clip = m_FlowMusicSet.GetClip((int)m_FlowMusic);
            }
            else if (m_BattleMusic != BattleMusicList.BGM_B_NONE)
            {
                clip = m_BattleMusicSet.GetClip((int)m_BattleMusic);
            }
            if (clip != null)
            {
                StartChannel(m_MusicSource, clip, m_MusicData);
                m_MusicSource.pitch = m_MusicPitch;
                m_MusicStarted = true;
            }
        }

        if (!m_LastMusicStarted && m_LastMusic != NONE)
        {
            AudioClip clip = m_BattleMusicSet.GetClip(m_LastMusic);
            if (clip != null)
            {
                StartChannel(m_LastMusicSource, clip, m_LastMusicData);
                m_LastMusicStarted = true;
            }
        }
    }

    private void StartChannel(AudioSource _Source, AudioClip _Clip, AudioData _Data)
    {
        _Source.clip = _Clip;
        _Source.loop = _Data != null && _Data.Loop;
        // Fades in over the track's FadeTime (see FadeTowards).
        _Source.volume = 0f;
        _Source.Play();
    }

    private float GetMusicTargetVolume()
    {
        if (m_MusicData == null)
        {
            return 0f;
        }
        float rate = m_FlowMusic != FlowMusicList.BGM_F_NONE ? m_FlowMusicRate : m_BattleMusicRate;
        return m_MusicData.Volume * rate;
    }

    /// <summary>
    /// Moves a music channel's volume towards its target, a full step taking the track's FadeTime.
    /// Real time, so a paused game (timeScale 0) still fades.
    /// </summary>
    private void FadeTowards(AudioSource _Source, AudioData _Data, float _Target)
    {
        if (_Data == null || _Source.volume == _Target)
        {
            return;
        }
        float step = Time.unscaledDeltaTime / Mathf.Max(_Data.FadeTime, 0.01f);
        if (_Source.volume < _Target)
        {
            _Source.volume = Mathf.Min(_Source.volume + step, _Target);
        }
        else
        {
            _Source.volume = Mathf.Max(_Source.volume - step, _Target);
        }
    }
    #endregion

    #region Sound effects and voices
    public void PlayFlowSE(int _SE)
    {
        PlayEffect(m_FlowSESet, m_AudioSetting != null ? m_AudioSetting.SEFlow : null, _SE);
    }

    public void PlayFlowSE(FlowSEList _SE)
    {
        PlayFlowSE((int)_SE);
    }

    public void PlayBattleSE(int _SE)
    {
        PlayEffect(m_BattleSESet, m_AudioSetting != null ? m_AudioSetting.SEBattle : null, _SE);
    }

    public void PlayBattleSE(BattleSEList _SE)
    {
        PlayBattleSE((int)_SE);
    }

    public void PlayVoice(int _Voice)
    {
        AudioClip clip = m_VoiceSet.GetClip(_Voice);
        if (clip == null)
        {
            return;
        }
        // One voice at a time: a new line cuts the one before.
        m_VoiceSource.Stop();
        m_VoiceSource.clip = clip;
        m_VoiceSource.volume = GetEffectVolume(m_AudioSetting != null ? m_AudioSetting.Voice : null, _Voice);
        m_VoiceSource.Play();
    }

    /// <summary>
    /// Plays a battle effect (BattleSEList index) on the loop channel, repeating while _Loop
    /// until StopLoopSE (the dice shake).
    /// </summary>
    public void PlayLoopEffect(int _SE, bool _Loop)
    {
        PlayLoop(m_BattleSESet, m_AudioSetting != null ? m_AudioSetting.SEBattle : null, _SE, _Loop);
    }

    public void PlayLoopEffect(BattleSEList _SE, bool _Loop)
    {
        PlayLoopEffect((int)_SE, _Loop);
    }

    public void StopLoopSE()
    {
        m_LoopSESource.Stop();
        m_LoopSESource.clip = null;
    }

    private void PlayEffect(AudioClipSet _Set, List<SoundEffectData> _List, int _SE)
    {
        AudioClip clip = _Set.GetClip(_SE);
        if (clip == null)
        {
            return;
        }
        // Effects overlap: each goes to the next channel of the pool in turn.
        AudioSource source = m_SESources[m_NextSEChannel];
        m_NextSEChannel = (m_NextSEChannel + 1) % SE_CHANNEL_COUNT;
        source.Stop();
        source.clip = clip;
        source.volume = GetEffectVolume(_List, _SE);
        source.Play();
    }

    private void PlayLoop(AudioClipSet _Set, List<SoundEffectData> _List, int _SE, bool _Loop)
    {
        AudioClip clip = _Set.GetClip(_SE);
        if (clip == null)
        {
            return;
        }
        m_LoopSESource.Stop();
        m_LoopSESource.clip = clip;
        m_LoopSESource.loop = _Loop;
        m_LoopSESource.volume = GetEffectVolume(_List, _SE);
        m_LoopSESource.Play();
    }

    private float GetEffectVolume(List<SoundEffectData> _List, int _Index)
    {
        if (_List == null || _Index < 0 || _Index >= _List.Count)
        {
            return 1f;
        }
        return _List[_Index].Volume;
    }
    #endregion

    #region Settings
    // The option page (UILobbyOption) and the pause menu (UIPause) switch music and sound; the
    // choice is kept in the player's local settings and saved at once.
    public void MusicOn()
    {
        m_IsMusicOn = true;
        ApplyMute();
        SaveSwitches();
    }

    public void MusicOff()
    {
        m_IsMusicOn = false;
        ApplyMute();
        SaveSwitches();
    }

    public void SoundOn()
    {
        m_IsSoundOn = true;
        ApplyMute();
        SaveSwitches();
    }

    public void SoundOff()
    {
        m_IsSoundOn = false;
        ApplyMute();
        SaveSwitches();
    }

    public bool IsMusicON()
    {
        return m_IsMusicOn;
    }

    public bool IsSoundON()
    {
        return m_IsSoundOn;
    }

    /// <summary>
    /// Music off mutes both music channels, sound off the effects and voices; what plays goes on
    /// muted, so switching back on is heard at once.
    /// </summary>
    private void ApplyMute()
    {
        m_MusicSource.mute = !m_IsMusicOn;
        m_LastMusicSource.mute = !m_IsMusicOn;
        m_LoopSESource.mute = !m_IsSoundOn;
        m_VoiceSource.mute = !m_IsSoundOn;
        foreach (AudioSource source in m_SESources)
        {
            source.mute = !m_IsSoundOn;
        }
    }

    private void SaveSwitches()
    {
        Player player = MonoSingleton<Player>.Instance;
        if (player.m_LocalData == null)
        {
            return;
        }
        player.m_LocalData.m_IsMusicOn = m_IsMusicOn;
        player.m_LocalData.m_IsSoundOn = m_IsSoundOn;
        player.SavePlayerLocalSaveData();
    }
    #endregion
}
