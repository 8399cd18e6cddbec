/*
 * Holds one side's battle state: up to five character objects, HP, action points, selected orbs,
 * item and buffs, for either the local player or the enemy. Start creates a child BuffManager and
 * caches the stage and scene singletons. Initial then fetches the scene camera and orb manager,
 * parents the character objects and may compute advanced skill levels. Orb picks go through
 * SelectOrb, TeachSelectOrb or SelectBonusOrb, which fill m_PlayerCurrentSelectOrb and have the
 * stage check the pair once two are chosen. Buff, damage and relive queries are passed on to the
 * BuffManager.
 */
using UnityEngine;
using System.Collections.Generic;
using Packet;

/// <summary>
/// 玩家本機資料
/// </summary>
public class PlayerCharacter : MonoBehaviour 
{
    StageManager m_StageManager;
    SceneManager m_SceneManager;
    public Character[] m_OwnedCharacter;
    public GameObject[] m_OwnedCharacterObj = new GameObject[5];
    public string[] m_OwnedCharacterIndex = new string[5];
    public int[] m_NeedSubHealthAry = new int[5];
    public OrbManager m_OrbManager;
    public Camera m_SceneCamera;
    public List<OrbSE> m_PlayerCurrentSelectOrb = new List<OrbSE>();
    public PlayerInfo m_GamePlayerInfo = new PlayerInfo();
    public PlayerInfo m_CalcPlayerInfo = new PlayerInfo();
    public CNoneSuperpositionSkill m_PoisonSkill = new CNoneSuperpositionSkill();

    public int OrbType;
    public int _currentHP;		// 當前玩家血量

	public int m_CurrentHealthPoint {
		get{ return _currentHP; }
		set{ _currentHP = value; }
	}
    public int m_CurrentActionPoint;
    public int m_NextActionPoint;
    public int m_SaveActionPoint;
    public SkillBase m_Item;
    public ItemKind m_ItemKind;
    public bool m_isItemUsed;
    public bool m_isEnemy;

    public bool IsDead
    {
        get
        {
            // Example: with 10 HP and pending damage 4 + 6, the result is 0, so the side counts as
            // dead unless a relive buff has triggered. This reads the BuffManager, so it works
            // only after Start.
            return _currentHP - m_NeedSubHealth <= 0 && !m_BuffManager.isReliveTriggered;
        }
    }

    /// <summary>
    /// 將集滿的能量粒累積下來，用於下一，需扣除的血量
    /// </summary>
    public int m_NeedSubHealth
    {
        get
        {
            // Example: slots {3, 0, 2, 0, 0} give 5; unused slots add 0.
            int count = 0;
            foreach (int i in this.m_NeedSubHealthAry)
            {
                count += i;
            }
            return count;
        }
    }

    public int m_BounseGold;
    public int m_Rank;

    public CustomSkillSetting customDice
    {
        get
        {
            // The custom dice lives on the first owned character; without one, the getter returns
            // null and the setter does nothing.
            if (m_OwnedCharacter != null &&
                m_OwnedCharacter.Length > 0 &&
                m_OwnedCharacter[0] != null)
            {
                return m_OwnedCharacter[0].m_CustomDice;
            }
            return null;
        }
        set
        {
            if (m_OwnedCharacter != null &&
                m_OwnedCharacter.Length > 0 &&
                m_OwnedCharacter[0] != null)
            {
                m_OwnedCharacter[0].m_CustomDice = value;
            }
        }
    }

    public bool UseCustomDice
    {
        get
        {
            // "D00001" is also the default m_DiceID, so that custom dice counts as not custom.
            return m_OwnedCharacter != null &&
                m_OwnedCharacter.Length > 0 &&
                m_OwnedCharacter[0].m_CustomDice != null &&
                m_OwnedCharacter[0].m_CustomDice.diceID != "D00001";
        }
    }

    public string m_DiceID = "D00001";
    public int[] m_DicePoint = {1,2,3,4,5,6 };

    private BuffManager m_BuffManager;

    public bool m_isLoadItemComplete;
    public bool m_isReliveSkill {
        get { return m_BuffManager.isReliveTriggered; }
    }

    private AbilitySetting m_AbilitySetting = new AbilitySetting();
    public AbilitySetting abilitySetting { get { return m_AbilitySetting; } }

    /// <summary>
    /// Fills in this side as the target when data has none; null data is passed through as is.
    /// After each skill check a game-over check follows, and nothing happens without a battle
    /// stage.
    /// </summary>
    public void CheckSkill(SkillActiveTiming timing, SkillBase.CheckSkillData data)
    {
        if (m_StageManager.m_BattleStage)
        {
            if(data != null && data.targetPlayer == null)
            {
                data.targetPlayer = this;
            }
            m_StageManager.m_BattleStage.CheckSkill(timing, data, true);
			m_StageManager.m_BattleStage.CheckGameOver();
        }
    }

