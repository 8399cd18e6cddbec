/*
 * Runs a test screen where the user picks one of the player's roles or pets from an IMGUI
 * dropdown. Pressing Load loads that character's data, effects and model, spawns a player copy and
 * an enemy copy, and shows buttons that fire animator triggers and play effects through a
 * generated EffectCheckMode helper. Loading is a chain of asynchronous callbacks: LoadModel,
 * LoadCharacterFinish, LoadInOutEffectFinish, then LoadEffect, with LoadModelPrefab spawning the
 * models. OnGUI shows the action buttons only once both this class and the helper report that
 * loading is complete. Update reads the helper's hit flag and plays a wound reaction on the enemy
 * copy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 模式 0: SoundCheckMode 2014/09/22
/// </summary>

public class SoundCheckMode : MonoBehaviour
{
	#region Variables & Const
	/// <summary>
	/// Start overwrites any Inspector value with the Animator found on the scene root's camera.
	/// </summary>
	public Animator m_CameraAnimator;
	
	private Player	m_Player;
	private EffectCheckMode m_EffectCheck;
	private GameObject m_PlayerModel;
	private GameObject m_EnemyModel;
	private Animator m_RoleAnimator;
	private Character m_RoleInfo;
	
	/// <summary>
	/// Holds the last state fired by a button, so pressing the same button again does nothing; the
	/// Hero_In and Monster_In buttons ignore this and reset it to Idle.
	/// </summary>
	private RoleState m_RoleState;

	/// <summary>
	/// Header box of the dropdown; the open list is drawn directly below it.
	/// </summary>
	private Rect m_DropDownRect;
	private Vector2 m_ListScrollPos;
	private bool m_DropdownVisible = false;
	/// <summary>
	/// Index into m_ListOfStuff, or -1 when nothing is picked.
	/// </summary>
	private int m_SelectedListItem = -1;
	/// <summary>
	/// Holds the selection made before the current one; Load runs only when the two differ.
	/// </summary>
	private int m_LastSelectItem = -1;
	/// <summary>
	/// Passed to SetBool before being flipped, so the first press sends false.
	/// </summary>
	private bool m_isHeroIn;
	private bool m_isMonsterIn;
	private bool m_isLoadComplete;
	/// <summary>
	/// Set by the hero Attack02 button so the next hit in Update plays WoundRolling instead of a
	/// random wound.
	/// </summary>
	private bool m_isLastAtk;

	private string m_SelectedItemCaption;
	private string m_ButtonText;
	private List<GuiListItem> m_ListOfStuff;

	/// <summary>
	/// The value names match the animator trigger names the buttons fire.
	/// </summary>
	private enum RoleState
	{
		Idle, Wound, WoundBig, WoundRolling, Dead,
		Attack01, Attack02,
		Attack_S1, Attack_S2, Attack_S3,
		Summon, Win,
		Showup,
	}

	/// <summary>
	/// One dropdown entry; a Selected entry is not drawn in the list.
	/// </summary>
	public class GuiListItem
	{
		public bool Selected;
		public string Name;
		
		public GuiListItem(bool mSelected, string mName)
		{
			this.Selected = mSelected;
			this.Name = mName;
		}	
		public GuiListItem(string str)
		{
			Selected = false;
			Name = str;
		}
		
		public void enable()
		{
			Selected = true;
		}
		
		public void disable()
		{
			Selected = false;
		}
	}
	#endregion

	#region MonoBehaviour
	/// <summary>
	/// Roles are added first, then pets, each turned into a name by IDConverter.GetStringID. That
	/// name is later used as the resource path under "Character/".
	/// </summary>
	void Start()
	{
		m_Player = MonoSingleton<Player>.Instance;
		m_CameraAnimator = MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_SceneCam.GetComponent<Animator>();
		m_CameraAnimator.SetTrigger("BattleIn");

		GameObject check = new GameObject();
		m_EffectCheck = check.AddComponent<EffectCheckMode>();
		// Setting a component's name renames the new GameObject that hosts it.
		m_EffectCheck.name = "EffectCheckMode";

		m_isHeroIn = false;
		m_isMonsterIn = false;
		m_isLoadComplete = false;
		m_isLastAtk = false;

		// Centres the layout around the screen's midpoint. For example, at 1280 px wide the header
		// starts at x = 340 and the Load button at x = 560.
		m_DropDownRect = new Rect((Screen.width / 2) - 300, 10, 200, 30);
		m_DropdownVisible = false;
		m_SelectedListItem = -1;
		m_LastSelectItem = m_SelectedListItem;
		m_ListOfStuff = new List<GuiListItem>();
		m_RoleState = RoleState.Idle;
		
		// Load Data
		for(int i=0; i < m_Player.m_RemoteData.user_role.Count; i++)
		{
			m_ListOfStuff.Add( new GuiListItem( IDConverter.GetStringID( m_Player.m_RemoteData.user_role[i].role_code ) ) );
		}
		
		for(int i=0; i < m_Player.m_RemoteData.user_pet.Count; i++)
		{
			m_ListOfStuff.Add( new GuiListItem( IDConverter.GetStringID( m_Player.m_RemoteData.user_pet[i].pet_code ) ) );
		}
	}
	
	/// <summary>
	/// Reads the hit flag raised by the helper once per frame and clears it even when no enemy
	/// model exists, so each hit is handled only once.
	/// </summary>
	void Update()
	{
		if(m_EffectCheck.m_isHitFlag == true)
		{
			if(m_EnemyModel)
			{
				// Reseeds from a new Guid on every hit. Range(0,100) returns 0 to 99, so values 51
				// to 99 (49 of them) give Wound and 0 to 50 (51 of them) give WoundBig.
				Random.seed = System.Guid.NewGuid().GetHashCode();
				if(m_isLastAtk == true)
				{
					m_EnemyModel.GetComponentInChildren<Animator>().SetTrigger("WoundRolling");
				}
				else
				{
					if(Random.Range(0,100) > 50)
						m_EnemyModel.GetComponentInChildren<Animator>().SetTrigger("Wound");
					else
						m_EnemyModel.GetComponentInChildren<Animator>().SetTrigger("WoundBig");
				}
				m_isLastAtk = false;
			}
			m_EffectCheck.m_isHitFlag = false;
		}
	}

	/// <summary>
	/// Draws the open list before the header, then the Load button, then the action buttons if
	/// loading has finished.
	/// </summary>
	void OnGUI()
	{
		// DropDown
		if(m_DropdownVisible)
		{
			GUILayout.BeginArea(new Rect(m_DropDownRect.xMin, m_DropDownRect.yMin + m_DropDownRect.height, 160, 256), string.Empty, "box");

			m_ListScrollPos = GUILayout.BeginScrollView(m_ListScrollPos, false, true);
			GUILayout.BeginVertical(GUILayout.Width(120));
			
			for(int i=0; i<m_ListOfStuff.Count; i++)
			{
				// The && short-circuits, so the selected entry gets no button at all.
				if(m_ListOfStuff[i].Selected == false
				   && GUILayout.Button(m_ListOfStuff[i].Name))
				{
					// Clears the previous entry's flag so it shows in the list again.
					if(m_SelectedListItem != -1)
					{
						m_ListOfStuff[m_SelectedListItem].disable();
					}
					
					m_LastSelectItem = m_SelectedListItem;
					m_SelectedListItem = i;
					m_ListOfStuff[ m_SelectedListItem ].enable();
					
					m_DropdownVisible = false;
				}
			}
			GUILayout.EndVertical();
			GUILayout.EndScrollView();

			GUILayout.EndArea();
		}
		
		GUILayout.BeginArea(m_DropDownRect, string.Empty , "box");
		GUILayout.BeginHorizontal();
		
		// The caption is reused as the model name on Load and as the source of the camera trigger
		// name.
		m_SelectedItemCaption = m_SelectedListItem == -1 ? "Select an role" : m_ListOfStuff[m_SelectedListItem].Name;
		m_ButtonText = m_DropdownVisible == false ? ">>" : "<<";
		
		GUILayout.TextField(m_SelectedItemCaption);
		// A toggle drawn as a button that opens and closes the list; it shows ">>" while closed
		// and "<<" while open.
		m_DropdownVisible = GUILayout.Toggle(m_DropdownVisible, m_ButtonText, "button", GUILayout.Width(32), GUILayout.Height(20));
		
		GUILayout.EndHorizontal();
		GUILayout.EndArea();

		if(GUI.Button(new Rect(Screen.width/2 - 80, 10, 100, 30), "Load"))
		{
			// Clears pooled effects and destroys the old models before starting the asynchronous
			// load; the camera gets trigger "L" only while layer 0 is in state "Idle_M".
			if(m_SelectedListItem != -1 && (m_SelectedListItem != m_LastSelectItem))
			{
				// [Remark] clear all eff in the pool
				m_EffectCheck.ReleaseAllEffecct();
				
				ReleaseModel();
				LoadModel(m_SelectedItemCaption);
				m_RoleState = RoleState.Idle;

				if(m_CameraAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle_M"))
				{
					m_CameraAnimator.SetTrigger("L");
				}
			}
		}

		// m_isLoadComplete turns true as soon as the models spawn, while effects may still be
		// loading, so the helper's own check is also required.
		if(m_isLoadComplete == true && m_EffectCheck.IsLoadComplate() == true)
		{
			if(GUI.Button(new Rect(Screen.width-120, 10, 100, 30), "Idle"))
			{
				if(m_RoleState != RoleState.Idle)
				{
					m_RoleState = RoleState.Idle;
					m_RoleAnimator.SetTrigger("Idle");
				}
			}
			if(GUI.Button(new Rect(Screen.width-120, 50, 100, 30), "Wound"))
			{
				if(m_RoleState != RoleState.Wound)
				{
					m_RoleState = RoleState.Wound;
					m_RoleAnimator.SetTrigger("Wound");

					// Fires "Wound01" as well, but only on controllers that declare that
					// parameter.
					foreach (AnimatorControllerParameter parameter in m_RoleAnimator.parameters)
					{
						if (parameter.name == "Wound01")
						{
							m_RoleAnimator.SetTrigger("Wound01");
						}
					}
				}
			}
			if(GUI.Button(new Rect(Screen.width-120, 90, 100, 30), "WoundBig"))
			{
				if(m_RoleState != RoleState.WoundBig)
				{
					m_RoleState = RoleState.WoundBig;
					m_RoleAnimator.SetTrigger("WoundBig");

					foreach (AnimatorControllerParameter parameter in m_RoleAnimator.parameters)
					{
						if (parameter.name == "Wound02")
						{
							m_RoleAnimator.SetTrigger("Wound02");
						}
					}
				}
			}
			
			if(m_RoleInfo)
			{
				// The instance name ends in "(Clone)", but the first character is unchanged; names
				// starting with "H" get the first button set and all others get the second.
				string chek = m_RoleInfo.name.Substring(0,1);
				if(chek.Equals("H"))
				{
					if(GUI.Button(new Rect(Screen.width-120, 130, 100, 30), "WoundRolling"))
					{
						if(m_RoleState != RoleState.WoundRolling)
						{
							m_RoleState = RoleState.WoundRolling;
							m_RoleAnimator.SetTrigger("WoundRolling");
						}
					}
					if(GUI.Button(new Rect(Screen.width-120, 170, 100, 30), "Dead"))
					{
						if(m_RoleState != RoleState.Dead)
						{
							m_RoleState = RoleState.Dead;
							m_RoleAnimator.SetTrigger("Dead");
						}
					}
					if(GUI.Button(new Rect(Screen.width-120, 210, 100, 30), "Attack01"))
					{
						if(m_RoleState != RoleState.Attack01)
						{
							m_RoleState = RoleState.Attack01;
							m_EffectCheck.ResetHitFlag();
							m_RoleAnimator.SetTrigger("Attack01");

							PlayNormalAttackEffect();
						}
					}
					if(GUI.Button(new Rect(Screen.width-120, 250, 100, 30), "Attack02"))
					{
						if(m_RoleState != RoleState.Attack02)
						{
							m_RoleState = RoleState.Attack02;
							m_EffectCheck.ResetHitFlag();
							m_RoleAnimator.SetTrigger("Attack02");
							// Uses the first entry of m_LastSkillAry, so the array must hold at
							// least one skill.
							foreach(EffectContain effect in m_RoleInfo.m_LastSkillAry[0].FXPrefab)
							{
								if(effect.effectObj)
								{
									Vector3 position = new Vector3(0.0f, 0.0f, 0.0f);
									// Hero- and Monster-targeted effects spawn at the player. All
									// other targets spawn at the enemy.
									if(effect.target == EffTarget.Hero || effect.target == EffTarget.Monster)
									{ 
										position = m_PlayerModel.transform.position; 
									}
									else
									{ 
										position = m_EnemyModel.transform.position; 
									}
									
									// The timing maps to a kind: Attack gives Attack, Hit gives
									// Hit, and any other timing gives Assign.
									if(effect.activeTiming == EffActiveTiming.Attack) { m_EffectCheck.PlayEffectAnimation(effect, EffKind.Attack, position); }
									else if(effect.activeTiming == EffActiveTiming.Hit) { m_EffectCheck.PlayEffectAnimation(effect, EffKind.Hit, position); }
									else { m_EffectCheck.PlayEffectAnimation(effect, EffKind.Assign, position); }
								}
							}
							
							// Builds the trigger from the caption's first five characters, e.g.
							// "ABCDEFG" becomes "Skill_ABCDE"; a shorter caption makes Substring
							// throw ArgumentOutOfRangeException.
							string cameraTriggerName = m_SelectedItemCaption.Substring(0, 5);
							m_CameraAnimator.SetTrigger( "Skill_" + cameraTriggerName );

							m_isLastAtk = true;
						}
					}
					if(GUI.Button(new Rect(Screen.width-120, 290, 100, 30), "Summon"))
					{
						if(m_RoleState != RoleState.Summon)
						{
							m_RoleState = RoleState.Summon;
							m_RoleAnimator.SetTrigger("Summon");
						}
					}
					if(GUI.Button(new Rect(Screen.width-120, 330, 100, 30), "Win"))
					{
						if(m_RoleState != RoleState.Win)
						{
							m_RoleState = RoleState.Win;
							m_RoleAnimator.SetTrigger("Win");
						}
					}
					if(GUI.Button(new Rect(Screen.width-120, 370, 100, 30), "Hero_In"))
					{
						m_RoleState = RoleState.Idle;
						// The first press sends false and plays HeroIn_Enemy, the second sends
						// true and plays HeroIn_Player, and so on; both effects play at the
						// player's position.
						m_RoleAnimator.SetBool("Hero_In", m_isHeroIn);
						
						if(m_isHeroIn)
							m_EffectCheck.PlayEffectInOut(EffKind.HeroIn_Player, m_PlayerModel.transform.position);
						else
							m_EffectCheck.PlayEffectInOut(EffKind.HeroIn_Enemy, m_PlayerModel.transform.position);
						
						m_isHeroIn = !m_isHeroIn;
					}
				}
				else
				{
					if(GUI.Button(new Rect(Screen.width-120, 130, 100, 30), "Attack_S1"))
					{
						if(m_RoleState != RoleState.Attack_S1)
						{
							m_RoleState = RoleState.Attack_S1;
							m_EffectCheck.ResetHitFlag();
							m_RoleAnimator.SetTrigger("Attack_S1");
							
							PlayNormalAttackEffect();
						}
					}
					if(GUI.Button(new Rect(Screen.width-120, 170, 100, 30), "Attack_S2"))
					{
						if(m_RoleState != RoleState.Attack_S2)
						{
							m_RoleState = RoleState.Attack_S2;
							m_EffectCheck.ResetHitFlag();
							m_RoleAnimator.SetTrigger("Attack_S2");
							
							PlayNormalAttackEffect();
						}
					}
					if(GUI.Button(new Rect(Screen.width-120, 210, 100, 30), "Attack_S3"))
					{
						if(m_RoleState != RoleState.Attack_S3)
						{
							m_RoleState = RoleState.Attack_S3;
							m_EffectCheck.ResetHitFlag();
							m_RoleAnimator.SetTrigger("Attack_S3");
							
							PlayNormalAttackEffect();
						}
					}
					if(GUI.Button(new Rect(Screen.width-120, 250, 100, 30), "Showup"))
					{
						if(m_RoleState != RoleState.Showup)
						{
							m_RoleState = RoleState.Showup;
							m_RoleAnimator.SetTrigger("Showup");
						}
					}
					if(GUI.Button(new Rect(Screen.width-120, 290, 100, 30), "Monster_In"))
					{
						m_RoleState = RoleState.Idle;
						// Same alternation: the first press sends false with MonsterOut, the next
						// sends true with MonsterIn.
						m_RoleAnimator.SetBool("Monster_In", m_isMonsterIn);

						if(m_isMonsterIn)
							m_EffectCheck.PlayEffectInOut(EffKind.MonsterIn, m_PlayerModel.transform.position);
						else
							m_EffectCheck.PlayEffectInOut(EffKind.MonsterOut, m_PlayerModel.transform.position);
						
						m_isMonsterIn = !m_isMonsterIn;
					}
					// For these roles Attack02 plays the normal attack effects, not the last-skill
					// ones.
					if(GUI.Button(new Rect(Screen.width-120, 330, 100, 30), "Attack02"))
					{
						if(m_RoleState != RoleState.Attack02)
						{
							m_RoleState = RoleState.Attack02;
							m_EffectCheck.ResetHitFlag();
							m_RoleAnimator.SetTrigger("Attack02");
							
							PlayNormalAttackEffect();
						}
					}
				}
			}
		}
	}
	#endregion
	
	#region Model & Role & Effect
	/// <summary>
	/// Clears the flag so the action buttons hide until LoadModelPrefab finishes.
	/// </summary>
	void LoadModel(string _ModelName)
	{
		m_isLoadComplete = false;
		MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc<Character>( "Character/" + _ModelName, LoadCharacterFinish );
	}
	
	void LoadCharacterFinish(Object _Obj)
	{
		// Works on an instantiated copy, which ReleaseModel later destroys. The asset's own name,
		// without the "(Clone)" suffix, builds the model path.
		m_RoleInfo = Instantiate(_Obj) as Character;
		LoadInOutEffect();
		LoadModelPrefab( _Obj.name );
	}
	void LoadModelPrefab(string _ModelName)
	{
		string path = "CharacterModel/";
		
		// Loads "CharacterModel/{name}/{name}" synchronously; the enemy is a clone of the player
		// instance.
		m_PlayerModel = Instantiate( MonoSingleton<ResourceManager>.Instance.LoadAsset( string.Format( "{0}{1}/{2}", path, _ModelName, _ModelName) ) ) as GameObject;
		m_EnemyModel = GameObject.Instantiate(m_PlayerModel) as GameObject;
		m_PlayerModel.name = "PlayerModel";
		m_EnemyModel.name = "EnemyModel";
		ResetPos();
		
		m_RoleAnimator = m_PlayerModel.GetComponentInChildren<Animator>();
		// Both copies get the same entrance trigger, chosen by the first letter of the character's
		// name.
		string chek = m_RoleInfo.name.Substring(0,1);
		if(chek.Equals("H"))
		{
			m_RoleAnimator.SetTrigger("Hero_In");
			m_EnemyModel.GetComponentInChildren<Animator>().SetTrigger("Hero_In");
		}
		else
		{
			m_RoleAnimator.SetTrigger("Monster_In");
			m_EnemyModel.GetComponentInChildren<Animator>().SetTrigger("Monster_In");
		}
		
		// Set right after the models spawn, which can be before the effects chain has finished.
		m_isLoadComplete = true;
	}

	/// <summary>
	/// Streams the model in as a level, polling once per frame until the callback clears waiting,
	/// then finds the root object by name. m_RoleInfo must already be set, because its name picks
	/// the trigger.
	/// </summary>
	IEnumerator LoadModelCoroutine(string _ModelName)
	{
		if(Application.CanStreamedLevelBeLoaded(_ModelName))
		{
			bool waiting = true;
			MonoSingleton<ResourceManager>.Instance.LoadLevelAsync(_ModelName, true, delegate{ waiting = false; });
			
			while (waiting)
			{
				yield return null;
			}
			
			m_PlayerModel = GameObject.Find(_ModelName);
			m_EnemyModel = GameObject.Instantiate(m_PlayerModel) as GameObject;
			m_PlayerModel.name = "PlayerModel";
			m_EnemyModel.name = "EnemyModel";
			ResetPos();
			
			m_RoleAnimator = m_PlayerModel.GetComponentInChildren<Animator>();
			string chek = m_RoleInfo.name.Substring(0,1);
			if(chek.Equals("H"))
			{
				m_RoleAnimator.SetTrigger("Hero_In");
				m_EnemyModel.GetComponentInChildren<Animator>().SetTrigger("Hero_In");
			}
			else
			{
				m_RoleAnimator.SetTrigger("Monster_In");
				m_EnemyModel.GetComponentInChildren<Animator>().SetTrigger("Monster_In");
			}
			
			m_isLoadComplete = true;
		}
	}
	
	void LoadInOutEffect()
	{
		// Starts the next link of the load chain; the role's own effects are registered only after
		// this asset arrives.
		MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc( "FX/InOutEffect", LoadInOutEffectFinish, null );
	}
	
	void LoadInOutEffectFinish(Object _Obj)
	{
		GameObject inoutEffectObj = Instantiate(_Obj) as GameObject;
		// Parents the in/out effect object under the helper's effect pool.
		inoutEffectObj.transform.SetParent(m_EffectCheck.m_EffectPool.transform);
		
		AssignEffect assignEffect = inoutEffectObj.GetComponent<AssignEffect>();
		for(int i = 0; i < assignEffect.m_InOutEffect.Count; i++)
		{
			m_EffectCheck.LoadEfffect(assignEffect.m_InOutEffect[i]);
		}
		
		LoadEffect(m_RoleInfo);
	}
	
	/// <summary>
	/// Registers effects from m_Attack, every normal skill and every last skill, skipping null
	/// skills and entries without an effectObj.
	/// </summary>
	void LoadEffect(Character role)
	{
		if(role.m_Attack)
		{
			foreach(EffectContain effect in role.m_Attack.FXPrefab)
			{
				if(effect.effectObj)
				{
					m_EffectCheck.LoadEfffect(effect);
				}
			}
		}
		foreach(SkillBase skill in role.m_NormalSkillAry)
		{
			if(skill)
			{
				foreach(EffectContain effect in skill.FXPrefab)
				{
					if(effect.effectObj)
					{
						m_EffectCheck.LoadEfffect(effect);
					}
				}
			}
		}
		foreach(SkillBase skill in role.m_LastSkillAry)
		{
			if(skill)
			{
				foreach(EffectContain effect in skill.FXPrefab)
				{
					if(effect.effectObj)
					{
						m_EffectCheck.LoadEfffect(effect);
					}
				}
			}
		}
	}

	/// <summary>
	/// The character instance is destroyed only together with the player model; the enemy copy is
	/// checked separately.
	/// </summary>
	void ReleaseModel()
	{	
		if(m_PlayerModel)
		{
			Destroy(m_PlayerModel.gameObject);
			Destroy(m_RoleInfo.gameObject);
		}
		
		if(m_EnemyModel)
		{
			Destroy(m_EnemyModel.gameObject);
		}
	}

	/// <summary>
	/// Names starting with "H" go to scene position 0 and all others to the world origin; the enemy
	/// goes to scene position 1. The player faces 90° and the enemy 270°, so they face opposite
	/// ways.
	/// </summary>
	void ResetPos()
	{
		if(m_PlayerModel)
		{
			string chek = m_RoleInfo.name.Substring(0,1);
			if(chek.Equals("H"))
			{
				m_PlayerModel.transform.position = MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_Scenepos[0].position;
			}
			else
			{
				m_PlayerModel.transform.position = new Vector3(0f, 0f, 0f);
			}
			
			m_PlayerModel.transform.rotation = Quaternion.Euler(0, 90, 0);
		}
		
		if(m_EnemyModel)
		{
			m_EnemyModel.transform.position = MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_Scenepos[1].position;
			m_EnemyModel.transform.rotation = Quaternion.Euler(0, 270, 0);
		}
	}
	#endregion

	/// <summary>
	/// Plays each m_Attack effect that has an object, placing it and choosing its kind by the same
	/// rules as the hero Attack02 button; m_RoleInfo and m_Attack must be set.
	/// </summary>
	void PlayNormalAttackEffect()
	{
		foreach(EffectContain effect in m_RoleInfo.m_Attack.FXPrefab)
		{
			if(effect.effectObj)
			{
				Vector3 position = new Vector3(0.0f, 0.0f, 0.0f);
				if(effect.target == EffTarget.Hero || effect.target == EffTarget.Monster)
				{ 
					position = m_PlayerModel.transform.position; 
				}
				else
				{ 
					position = m_EnemyModel.transform.position; 
				}
				
				if(effect.activeTiming == EffActiveTiming.Attack) { m_EffectCheck.PlayEffectAnimation(effect, EffKind.Attack, position); }
				else if(effect.activeTiming == EffActiveTiming.Hit) { m_EffectCheck.PlayEffectAnimation(effect, EffKind.Hit, position); }
				else { m_EffectCheck.PlayEffectAnimation(effect, EffKind.Assign, position); }
			}
		}
	}
}
