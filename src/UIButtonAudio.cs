/*
 * Plays a configured set of music, sound effects and voices when the button is clicked. Awake
 * looks up the Button if none was assigned and registers PlaySound on its onClick. PlaySound then
 * walks each inspector array in turn and forwards every entry to the AudioManager singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButtonAudio : MonoBehaviour {

    [Header("Editor Ref.")]
    public Button buttonComponent;

    [Header("Editor Param.")]
    public BattleMusicList[] pressPlayBattleMusicAry;
    public FlowMusicList[] pressFlowMusicAry;
    public BattleSEList[] pressBattleSEAry;
    public FlowSEList[] pressPlayFlowSEAry;
    public VoiceList[] pressPlayVoiceAry;

    void Reset()
    {
        buttonComponent = this.GetComponent<Button>();
    }


    void Awake()
    {
        if (buttonComponent == null)
        {
            buttonComponent = this.GetComponent<Button>();
        }

        if (buttonComponent != null)
        {
            // Registered once in Awake; without a Button on this object, the arrays play only when
            // PlaySound is called directly.
            buttonComponent.onClick.AddListener(() => PlaySound()); ;
        }

    }

	public void PlaySound()
    {
        for (int i = 0; i < this.pressPlayBattleMusicAry.Length; i++)
        {
            // Each battle track is passed with BGM_B_NONE as the second argument.
            MonoSingleton<AudioManager>.Instance.PlayBattleMusic(this.pressPlayBattleMusicAry[i], BattleMusicList.BGM_B_NONE);
        }

        for (int i = 0; i < this.pressFlowMusicAry.Length; i++)
        {
            MonoSingleton<AudioManager>.Instance.PlayFlowMusic(this.pressFlowMusicAry[i]);
        }

        for (int i = 0; i < this.pressBattleSEAry.Length; i++)
        {
            MonoSingleton<AudioManager>.Instance.PlayBattleSE(this.pressBattleSEAry[i]);
        }

        for (int i = 0; i < this.pressPlayFlowSEAry.Length; i++)
        {
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(this.pressPlayFlowSEAry[i]);
        }

        for (int i = 0; i < this.pressPlayVoiceAry.Length; i++)
        {
            // Voice entries are passed to PlayVoice as their integer value.
            MonoSingleton<AudioManager>.Instance.PlayVoice((int)this.pressPlayVoiceAry[i]);
        }
    }
}