    void Start() 
    {
        GameObject buffObj = new GameObject("BuffManager");
        m_BuffManager = buffObj.AddComponent<BuffManager>();
        m_BuffManager.gameObject.transform.SetParent(this.gameObject.transform);

        m_StageManager = MonoSingleton<StageManager>.Instance;
        m_SceneManager = MonoSingleton<SceneManager>.Instance;
    }

    public void Initial()
    {
        // Requires a SceneRoot under the scene manager, and must run after Start has cached
        // m_SceneManager.
        m_SceneCamera = m_SceneManager.GetComponentInChildren<SceneRoot>().m_SceneCam;
		m_OrbManager = m_SceneManager.GetComponentInChildren<SceneRoot> ().m_OrbManager;
		for (int i = 0; i < m_OwnedCharacterObj.Length; i++) 
		{
			if( m_OwnedCharacterObj[i] == null)
			{
				continue;
			}
			m_OwnedCharacterObj[i].transform.SetParent(this.transform);	
		}
        m_PoisonSkill.isActive = false;
        m_PoisonSkill.isEffShow = false;
        if(MonoSingleton<Player>.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressComplete && MonoSingleton<DataTable>.Instance.isFunctionEnabled(OZGameSetting.FunctionVersionControl.AdvancedSkill))
        {
            // Slot 0 is skipped, and slot i reads pet_list[i - 1]; for example, slot 3 uses the
            // third pet's cumulative number.
            for (int i = 1; i < m_OwnedCharacterObj.Length; i++)
            {
                if (m_OwnedCharacterObj[i] == null)
                    continue;
                var character = m_OwnedCharacterObj[i].GetComponent<Character>();
                if (character == null)
                    continue;
                DebugTool.TryCatch(() =>
                {
                    var number = 0;
                    // An enemy outside versus mode keeps number 0, so its level lookup uses 1.
                    if(m_isEnemy)
                    {
                        if(MonoSingleton<StageManager>.Instance.m_isVersus)
                        {
                            number = MonoSingleton<SocketNetManager>.Instance.m_EnemyTeam.pet_list[i-1].cumulative_number;
                        }
                    }
                    else
                    {
                        number = MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam.pet_list[i - 1].cumulative_number;
                    }
                    OZGameSetting.BuffLevel buffs = MonoSingleton<DataTable>.Instance.GetOZGameSetting().rarityBuffLevelSetting[(int)character.m_StarLevel];
                    // Example: cumulative_number 4 gives lv 5, which the buff table for the
                    // character's star level turns into an advanced level.
                    var lv = number + 1;
                    int advancedLvl = buffs.GetCurrentBuffLevelAlt(lv);
                    character.advancedLvl = advancedLvl;
                    // Abilities are added onto m_AbilitySetting, which nothing here resets, so
                    // each call to Initial adds to the running total.
                    if (character.currentAbilitySetting != null)
                        m_AbilitySetting += character.currentAbilitySetting;
                });

            }
        }
    }

	/// <summary>
	/// Destroys every child, including the character objects and the BuffManager, and then this
	/// object itself.
	/// </summary>
	public void ReleaseCharacters()
	{
		foreach( Transform child in transform)
		{
			GameObject.Destroy(child.gameObject);
		}
		GameObject.Destroy(this.transform.gameObject);
	}

    /// <summary>
    /// Pairs bonus orbs by bonus ID. A newly uncovered orb is compared with earlier unmatched
    /// picks: a match on -1 ends the bonus game, while any other match reports the pair and removes
    /// the partner. An unmatched orb is kept. Example: picking bonus IDs 2, 5, 2 reports the two 2s
    /// and leaves only 5 waiting.
    /// </summary>
    public void SelectBonusOrb(OrbSE orb)
    {
        if (orb.CurrentState == OrbSE.OrbStateList.Covered)
        {
            orb.SetDisCovered();
            bool isConnect = false;
            if (m_PlayerCurrentSelectOrb.Count >= 1)
            {
                for (int i = 0; i < m_PlayerCurrentSelectOrb.Count; i++)
                {
                    if (orb.m_BonusID == m_PlayerCurrentSelectOrb[i].m_BonusID)
                    {
                        if (orb.m_BonusID == -1)
                        {
                            m_StageManager.m_BattleStage.SetBonusGameOver();
                        }
                        else
                        {
                            m_StageManager.m_BattleStage.CheckSelectBonusOrbs(m_PlayerCurrentSelectOrb[i].m_OrbID, orb.m_OrbID);
                            m_PlayerCurrentSelectOrb.Remove(m_PlayerCurrentSelectOrb[i]);
                            isConnect = true;
                        }
                        break;
                    }
                }
            }
            if (!isConnect)
            {
                m_PlayerCurrentSelectOrb.Add(orb);
            }
        }
    }

