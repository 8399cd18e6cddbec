/*
 * Runs pooled battle visual effects and the timed item-message and item-icon UI for the player and
 * enemy, advancing them once per frame during battle stages. LoadEfffect clones each effect prefab
 * under a pool object and pairs it with an EffectCheck at the same list index, so the two lists
 * stay parallel. The PlayEffect overloads arm a check with delay and play timers, and Update
 * counts them down. For attack- and hit-timed effects, Update first waits for flags read from
 * ModelManager's role check list, then clears those flags for every role each frame. Burn and
 * poison use fixed slots 4, 5 and 6 and are shown or hidden each frame from stage data.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectProcess : MonoBehaviour
{
	/// <summary>
	/// Parent of every cloned effect. Start creates it, so LoadEfffect and AddEffectInPool need
	/// Start to have run first; ReleaseAllEffecct destroys it.
	/// </summary>
	private GameObject m_EffectPool;
	/// <summary>
	/// LoadEfffect raises both counters and ReleaseAllEffecct zeroes them; IsLoadComplate compares
	/// them.
	/// </summary>
	private int m_LoadCompleteCount;
	private int m_LoadCount;
	/// <summary>
	/// Recomputed on every battle-stage frame: it is true only if Update finds some check with
	/// isPlay set.
	/// </summary>
	public bool m_isPlaying;

	/// <summary>
	/// Parallel to m_EffectCheckList, so index i in both lists describes the same effect. Update
	/// and every PlayEffect overload depend on that pairing.
	/// </summary>
	public List<EffectContain> m_EffectList = new List<EffectContain>();
	public List<EffectCheck> m_EffectCheckList = new List<EffectCheck>();

	/// <summary>
	/// Remaining display seconds for item messages here and for item icons below, with index 0 for
	/// the player and 1 for the enemy. Update counts a positive entry down; when it reaches zero it
	/// clamps the entry to 0 and hides that side's UI.
	/// </summary>
	private float[] m_ItemMsgTimeAry = new float[2];
	private float[] m_ItemIconTimeAry = new float[2];

	/// <summary>
	/// SetCheckPoison sets this to force one poison refresh in Update even while CanTurnOrbFlag is
	/// false. Update clears it after that refresh.
	/// </summary>
	private bool m_isCheckPoison;

	///===================================================================================
	///															virtual method
	///===================================================================================
	///----------
	/// Function: 	private void Start ()
	/// Parameter:	
	/// Return:		
	///----------
	void Start ()
	{
		// effct pool
		m_EffectPool = new GameObject();
		m_EffectPool.name = "Effect Pool";
	}

	void Update ()
	{
		// All per-frame work happens only on battle stages, including the clearing of the role
		// flags at the end.
		if(MonoSingleton<StageManager>.Instance.IsBattleStage())
		{
			// handel item message and icon
			for(int i = 0; i < 2; ++i)
			{
				// Example: PlayItemMessage with time 1 sets slot 0 to 1. Once frames totalling one
				// second have passed, the value is 0 or below, is clamped to 0, and
				// StopItemMessage hides the player's message.
				if (m_ItemMsgTimeAry[i] != -1f && m_ItemMsgTimeAry[i] > 0f)
				{
					m_ItemMsgTimeAry[i] -= Time.deltaTime;
					if (m_ItemMsgTimeAry[i] <= 0f)
					{
						m_ItemMsgTimeAry[i] = 0f;
						if(i == 0)
						{
							StopItemMessage(MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer());
						}
						else
						{
							StopItemMessage(MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy());
						}
					}
				}

				if (m_ItemIconTimeAry[i] != -1f && m_ItemIconTimeAry[i] > 0f)
				{
					m_ItemIconTimeAry[i] -= Time.deltaTime;
					if (m_ItemIconTimeAry[i] <= 0f)
					{
						m_ItemIconTimeAry[i] = 0f;
						if(i == 0)
						{
							StopItemIcon(MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer());
						}
						else
						{
							StopItemIcon(MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy());
						}
					}
				}
			}


			// burn effect
			if (MonoSingleton<StageManager>.Instance.m_StageData.GetStagePlayKind () == StagePlayKind.HellFire) {
				// HellFire stages show the burn effect every frame whatever IsBurnEffectShow says.
				// Other stages toggle it only while CanTurnOrbFlag is true and leave it unchanged
				// otherwise.
				PlaySiteBurnEffect();
			}
			else if (MonoSingleton<StageManager>.Instance.m_StageData.CanTurnOrbFlag ())
			{
				if (MonoSingleton<StageManager>.Instance.m_StageData.IsBurnEffectShow ())
				{
					PlaySiteBurnEffect();
				}
				else
				{
					StopSiteBurnEffct();
				}
			}

			// poison effct: player
			if (MonoSingleton<StageManager>.Instance.m_StageData.CanTurnOrbFlag() || m_isCheckPoison)
			{
				// Poison is drawn on the opposite side: the player's poison state drives the
				// effect at the enemy, and the enemy's state drives the effect at the player.
				PlayerCharacter player = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer ();
				PlayerCharacter enemy = MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy ();
				if (MonoSingleton<StageManager>.Instance.m_StageData.IsPoisonEffectShow(player))
				{
					PlayPoisonEffect(enemy);
				}
				else
				{
					StopPoisonEffct(enemy);
				}
				
				if (MonoSingleton<StageManager>.Instance.m_StageData.IsPoisonEffectShow(enemy))
				{
					PlayPoisonEffect(player);
				}
				else
				{
					StopPoisonEffct(player);
				}

				m_isCheckPoison = false;
			}

			// Reset before the loop so it ends true only when some check is still playing.
			m_isPlaying = false;

			// common effect
			for(int i = 0; i < m_EffectList.Count; ++i)
			{
				EffectContain eff = m_EffectList[i];
				// Indexes the check list with the effect list's count, so the check list must be
				// at least as long.
				EffectCheck check = m_EffectCheckList[i];

				if (check.isPlay)
				{
					m_isPlaying = true;

					// Flags are latched. Once the check copies a role's flag from ModelManager,
					// the flag stays set on the check even though the role list's flags are
					// cleared at the end of every frame.
					if(!check.isAtkFlag)
					{
						check.isAtkFlag = MonoSingleton<ModelManager>.Instance.m_RoleCheckList [check.index].isAtkFlag;
					}

					if(!check.isHitFlag)
					{
						check.isHitFlag = MonoSingleton<ModelManager>.Instance.m_RoleCheckList [check.index].isHitFlag;
					}

					if(!check.isExitFlag)
					{
						check.isExitFlag = MonoSingleton<ModelManager>.Instance.m_RoleCheckList [check.index].isExitFlag;
					}

					// Attack and Hit effects wait for their latched flag before the delay counts
					// down, while Assign effects start counting at once. Example: delayTime 0.5
					// becomes effDelay 0.51, so after about 0.51 s of frames the object is
					// activated and the flag is consumed.
					if(check.kind == EffKind.Attack)
					{
						if (check.isAtkFlag)
						{
							// The delay only counts while above zero. PlayEffect adds 0.01, so
							// even a zero delayTime passes through this branch and activates the
							// object.
							if(check.effDelay > 0f)
							{
								check.effDelay -= Time.deltaTime;
								if(check.effDelay <= 0f)
								{
									check.effDelay = 0f;
									eff.effectObj.SetActive(true);
									check.isActive = true;
									check.isAtkFlag = false;
								}
							}
						}
					}
					else if(check.kind == EffKind.Hit)
					{
						if (check.isHitFlag)
						{
							if(check.effDelay > 0f)
							{
								check.effDelay -= Time.deltaTime;
								if(check.effDelay <= 0f)
								{
									check.effDelay = 0f;
									eff.effectObj.SetActive(true);
									check.isActive = true;
									check.isHitFlag = false;
								}
							}
						}
					}
					else if(check.kind == EffKind.Assign)
					{
						if(check.effDelay > 0f)
						{
							check.effDelay -= Time.deltaTime;
							if(check.effDelay <= 0f)
							{
								check.effDelay = 0f;
								eff.effectObj.SetActive(true);
								check.isActive = true;
								check.isHitFlag = false;
							}
						}
					}

					// Once the effect is active, play counts down the same way. At zero the object
					// is hidden and the check returns to idle with every latched flag cleared, so
					// it can be armed again.
					if(check.isActive)
					{
						if(check.play > 0f)
						{
							check.play -= Time.deltaTime;
							if(check.play <= 0f)
							{
								check.play = 0f;
								eff.effectObj.SetActive(false);
								check.isActive = false;
								check.isPlay = false;

								check.isAtkFlag = false;
								check.isHitFlag = false;
								check.isExitFlag = false;
							}
						}
					}
				}
			}

			// Runs after all checks have latched, so each flag ModelManager raises is visible for
			// a single frame only.
			foreach(int key in MonoSingleton<ModelManager>.Instance.m_RoleCheckList.Keys)
			{
				MonoSingleton<ModelManager>.Instance.m_RoleCheckList[key].isAtkFlag = false;
				MonoSingleton<ModelManager>.Instance.m_RoleCheckList[key].isHitFlag = false;
				MonoSingleton<ModelManager>.Instance.m_RoleCheckList[key].isExitFlag = false;
			}
		}
	}

	///===================================================================================
	///															public method
	///===================================================================================
	///----------
	/// Function: 	public void LoadEfffect ()
	/// Parameter:	
	/// Return:		
	///----------
	public void LoadEfffect(EffectContain effcontain)
	{
		// Replaces effcontain.effectObj, the prefab, with a clone that is parented to the pool and
		// hidden. The new check starts idle with kind None. Both counters rise on the same path,
		// so they match again once this returns.
		m_LoadCount++;
		EffectCheck check = new EffectCheck ();

		effcontain.effectObj = (GameObject)Instantiate(effcontain.effectObj);
		effcontain.effectObj.transform.parent = m_EffectPool.transform;
		effcontain.effectObj.SetActive (false);

		check.effDelay = 0f;
		check.play = 0f;
		check.kind = EffKind.None;

		m_EffectList.Add (effcontain);
		m_EffectCheckList.Add (check);

		m_LoadCompleteCount++;
	}

	/// <summary>
	/// True whenever the counters match, including before any load and after ReleaseAllEffecct.
	/// </summary>
	public bool IsLoadComplate()
	{
		if (m_LoadCompleteCount == m_LoadCount)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	///----------
	/// Function: 	public void ReleaseAllEffecct ()
	/// Parameter:	
	/// Return:		
	///----------
	public void ReleaseAllEffecct()
	{
		// Destroys every clone and the pool object and empties both lists, so the fixed slots 4 to
		// 6 are absent until effects are loaded again.
		m_LoadCompleteCount = 0;
		m_LoadCount = 0;
		foreach(EffectContain effcontain in m_EffectList)
		{
			Destroy(effcontain.effectObj);
		}
		m_EffectList.Clear ();
		m_EffectCheckList.Clear ();

		Destroy (m_EffectPool);
	}

	public void PlayEffect (EffKind kind, Vector3 pos)
	{
		// Uses the kind's numeric value as the slot, for values 0 to 3 only; any other kind does
		// nothing. While slot 0 still has play above 0, the request moves to slot 1. Example: kind
		// 0 while slot 0 has play 0.3 arms slot 1.
		int effectIdx = (int)kind;
		if((int)kind >= 0 && (int)kind <= 3)
		{
			if ((int)kind == 0 && m_EffectCheckList[effectIdx].play > 0f)
			{
				effectIdx += 1;
			}

			// Kind is forced to Assign so Update starts the delay at once, without waiting for
			// role flags. The 0.01 keeps a zero delay or play time positive, so Update still
			// activates the object and later hides it.
			m_EffectCheckList [effectIdx].effDelay = m_EffectList [effectIdx].delayTime + 0.01f;
			m_EffectCheckList [effectIdx].play = m_EffectList [effectIdx].playTime + 0.01f;
			m_EffectCheckList [effectIdx].kind = EffKind.Assign;
			m_EffectCheckList [effectIdx].isActive = false;
			m_EffectCheckList [effectIdx].isPlay = true;

			// The final position is pos plus the effect's configured offset.
			m_EffectList [effectIdx].effectObj.transform.position = pos;
			m_EffectList [effectIdx].effectObj.transform.position += m_EffectList [effectIdx].position;
		}
	}

	/// <summary>
	/// Arms a slot the same way as the kind overload, but finds it by reference through IndexOf; a
	/// null or unregistered effect does nothing.
	/// </summary>
	public void PlayEffect(EffectContain eff, Vector3 pos)
	{
		if (eff == null)
		{
			return;
		}

		int effectIdx = m_EffectList.IndexOf(eff);
		if (effectIdx < 0 || effectIdx >= m_EffectCheckList.Count)
		{
			return;
		}

		EffectCheck check = m_EffectCheckList [effectIdx];
		check.effDelay = eff.delayTime + 0.01f;
		check.play = eff.playTime + 0.01f;
		check.kind = EffKind.Assign;
		check.isActive = false;
		check.isPlay = true;

		eff.effectObj.transform.position = pos;
		eff.effectObj.transform.position += eff.position;
	}

	public void PlayEffect(EffectContain eff, Character role)
	{
		// Arms an effect tied to a role's action, and does nothing for an unregistered effect. att
		// starts as the stage player and is passed by ref to GetAttackerAndIndex. The returned
		// index is stored on the check, and Update uses it to read ModelManager's role flags.
		// activeTiming selects Attack or Hit gating; otherwise the kind stays Assign.
		int effectIdx = m_EffectList.IndexOf(eff);
		if (effectIdx > -1)
		{
			m_EffectCheckList [effectIdx].effDelay = eff.delayTime + 0.01f;
			m_EffectCheckList [effectIdx].play = eff.playTime + 0.01f;			
			m_EffectCheckList [effectIdx].isActive = false;
			m_EffectCheckList [effectIdx].isPlay = true;

			eff.effectObj.transform.localScale = eff.scale;

			PlayerCharacter att = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer ();
			m_EffectCheckList [effectIdx].index = MonoSingleton<StageManager>.Instance.m_StageData.GetAttackerAndIndex(role, ref att);
			m_EffectCheckList [effectIdx].kind = EffKind.Assign;
			if(eff.activeTiming == EffActiveTiming.Attack)
			{
				m_EffectCheckList [effectIdx].kind = EffKind.Attack;
			}
			else if(eff.activeTiming == EffActiveTiming.Hit)
			{
				m_EffectCheckList [effectIdx].kind = EffKind.Hit;
			}

			// Hero and Enemy targets are resolved relative to att. Monster uses the role's own
			// model. Any other target keeps the object's previous position before the offset is
			// added.
			if(eff.target == EffTarget.Hero)
			{
				eff.effectObj.transform.position = MonoSingleton<StageManager>.Instance.m_ActionProcess.GetPlayerPosition (att);
			}
			else if(eff.target == EffTarget.Enemy)
			{
				eff.effectObj.transform.position = MonoSingleton<StageManager>.Instance.m_ActionProcess.GetEnemyPosition (att);
			}
			else if(eff.target == EffTarget.Monster)
			{
				eff.effectObj.transform.position = MonoSingleton<StageManager>.Instance.m_ActionProcess.GetRolePosition (m_EffectCheckList [effectIdx].index);
			}
			
			eff.effectObj.transform.position += eff.position;
			// For an enemy attacker the effect turns 180° about Y and its X offset is mirrored:
			// adding the offset and then subtracting twice its x leaves base x minus offset x.
			// Example: an offset x of 1.5 moves the effect 1.5 left instead of right.
			if(att.m_isEnemy)
			{
				eff.effectObj.transform.rotation = Quaternion.Euler(0, 180f, 0);
				eff.effectObj.transform.position -= new Vector3(eff.position.x * 2, 0, 0);
			}

		}
	}

	public void PlayPoisonEffect(PlayerCharacter player)
	{
		// Slot 5 is drawn at the player's model (key 0) and slot 6 at the enemy's (key 5); any
		// argument other than the enemy uses slot 5. Update calls this every frame while poison
		// shows, so scale, position and rotation are set again each time.
		int effectIdx = 5;
		if (player == MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy ())
		{
			effectIdx = 6;
		}
		
		if (m_EffectList.Count > 0 && m_EffectList[effectIdx].effectObj)
		{
			m_EffectList [effectIdx].effectObj.transform.localScale = new Vector3(1, 1, 1);
			if (player == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer ())
			{
				m_EffectList [effectIdx].effectObj.transform.position = MonoSingleton<StageManager>.Instance.m_ActionProcess.GetRolePosition(0);
			}
			else
			{
				m_EffectList [effectIdx].effectObj.transform.position = MonoSingleton<StageManager>.Instance.m_ActionProcess.GetRolePosition(5);
			}

			m_EffectList [effectIdx].effectObj.transform.position += m_EffectList [effectIdx].position;
			if(player.m_isEnemy)
			{
				m_EffectList [effectIdx].effectObj.transform.rotation = Quaternion.Euler(0, 180f, 0);
				m_EffectList [effectIdx].effectObj.transform.position -= new Vector3(m_EffectList [effectIdx].position.x * 2, 0, 0);			
			}
			
			m_EffectList [effectIdx].effectObj.SetActive (true);
		}
	}

	public void StopPoisonEffct(PlayerCharacter player)
	{
		int effectIdx = 5;
		if (player == MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy ())
		{
			effectIdx = 6;
		}
		
		// The bounds test uses the slot itself, so this does nothing until at least seven effects
		// are loaded.
		if (m_EffectList.Count > effectIdx && m_EffectList[effectIdx].effectObj)
		{
			m_EffectList [effectIdx].effectObj.SetActive (false);
		}
	}

	public void PlaySiteBurnEffect()
	{
		// Places slot 4 at the world origin plus its offset, at unit scale; Update calls this
		// every frame while the burn should show.
		int effectIdx = 4;
		if (m_EffectList.Count > 0 && m_EffectList[effectIdx].effectObj)
		{
			m_EffectList [effectIdx].effectObj.transform.localScale = new Vector3(1, 1, 1);
			m_EffectList [effectIdx].effectObj.transform.position = new Vector3(0,0,0);

			m_EffectList [effectIdx].effectObj.transform.position += m_EffectList [effectIdx].position;

			m_EffectList [effectIdx].effectObj.SetActive (true);
		}
	}

	public void StopSiteBurnEffct()
	{
		int effectIdx = 4;
		// Does nothing until at least five effects are loaded.
		if (m_EffectList.Count > effectIdx && m_EffectList[effectIdx].effectObj)
		{
			m_EffectList [effectIdx].effectObj.SetActive (false);
		}
	}

	public void PlayMessageEffect(string strMessage)
	{
	}
	
	public void PlayItemMsgWithTag(string tag, PlayerCharacter player, float time = 1f)
	{
		// When LanguageParser returns the literal string "NULL", a fallback message that contains
		// the tag is shown instead.
		string str = LanguageParser.GetText(tag);
		if (str == "NULL")
		{
			str = "小鈞漏填標籤 = " + tag;
		}

		PlayItemMessage(str, player, time);
	}

	public void PlayItemMessage(string strMsg, PlayerCharacter player, float time = 1f)
	{
		// Hides that side's current message first, then shows strMsg and starts the side's
		// countdown. Any argument other than the stage player counts as the enemy. A time of 0 or
		// less is never counted down, so the message then stays until stopped.
		StopItemMessage (player);

		if (player == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer ())
		{
			m_ItemMsgTimeAry[0] = time;
			MonoSingleton<UIManager>.Instance.m_UIBattle.PlayItemMessage (strMsg, true, true);
		}
		else
		{
			m_ItemMsgTimeAry[1] = time;
			MonoSingleton<UIManager>.Instance.m_UIBattle.PlayItemMessage (strMsg, false, true);
		}
	}

	public void StopItemMessage(PlayerCharacter player)
	{
		if (player == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer ())
		{
			MonoSingleton<UIManager>.Instance.m_UIBattle.PlayItemMessage (string.Empty, true, false);
		}
		else
		{
			MonoSingleton<UIManager>.Instance.m_UIBattle.PlayItemMessage (string.Empty, false, false);
		}
	}

	/// <summary>
	/// Unlike PlayItemMessage, this does not hide the icon first; the countdown rules are the same.
	/// </summary>
	public void PlayItemIcon(PlayerCharacter player, float time)
	{
		if (player == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer ())
		{
			m_ItemIconTimeAry[0] = time;
			MonoSingleton<UIManager>.Instance.m_UIBattle.PlayItemIcon (true, true);
		}
		else
		{
			m_ItemIconTimeAry[1] = time;
			MonoSingleton<UIManager>.Instance.m_UIBattle.PlayItemIcon (false, true);
		}
	}

	public void StopItemIcon(PlayerCharacter player)
	{
		if (player == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer ())
		{
			MonoSingleton<UIManager>.Instance.m_UIBattle.PlayItemIcon (true, false);
		}
		else
		{
			MonoSingleton<UIManager>.Instance.m_UIBattle.PlayItemIcon (false, false);
		}
	}

	public void SetCheckPoison(bool isCheck)
	{
		// Passing true makes the next battle-stage Update refresh the poison effects once.
		m_isCheckPoison = isCheck;
	}

	public bool IsEffectPlaying()
	{
		// Reflects the last battle-stage Update, not any PlayEffect call made since then.
		return m_isPlaying;
	}

	public void AddEffectInPool(GameObject obj)
	{
		// The object is not added to m_EffectList, so ReleaseAllEffecct removes it only by
		// destroying the pool, which also destroys its children.
		obj.transform.SetParent(m_EffectPool.transform);
	}
}
