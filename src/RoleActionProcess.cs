/*
 * Triggers the battle animations of characters and the camera for normal, last and boss attacks
 * and for summoned monsters. Models in ModelManager are addressed by key: 0 for the player lead, 5
 * for the enemy lead, or an index from GetAttackerAndIndex. Last attacks run as coroutines that
 * wait a fixed delay and then for the scene camera to reach one of two idle states. Only then do
 * they lower battle music, hide poison effects and fire the skill triggers; StopLastAttack
 * restores the music and poison. A monster that is not idle is withdrawn and re-entered after 0.4
 * s, and m_isRestartAtk suppresses PlayAnimation in the meantime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoleActionProcess : MonoBehaviour 
{
	/// <summary>
	/// Set from PlayMonsterInOutAttack until its 0.4 s wait ends; while it is set, PlayAnimation
	/// ignores every trigger request.
	/// </summary>
	private bool m_isRestartAtk;
	
	///----------
	/// Function: 	public void PlayAnimation (Animator ani, string strAni)
	/// Parameter:	
	/// Return:		
	///----------
	public void PlayAnimation(Animator ani, string strAni)
	{
		if (!m_isRestartAtk)
		{
			ani.SetTrigger (strAni);
		}
	}

	public Vector3 GetRolePosition(int idx)
	{
		// Models are keyed with player characters first, from 0, then enemy characters, from 5
		// (ModelManager).
		return MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].transform.position;
	}

	/// <summary>
	/// Returns the lead model on the argument's own side: key 0, or key 5 when the argument is an
	/// enemy.
	/// </summary>
	public Vector3 GetPlayerPosition(PlayerCharacter player)
	{
		Vector3 selfPos = MonoSingleton<ModelManager>.Instance.m_CharacterModelList[0].transform.position;
		if (player.m_isEnemy)
		{
			// Enemy models are keyed 5+order (ModelManager), whatever the player's team size.
			int playerListLength = 5;
			selfPos = MonoSingleton<ModelManager>.Instance.m_CharacterModelList[playerListLength].transform.position;
		}
		return selfPos;
	}

	/// <summary>
	/// Mirror of GetPlayerPosition: returns the opposing lead, key 5 for a player-side argument and
	/// key 0 for an enemy.
	/// </summary>
	public Vector3 GetEnemyPosition(PlayerCharacter player)
	{
		// Model 5 is the enemy lead: enemy models are keyed 5+order (ModelManager).
		int idx = 5;
		Vector3 attackerPos = MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].transform.position;
		if (player.m_isEnemy)
		{
			attackerPos = MonoSingleton<ModelManager>.Instance.m_CharacterModelList[0].transform.position;
		}
		return attackerPos;
	}

	///----------
	/// Function: 	public void PlayNormalAttack (PlayerCharacter player)
	/// Parameter:	
	/// Return:		
	///----------
	public void PlayNormalAttack(PlayerCharacter player)
	{
		// Plays Attack01 on the side's lead model only and flashes that side's info icon. It calls
		// the animator directly, so m_isRestartAtk does not suppress it.
		int idx = 0;
		if (player.m_isEnemy)
		{
			idx = 5;
			MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIEnemyInfo.PlayIconAttack();
		}
		else
		{
			MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIPlayerInfo.PlayIconAttack();
		}
		
		MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].GetComponentInChildren<Animator>().SetTrigger("Attack01");
	}


	///===================================================================================
	///															功能攻擊
	///===================================================================================
	///----------
	/// Function: 	public void PlayLastAttack (PlayerCharacter player)
	/// Parameter:	
	/// Return:		
	///----------
	public void PlayLastAttack(PlayerCharacter player)
	{
		// The flag is raised at once, before the 1.1 s wait, and only StopLastAttack lowers it.
		m_isInLastAttack = true;
		StartCoroutine(WaitPlayLastAttack(1.1f, player));
	}

	private IEnumerator WaitPlayLastAttack(float _DelayTime, PlayerCharacter player)
	{
		yield return new WaitForSeconds(_DelayTime);
		Animator camAnimator = MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_SceneCam.GetComponent<Animator>();

		// After the fixed delay, polls the camera's base layer every frame until it is in
		// Idle_M_L_2 or Idle_M_R_2. Everything below runs only after that, and the coroutine waits
		// indefinitely if neither state is reached.
		AnimatorStateInfo stateInfo = camAnimator.GetCurrentAnimatorStateInfo(0);
		while(!stateInfo.IsName("Idle_M_L_2") && !stateInfo.IsName("Idle_M_R_2"))
		{
			stateInfo = camAnimator.GetCurrentAnimatorStateInfo(0);
			yield return null;
		}
		
		int idx = 0;
		if (player.m_isEnemy)
		{
			idx = 5;
		}

		// On Bonus2 stages the battle music is left unchanged.
		if(MonoSingleton<StageManager>.Instance.m_StageData.GetStagePlayKind () != StagePlayKind.Bonus2)
		{
			MonoSingleton<AudioManager>.Instance.BGMBattleVolumeSub ();
			MonoSingleton<AudioManager>.Instance.PlayLastMusic (3);
		}
		
		StageData stageData = MonoSingleton<StageManager>.Instance.m_StageData;
		// Hides poison for the skill with the same cross mapping Update uses: the player's poison
		// hides the effect drawn at the enemy, and vice versa. StopLastAttack shows them again.
		if (stageData.IsPoisonEffectShow (stageData.GetPlayer()))
		{
			MonoSingleton<StageManager>.Instance.m_EffectProcess.StopPoisonEffct(stageData.GetEnemy());
		}
		
		if (stageData.IsPoisonEffectShow (stageData.GetEnemy()))
		{
			MonoSingleton<StageManager>.Instance.m_EffectProcess.StopPoisonEffct(stageData.GetPlayer());
		}


		// The camera trigger is "Skill_" followed by the first five characters of the attacking
		// side's first owned model ID. Example: "abcde01" gives "Skill_abcde". An ID shorter than
		// five characters makes Substring throw.
		string prefix = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_OwnedCharacter[0].m_ModelID;
		if (player.m_isEnemy)
		{
			prefix = MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy().m_OwnedCharacter[0].m_ModelID;
		}
		string modelID  = prefix.Substring (0, 5);

		camAnimator.SetTrigger("Skill_" + modelID);
		MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].GetComponentInChildren<Animator>().SetTrigger("Attack02");
		MonoSingleton<UIManager>.Instance.m_UIBattle.PlayBattleUIInOut(false);
	}

	public void StopLastAttack()
	{
		// Undoes the side effects of PlayLastAttack: battle music is raised back except on Bonus2,
		// poison is shown again through the cross mapping, and m_isInLastAttack is cleared. It
		// leaves m_isLastAttack untouched.
		if(MonoSingleton<StageManager>.Instance.m_StageData.GetStagePlayKind () != StagePlayKind.Bonus2)
		{
			// hard code
			MonoSingleton<AudioManager>.Instance.BGMBattleVolumeUp ();
			MonoSingleton<AudioManager>.Instance.StopLastMusic ();
		}
		
		StageData stageData = MonoSingleton<StageManager>.Instance.m_StageData;
		if (stageData.IsPoisonEffectShow (stageData.GetPlayer()))
		{
			MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayPoisonEffect(stageData.GetEnemy());
		}
		
		if (stageData.IsPoisonEffectShow (stageData.GetEnemy()))
		{
			MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayPoisonEffect(stageData.GetPlayer());
		}
		m_isInLastAttack = false;
	}

	///----------
	/// Function: 	public void PlayBossNormalAttack (Character role)
	/// Parameter:	
	/// Return:		
	///----------
	public void PlayBossNormalAttack(Character role)
	{
		// get enemy player
		PlayerCharacter enemy = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
		// enemy starts as the stage player and is passed by ref to GetAttackerAndIndex, and its
		// m_isEnemy afterwards chooses the facing. Enemy-side models turn to −90° about Y and
		// player-side models to 90°, and the matching info icon flashes.
		int idx = MonoSingleton<StageManager>.Instance.m_StageData.GetAttackerAndIndex(role, ref enemy);

		if (enemy.m_isEnemy)
		{
			MonoSingleton<ModelManager>.Instance.m_CharacterModelList [idx].transform.rotation = Quaternion.Euler (0, -90, 0);
			MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIEnemyInfo.PlayIconAttack();
		}
		else
		{
			MonoSingleton<ModelManager>.Instance.m_CharacterModelList [idx].transform.rotation = Quaternion.Euler (0, 90, 0);
			MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIPlayerInfo.PlayIconAttack();
		}

		// Any attack level other than S1 or S2 plays Attack_S3.
		if (role.m_AttackLevel == MonsterAttackLevel.Attack_S1)
		{
			MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].GetComponentInChildren<Animator>().SetTrigger("Attack_S1");
		}
		else if (role.m_AttackLevel == MonsterAttackLevel.Attack_S2)
		{
			MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].GetComponentInChildren<Animator>().SetTrigger("Attack_S2");
		}
		else
		{
			MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].GetComponentInChildren<Animator>().SetTrigger("Attack_S3");
		}
	}

	///----------
	/// Function: 	public void PlayBossLastAttack (Character role)
	/// Parameter:	
	/// Return:		
	///----------
	public void PlayBossLastAttack(Character role)
	{
		// Sets m_isLastAttack, not m_isInLastAttack, before the 0.5 s wait.
		m_isLastAttack = true;
		StartCoroutine(WaitBossLastAttack(0.5f, role));
	}

	///----------
	/// Function: 	private IEnumerator WaitBossLastAttack (float _DelayTime, Character role)
	/// Parameter:	
	/// Return:		
	///----------
	private IEnumerator WaitBossLastAttack(float _DelayTime, Character role)
	{
		yield return new WaitForSeconds(_DelayTime);

		Animator camAnimator = MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_SceneCam.GetComponent<Animator>();
		
		AnimatorStateInfo stateInfo = camAnimator.GetCurrentAnimatorStateInfo(0);
		// Instead of looping, this starts a fresh copy of itself with a 0.1 s delay whenever the
		// camera is in neither idle state. Bonus2 stages skip this wait and the Skill_Monster
		// camera trigger.
		if(!stateInfo.IsName("Idle_M_L_2") && !stateInfo.IsName("Idle_M_R_2") && MonoSingleton<StageManager>.Instance.m_StageData.GetStagePlayKind() != StagePlayKind.Bonus2)
		{
			StartCoroutine(WaitBossLastAttack(0.1f, role));
		}
		else
		{
			if(MonoSingleton<StageManager>.Instance.m_StageData.GetStagePlayKind() != StagePlayKind.Bonus2)
			{
				// hard code
				MonoSingleton<AudioManager>.Instance.BGMBattleVolumeSub ();
				MonoSingleton<AudioManager>.Instance.PlayLastMusic (3);
			}

			StageData stageData = MonoSingleton<StageManager>.Instance.m_StageData;
			if (stageData.IsPoisonEffectShow (stageData.GetPlayer()))
			{
				MonoSingleton<StageManager>.Instance.m_EffectProcess.StopPoisonEffct(stageData.GetEnemy());
			}
			
			if (stageData.IsPoisonEffectShow (stageData.GetEnemy()))
			{
				MonoSingleton<StageManager>.Instance.m_EffectProcess.StopPoisonEffct(stageData.GetPlayer());
			}

			if(MonoSingleton<StageManager>.Instance.m_StageData.GetStagePlayKind() != StagePlayKind.Bonus2)
			{
				camAnimator.SetTrigger("Skill_Monster");
			}
			// get enemy player
			PlayerCharacter enemy = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
			// The side and model index are resolved again after the wait, and the facing follows
			// the same ±90° rule as the normal boss attack.
			int idx = MonoSingleton<StageManager>.Instance.m_StageData.GetAttackerAndIndex(role, ref enemy);
			if (enemy.m_isEnemy)
			{
				MonoSingleton<ModelManager>.Instance.m_CharacterModelList [idx].transform.rotation = Quaternion.Euler (0, -90, 0);
			}
			else
			{
				MonoSingleton<ModelManager>.Instance.m_CharacterModelList [idx].transform.rotation = Quaternion.Euler (0, 90, 0);
			}
			
			if (role.m_AttackLevel == MonsterAttackLevel.Attack_S1)
			{
				MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].GetComponentInChildren<Animator>().SetTrigger("Attack_S1");
			}
			else if (role.m_AttackLevel == MonsterAttackLevel.Attack_S2)
			{
				MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].GetComponentInChildren<Animator>().SetTrigger("Attack_S2");
			}
			else
			{
				MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].GetComponentInChildren<Animator>().SetTrigger("Attack_S3");
			}

			// The battle UI call comes last, after the camera and character triggers.
			MonoSingleton<UIManager>.Instance.m_UIBattle.PlayBattleUIInOut(false);
		}
	}

	///===================================================================================
	///															召喚攻擊
	///===================================================================================
	///----------
	/// Function: 	public void PlayMonsterAttack (Character role)
	/// Parameter:	
	/// Return:		
	///----------
	public void PlayMonsterAttack(Character role)
	{
		// The icon flashes in every case. A monster that is not idle on animator layer 1 takes the
		// withdraw-and-re-enter path. Otherwise the summoner plays Summon only when it is in
		// AttackReady, and the monster is turned, moved to its side's orb position and set
		// Monster_In.
		MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIMonsterInfo.PlayIconAttack(role);

		if(!IsMonsterIdle(role))
		{
			PlayMonsterInOutAttack(role);
			return;
		}

		// set monster position
		PlayerCharacter player = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
		int idx = MonoSingleton<StageManager>.Instance.m_StageData.GetAttackerAndIndex(role, ref player);
		
		if (player.m_isEnemy)
		{
			// For enemy summons, the summoner model is the enemy's first, at key 5 whatever the
			// team sizes.
			int attackerIdx = 5;
			AnimatorStateInfo stateInfo = MonoSingleton<ModelManager>.Instance.m_CharacterModelList [attackerIdx].GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0);
			if(stateInfo.IsName("AttackReady"))
			{
				MonoSingleton<ModelManager>.Instance.m_CharacterModelList [attackerIdx].GetComponentInChildren<Animator>().SetTrigger("Summon");
			}

			MonoSingleton<ModelManager>.Instance.m_CharacterModelList [idx].transform.rotation = Quaternion.Euler (0, -90, 0);
		}
		else
		{
			AnimatorStateInfo stateInfo = MonoSingleton<ModelManager>.Instance.m_CharacterModelList[0].GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0);
			if(stateInfo.IsName("AttackReady"))
			{
				MonoSingleton<ModelManager>.Instance.m_CharacterModelList[0].GetComponentInChildren<Animator>().SetTrigger("Summon");
			}

			MonoSingleton<ModelManager>.Instance.m_CharacterModelList [idx].transform.rotation = Quaternion.Euler (0, 90, 0);
		}
		// The orb position is read for the side that GetAttackerAndIndex resolved through the ref
		// parameter.
		MonoSingleton<ModelManager>.Instance.m_CharacterModelList [idx].transform.position = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayerSelectOrbPosition (player);
		MonoSingleton<ModelManager>.Instance.m_CharacterModelList [idx].GetComponentInChildren<Animator>().SetBool ("Monster_In", true);
	}

	private void PlayMonsterInOutAttack(Character role)
	{
		PlayerCharacter player = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
		// Raised before anything else so PlayAnimation calls are ignored until the re-entry below.
		m_isRestartAtk = true;

		int eraseIdx = MonoSingleton<StageManager>.Instance.m_StageData.GetAttackerAndIndex(role, ref player);
		// The monster leaves with Monster_In cleared and an Idle trigger. The orb position is
		// captured now and applied after the 0.4 s wait.
		MonoSingleton<ModelManager>.Instance.m_CharacterModelList [eraseIdx].GetComponentInChildren<Animator>().SetBool("Monster_In", false);
		MonoSingleton<ModelManager>.Instance.m_CharacterModelList [eraseIdx].GetComponentInChildren<Animator>().SetTrigger ("Idle");

		Vector3 pos = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayerSelectOrbPosition (player);
		int playerIdx = 0;
		if (player.m_isEnemy)
		{
			playerIdx = 5;
		}

		StartCoroutine(WaitPlayInOutAttack (0.4f, playerIdx, eraseIdx, pos));
	}

	private IEnumerator WaitPlayInOutAttack(float _DelayTime, int playerIdx, int roleIdx, Vector3 pos)
	{
		yield return new WaitForSeconds(_DelayTime);
		// Suppression ends when the wait is over. The side's lead then plays Summon regardless of
		// its current state, and the monster is moved to pos and set Monster_In again.
		m_isRestartAtk = false;
		MonoSingleton<ModelManager>.Instance.m_CharacterModelList [playerIdx].GetComponentInChildren<Animator>().SetTrigger ("Summon");
		MonoSingleton<ModelManager>.Instance.m_CharacterModelList [roleIdx].transform.position = pos;
		MonoSingleton<ModelManager>.Instance.m_CharacterModelList [roleIdx].GetComponentInChildren<Animator>().SetBool ("Monster_In", true);
	}

	private bool IsMonsterIdle(Character role)
	{
		PlayerCharacter player = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
		int idx = MonoSingleton<StageManager>.Instance.m_StageData.GetAttackerAndIndex(role, ref player);
		if (idx != -1)
		{
			// Reads animator layer 1, not the base layer. An index of -1 from GetAttackerAndIndex
			// counts as not idle.
			AnimatorStateInfo stateInfo = MonoSingleton<ModelManager>.Instance.m_CharacterModelList [idx].GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(1);
			if(stateInfo.IsName("Idle"))
			{
				return true;
			}
			return false;
		}

		return false;
	}

	/// <summary>
	/// PlayBossLastAttack raises this and only ResetLastAttackStatus clears it.
	/// </summary>
	private bool m_isLastAttack;
	public bool IsLastAttack()
	{
		return m_isLastAttack;
	}

	public void ResetLastAttackStatus()
	{
		m_isLastAttack = false;
	}

	/// <summary>
	/// PlayLastAttack raises this and StopLastAttack clears it; it is public, so other code can
	/// also write it.
	/// </summary>
	public bool m_isInLastAttack = false;
}
