/*
 * Plays one sound or music track through AudioManager when the animator enters the state this
 * behaviour sits on, choosing the method by m_AudioType. m_AudioID is read with Enum.Parse against
 * the list enum for that type and cast to int. A string that is neither a member name nor a number
 * of that enum throws.
 */
using UnityEngine;

/// <summary>
/// 輔助Animator撥放音樂音效。
/// Mecanim名為self。
/// </summary>
public class UIAnimatorAudio : StateMachineBehaviour {

	public enum AudioType {
		BattleSE,
		FlowSE,
		LastMusic,
		BattleMusic,
		FlowMusic,
		Voice
	}

	public AudioType m_AudioType;
	public string    m_AudioID;

	public override void OnStateEnter(
		Animator animator
		, AnimatorStateInfo stateInfo
		, int layerIndex
		) {
		switch (m_AudioType) {
		case AudioType.BattleSE:
			MonoSingleton<AudioManager>.Instance.PlayBattleSE((int)System.Enum.Parse(typeof(BattleSEList), m_AudioID));
			break;
		case AudioType.FlowSE:
			MonoSingleton<AudioManager>.Instance.PlayFlowSE((int)System.Enum.Parse(typeof(FlowSEList), m_AudioID));
			break;
		case AudioType.LastMusic:
			// LastMusic reads its ID from BattleMusicList and passes -1 as the second argument;
			// BattleMusic passes BGM_B_NONE instead.
			MonoSingleton<AudioManager>.Instance.PlayLastMusic((int)System.Enum.Parse(typeof(BattleMusicList), m_AudioID), -1);
			break;
		case AudioType.BattleMusic:
			MonoSingleton<AudioManager>.Instance.PlayBattleMusic((BattleMusicList)(int)System.Enum.Parse(typeof(BattleMusicList), m_AudioID), BattleMusicList.BGM_B_NONE);
			break;
		case AudioType.FlowMusic:
			MonoSingleton<AudioManager>.Instance.PlayFlowMusic((FlowMusicList)(int)System.Enum.Parse(typeof(FlowMusicList), m_AudioID));
			break;
		case AudioType.Voice:
			MonoSingleton<AudioManager>.Instance.PlayVoice((int)System.Enum.Parse(typeof(VoiceList), m_AudioID));
			break;
		default:
			break;
		}
	}
}