    /// <summary>
    /// Each of the first two picks costs one action point; the first pick also records a used
    /// action point in the score.
    /// </summary>
    public void TeachSelectOrb(OrbSE orb)
    {
        if (orb.CurrentState == OrbSE.OrbStateList.Covered)
        {
            m_PlayerCurrentSelectOrb.Add(orb);
            List<OrbSE> orblist = new List<OrbSE>();
            orblist.Add(orb);
            orb.SetDisCovered();
            // Orb score counts only for the stage's own player, not for an enemy side.
            if (this == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer())
                MonoSingleton<StageManager>.Instance.m_ScoreProcess.AddTurnOrbScore();
            if (m_PlayerCurrentSelectOrb.Count == 1)
            {
                m_StageManager.m_ScoreProcess.AddUsedActionPoint();
                m_CurrentActionPoint -= 1;
            }

            if (m_PlayerCurrentSelectOrb.Count == 2)
            {
                m_CurrentActionPoint -= 1;
            }
        }
    }

    /// <summary>
    /// The pair is evaluated here rather than in TeachSelectOrb, so the caller decides when a
    /// completed pair is checked.
    /// </summary>
    public void CheckTeachOrb()
    {
        if (m_PlayerCurrentSelectOrb.Count == 2)
        {
            MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIActionPoint.UpdateActionPoint();
            m_StageManager.m_TeachStage.CheckSelectOrbs();
        }
    }

