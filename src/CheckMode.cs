/*
 * Sets up a standalone sound check. Awake keeps this object across scene loads, initialises the
 * audio singleton and loads its battle, voice and flow sound sets, then builds a fresh UserData
 * with one role per hero ID and one pet per monster ID. It then loads battle scene Scene03 and,
 * once loaded, attaches a SoundCheckMode component to a new GameObject.
 */
using UnityEngine;
using Packet;

public class CheckMode : MonoBehaviour 
{
	private Player			m_Player;
	private SceneManager	m_SceneManager;
	private AudioManager	m_AudioManager;
	private SoundCheckMode	m_SoundCheckMode;
	
	public string[] m_CheckHeroID;
	public string[] m_CheckMonsterID;
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		m_Player		= MonoSingleton<Player>.Instance;
		m_SceneManager	= MonoSingleton<SceneManager>.Instance;
		m_AudioManager	= MonoSingleton<AudioManager>.Instance;
		m_AudioManager.Initial();
		MonoSingleton<AudioManager>.Instance.LoadBattleMusic();
		MonoSingleton<AudioManager>.Instance.LoadBattleEffect();
		MonoSingleton<AudioManager>.Instance.LoadVoice();
		MonoSingleton<AudioManager>.Instance.LoadFlowMusic();
		MonoSingleton<AudioManager>.Instance.LoadFlowEffect();
		// Any earlier remote data is replaced, so the player holds only the roles and pets listed
		// in the two ID arrays on this component.
		m_Player.m_RemoteData = new UserData();
		
		foreach(string id in m_CheckHeroID)
		{
			UserRole role = new UserRole();
			role.role_code = IDConverter.GetNumericID(id);
			m_Player.m_RemoteData.user_role.Add(role);
		}
		foreach(string id in m_CheckMonsterID)
		{
			UserPet pet = new UserPet();
			pet.pet_code = IDConverter.GetNumericID(id);
			m_Player.m_RemoteData.user_pet.Add(pet);
		}
		// CreateSoundCheckMode is passed as the scene-load callback, so the sound check object is
		// created in the loaded scene.
		m_SceneManager.LoadScene(BattleSceneList.Scene03.ToString(), CreateSoundCheckMode);
	}

	void CreateSoundCheckMode()
	{
		GameObject soundCheckMode = new GameObject();
		m_SoundCheckMode = soundCheckMode.AddComponent<SoundCheckMode>();
		m_SoundCheckMode.name = "SoundCheckMode";
	}

}
