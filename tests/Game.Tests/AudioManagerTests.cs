using UnityEngine;
using Xunit;

public class AudioManagerTests : HostTest
{
    /// <summary>The clip on the music channel (the manager's first AudioSource), null when none plays.</summary>
    static string Music(AudioManager audio)
    {
        AudioClip clip = audio.GetComponent<AudioSource>().clip;
        return clip == null ? null : clip.name;
    }

    [Fact]
    public void StageSetsLoadForTheLobbyAndTheBattleToWaitOn()
    {
        AudioManager audio = MonoSingleton<AudioManager>.Instance;
        audio.Initial();

        // Into the lobby, as StageManager.ChangeStage loads a flow stage.
        audio.ReleaseBattleAudio();
        audio.LoadFlowMusic();
        audio.LoadFlowEffect();
        Assert.False(audio.IsLoadFlowComplete());
        Assert.True(Host.RunUntil(audio.IsLoadFlowComplete, 5f));
        Assert.False(audio.IsLoadBattleComplete());

        // Into a battle. BattleStage.Start asks for its music while the set may still be loading.
        audio.ReleaseFlowAudio();
        audio.LoadBattleMusic();
        audio.LoadBattleEffect();
        audio.LoadVoice();
        audio.PlayBattleMusic(BattleMusicList.BGM_B_01, BattleMusicList.BGM_B_NONE);
        Assert.False(audio.IsLoadBattleComplete());
        Assert.Null(Music(audio));

        Assert.True(Host.RunUntil(audio.IsLoadBattleComplete, 5f));
        Assert.False(audio.IsLoadFlowComplete());
        Assert.Equal("BGM_B_01", Music(audio), ignoreCase: true);

        // AudioSetting has an entry for every battle track: the lose result (the last id) plays.
        audio.PlayLastMusic((int)BattleMusicList.BGM_F_06, -1);
        Assert.True(audio.IsLastMusicPlaying());
    }

    [Fact]
    public void OptionScreenSwitchesAreKeptInTheLocalSettings()
    {
        // A previous run left its local settings with music and sound on.
        Player player = MonoSingleton<Player>.Instance;
        player.m_LocalData = new PlayerData.PlayerLocalSaveData { m_IsMusicOn = true, m_IsSoundOn = true };
        player.SavePlayerLocalSaveData();
        player.m_LocalData = null;
        Host.Step();                                   // Player.Start reads them back
        AudioManager audio = MonoSingleton<AudioManager>.Instance;
        audio.Initial();                               // as at login (UIStartPage)
        Assert.True(audio.IsMusicON());
        Assert.True(audio.IsSoundON());

        UILobbyOption option = NewOptionPanel();
        option.MusicOff();
        option.SoundOff();
        option.SoundOn();
        Assert.False(audio.IsMusicON());
        Assert.True(audio.IsSoundON());

        option.Initial();                              // the panel's toggles follow the manager
        Assert.True(option.m_MusicOffBtn.isOn);
        Assert.False(option.m_MusicOnBtn.isOn);
        Assert.True(option.m_SoundOnBtn.isOn);

        // The next run: the saved settings are read again and login initialises the manager.
        Host.Reset();
        Host.PersistentDataPath = m_DataPath;
        player = MonoSingleton<Player>.Instance;
        Host.Step();
        Assert.False(player.m_LocalData.m_IsMusicOn);
        Assert.True(player.m_LocalData.m_IsSoundOn);
        audio = MonoSingleton<AudioManager>.Instance;
        audio.Initial();
        Assert.False(audio.IsMusicON());
        Assert.True(audio.IsSoundON());
    }

    [Fact]
    public void ChangeStageSwitchesMusicBetweenFlowAndBattle()
    {
        AudioManager audio = MonoSingleton<AudioManager>.Instance;
        audio.Initial();
        StageManager stages = MonoSingleton<StageManager>.Instance;

        stages.ChangeStage(StageManager.StageList.LobbyStage, false);
        Assert.True(Host.RunUntil(() => stages.m_IsChangeStageComplete && audio.IsLoadFlowComplete(), 10f));
        audio.PlayFlowMusic(FlowMusicList.BGM_F_02);   // the lobby's main menu (LobbyStage.cs:483)
        Assert.Equal("BGM_F_02", Music(audio), ignoreCase: true);

        MonoSingleton<Player>.Instance.m_CurrentPlayingStage = "0101";   // chosen on the story map
        stages.ChangeStage(StageManager.StageList.BattleStage);
        Assert.Null(Music(audio));
        Assert.True(Host.RunUntil(() => stages.m_IsChangeStageComplete && audio.IsLoadBattleComplete(), 10f));
        Host.Step();                                   // BattleStage.Start asks for its music
        audio.PlayFlowMusic(FlowMusicList.BGM_F_02);   // flow music has no place in a battle
        Assert.Equal("BGM_B_01", Music(audio), ignoreCase: true);

        stages.ChangeStage(StageManager.StageList.LobbyStage);
        Assert.Null(Music(audio));
        Assert.True(Host.RunUntil(() => stages.m_IsChangeStageComplete && audio.IsLoadFlowComplete(), 10f));
        Assert.False(audio.IsLoadBattleComplete());
        audio.PlayFlowMusic(FlowMusicList.BGM_F_02);
        Assert.Equal("BGM_F_02", Music(audio), ignoreCase: true);
    }

    static UILobbyOption NewOptionPanel()
    {
        GameObject panel = new GameObject("UILobbyOption");
        UILobbyOption option = panel.AddComponent<UILobbyOption>();
        option.m_PanelAnimator = panel.AddComponent<Animator>();
        option.m_FacebookBtnAnimatorComponent = new GameObject("FacebookButton").AddComponent<Animator>();
        option.m_SoundOnBtn = new GameObject("SoundOn").AddComponent<UnityEngine.UI.Toggle>();
        option.m_SoundOffBtn = new GameObject("SoundOff").AddComponent<UnityEngine.UI.Toggle>();
        option.m_MusicOnBtn = new GameObject("MusicOn").AddComponent<UnityEngine.UI.Toggle>();
        option.m_MusicOffBtn = new GameObject("MusicOff").AddComponent<UnityEngine.UI.Toggle>();
        return option;
    }
}