    public void SelectOrb(OrbSE orb)
    {
        if (orb.CurrentState == OrbSE.OrbStateList.Covered)
        {
            m_PlayerCurrentSelectOrb.Add(orb);
            List<OrbSE> orblist = new List<OrbSE>();
            orblist.Add(orb);
            // The SelectOrb skills run before the orb is uncovered, so they see it while it is
            // still covered.
            m_StageManager.m_BattleStage.CheckSkill(SkillActiveTiming.SelectOrb, new SkillBase.CheckSkillData { orbList = orblist }, true);
            orb.SetDisCovered();
            if (this == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer() && !MonoSingleton<StageManager>.Instance.m_isVersus)
                MonoSingleton<StageManager>.Instance.m_ScoreProcess.AddTurnOrbScore();
            // First pick: costs one action point outside bonus stages, runs TurnOne skills and,
            // outside versus mode, records a used action point.
            if (m_PlayerCurrentSelectOrb.Count == 1)
            {
                if(!MonoSingleton<StageManager>.Instance.m_StageData.IsPlayBonusStage())
                    m_CurrentActionPoint -= 1;
                m_StageManager.m_BattleStage.CheckSkill(SkillActiveTiming.TurnOne, null, true);
				if(!MonoSingleton<StageManager>.Instance.m_isVersus)
                	m_StageManager.m_ScoreProcess.AddUsedActionPoint();
            }

            // Second pick: costs another action point, refreshes the action point display and runs
            // TurnOne skills again before the stage checks the pair.
            if (m_PlayerCurrentSelectOrb.Count == 2)
            {
                if(!MonoSingleton<StageManager>.Instance.m_StageData.IsPlayBonusStage())
                    m_CurrentActionPoint -= 1;
                MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIActionPoint.UpdateActionPoint();
                m_StageManager.m_BattleStage.CheckSkill(SkillActiveTiming.TurnOne, null, true);
                m_StageManager.m_BattleStage.CheckSelectOrbs();
            }
            //  偵測是否踩到該角色地雷
            if ((this.m_isEnemy && orb.m_LandmineState == OrbSE.OrbLandmineState.Enemy)
                || (!this.m_isEnemy && orb.m_LandmineState == OrbSE.OrbLandmineState.Player))
            {
                // HP is clamped at 0 before the game-over check; for example, 5 HP and a landmine
                // worth 8 leave 0.
                this.m_CurrentHealthPoint -= orb.m_LandmineHP;
                if (this.m_CurrentHealthPoint <= 0)
                {
                    this.m_CurrentHealthPoint = 0;
                    m_StageManager.m_BattleStage.CheckGameOver();
                }   
            } 
        }
    }
    #region Item
    /// <summary>
    /// Codes are tested in order and the first match sets the kind. A name matching none of them
    /// keeps the previous m_ItemKind; either way, loading is marked complete.
    /// </summary>
    void LoadItemFinish(Object _Obj)
    {
        GameObject obj = Instantiate(_Obj) as GameObject;
        m_Item = obj.GetComponent<SkillBase>();
        m_Item.transform.SetParent(this.transform);
        if (m_Item.name.Contains("I01")) // 煙幕彈  
        {
            m_ItemKind = ItemKind.Smoke;
        }
        else if (m_Item.name.Contains("I02")) // 透視鏡  
        {
            m_ItemKind = ItemKind.Perspective;
        }
        else if (m_Item.name.Contains("I03")) // 電磁槍  
        {
            m_ItemKind = ItemKind.LastAttack;
        }
        else if (m_Item.name.Contains("I04")) // 強化骰子  
        {
            m_ItemKind = ItemKind.Dice;
        }
        else if (m_Item.name.Contains("I05")) // 生命調整  
        {
            m_ItemKind = ItemKind.AddHP;
        }
        else if (m_Item.name.Contains("I06")) // 混亂的石盤  
        {
            m_ItemKind = ItemKind.SubAP;
        }
		else if (m_Item.name.Contains("I07")) // 復舊裝置
		{
			m_ItemKind = ItemKind.Vintage;
		}
        else if (m_Item.name.Contains("I09")) // 骰子重置
        {
            m_ItemKind = ItemKind.Reset;
        }
        
            
        m_isLoadItemComplete = true;
    }
    /// <summary>
    /// The asset is loaded and handed to LoadItemFinish in the same call, so m_isLoadItemComplete
    /// is already true when this returns. An empty name means no item.
    /// </summary>
    public void SetItem(string strItem)
    {
        m_isLoadItemComplete = false;
        m_isItemUsed = false;
        if (strItem == string.Empty)
        {
            m_isLoadItemComplete = true;
            m_ItemKind = ItemKind.None;
            return;
        }
        GameObject obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("Item/" + strItem) as GameObject;
        LoadItemFinish(obj);
    }
    #endregion
    public bool IsExclusiveDice()
    {
        // Example: "D00001" yields "00", which is compared with the two characters at positions 3
        // and 4 of the first character's index; the strings must be at least 3 and 5 characters
        // long.
        string diceIndex = m_DiceID.Substring(1, 2);
        string characterIndex = m_OwnedCharacterIndex[0].Substring(3, 2);
        if (diceIndex == characterIndex)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// These methods pass buff requests straight to the BuffManager created in Start.
    /// </summary>
    public BuffBase AddBuff<BuffType>(SkillActiveTiming timing, SkillBase.Setting setting) where BuffType : BuffBase
    {
        return m_BuffManager.AddBuff<BuffType>(timing, setting);
    }

    public void RemoveBuff(SkillBase skill)
    {
        m_BuffManager.RemoveBuff(skill);
    }

    public void TriggerBuff(SkillActiveTiming timing, SkillBase.CheckSkillData data)
    {
        m_BuffManager.Trigger(timing, data);
    }

    public void AddEffect(string skillName, GameObject effect, string boneName)
    {

    }

    public void RemoveEffect(string skillName)
    {

    }

    public int AdjustDmg(SkillID id, int dmg)
    {
        // The BuffManager may change dmg through the reference, and the adjusted value is
        // returned.
        m_BuffManager.AdjustDmg(id, ref dmg);
        return dmg;
    }

    public bool isHit
    {
        get { return m_BuffManager.isHit; }
    }

    /// <summary>
    /// Removes the PoisonDice buff and clears the landmine skills on the first character only.
    /// </summary>
    public void ResetLandmineSkill()
    {
        m_BuffManager.RemoveBuff(SkillID.PoisonDice);

        m_OwnedCharacter[0].ClearLandmineSkill();
    }

    public void Attack(int idx)
    {
        // An index past the end or an empty slot is ignored.
        if(idx >= m_OwnedCharacter.Length)
        {
            return;
        }
        Character chara = m_OwnedCharacter[idx];
        if(chara == null)
        {
            return;
        }
        chara.Attack();
    }

    public void NormalSkillActive(int idx, SkillBase.CheckSkillData data)
    {
        // Same bounds and empty-slot handling as Attack.
        if (idx >= m_OwnedCharacter.Length)
        {
            return;
        }
        Character chara = m_OwnedCharacter[idx];
        if (chara == null)
        {
            return;
        }
        chara.NormalSkillActive(data);
    }
    
}
public class SkillSystem
{
	
}

/// <summary>
/// 隊伍資訊
/// </summary>
[System.Serializable]
public class TeamMember
{
	public List<SubCharacter> TeamMemberList = new List<SubCharacter>();
}
