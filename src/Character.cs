/*
 * A battle unit component that stores base stats and skill slots and routes battle timing events
 * to those skills. Effective health and attack add a summed advancement bonus, which
 * RefreshAdvancedAbility rebuilds whenever advancedLvl is set. Skills add, query and clear extra
 * attack per skill ID in two dictionaries. Any registered seal source can block the basic attack
 * and the normal skills. The dice skill setting is cloned lazily from a prefab field, parented
 * under this object and destroyed with it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Character : MonoBehaviour
{
    #region STATIC

    #endregion STATIC
    #region VARIABLE

    public string m_RoleName;

    public string m_ModelID;

    public string m_Speed;

    public int m_HealthPoint = 0;

    public int m_AttackPoint = 0;

    [HideInInspector]
    public int m_ActionPoint = 0;

    public int m_CostPoint = 0;

    public int m_PatiencePoint = 0;

    public float m_AtkMultiple;

    public float m_AtkMultipleRange = 0;

    [HideInInspector]
    public float[] m_AtkMultipleAry = new float[5];

    public int m_LastAtkPoint = 0;

    public int m_LastAtkPointRange = 0;

    public MonsterAttackLevel m_AttackLevel;

    public CharacterLevel m_StarLevel;

    public CharacterType CharacterType;

    public HeroList m_MonsterForHero;

    public SkillBase m_Attack;

    public int m_DiceSkillPoint = 0;

    #region 魔法陣技能參數

    [SerializeField]
    private CustomSkillSetting m_DiceSetting = null;

    /// <summary>
    /// Per-character clone of m_DiceSetting; only this clone is activated, checked or destroyed,
    /// never the serialized original.
    /// </summary>
    private CustomSkillSetting m_CustomDiceSettingCache = null;

    /// <summary>
    /// 反應關卡技能
    /// </summary>
    public CustomSkillSetting m_CustomDice
    {
        // Creates the clone on first read, so DiceSkillActive, SkillCheck and SkillRoundEnd may
        // each trigger the instantiation; with no m_DiceSetting it stays null and those callers
        // skip the dice.
        get
        {
            if (m_CustomDiceSettingCache == null && m_DiceSetting != null)
            {
                m_CustomDiceSettingCache = Instantiate(m_DiceSetting);
                m_CustomDiceSettingCache.gameObject.transform.SetParent(gameObject.transform);
            }
            return m_CustomDiceSettingCache;
        }

        // Assigning the same instance does nothing; otherwise the previous clone is destroyed
        // before the new value is stored and reparented, and assigning null just releases the old
        // one.
        set
        {
            if (m_CustomDiceSettingCache == value)
            {
                return;
            }

            //傾印舊的資料
            if (m_CustomDiceSettingCache != null)
            {
                UnityEngine.Object.Destroy(m_CustomDiceSettingCache);
            }

            m_CustomDiceSettingCache = value;

            if (m_CustomDiceSettingCache != null)
            {
                m_CustomDiceSettingCache.gameObject.transform.SetParent(gameObject.transform);
            }
        }
    }

    #endregion

    public SkillBase[] m_NormalSkillAry;

    public SkillBase[] m_LastSkillAry;

    /// <summary>
    /// Flat attack bonuses keyed by the skill that granted them; m_AddAtkPoint sums them all.
    /// </summary>
    private Dictionary<SkillID, int> _addAtkPoints = new Dictionary<SkillID, int>();

    /// <summary>
    /// Ratio attack bonuses, kept separately in the same way and summed by m_AddRatioAtkPoint.
    /// </summary>
    private Dictionary<SkillID, int> _addRatioAtkPoints = new Dictionary<SkillID, int>();

    private AbilitySetting _currentAbilitySetting = null;

    [SerializeField]
    private List<AbilitySetting> _advancedSetting = new List<AbilitySetting>();

    /// <summary>
    /// Highest index into _advancedSetting that RefreshAdvancedAbility includes; a negative value
    /// gives no bonus.
    /// </summary>
    private int _advancedLvl;

    public int indexInRow = 0;

    /// <summary>
    /// Active seal sources; the character stays sealed while any source here reports the matching
    /// flag, so sealing ends only when every such source is removed.
    /// </summary>
    private List<ISealState> m_SealSourceList = new List<ISealState>();

    /// <summary>
    /// Bit flags, so one source can seal both: Skill | Action equals 3 and passes both the
    /// isSkillSealed and isActionSealed tests.
    /// </summary>
    [Flags]
    public enum SealState
    {
        None = 0,
        Skill = 1 << 0,
        Action = 1 << 1,
    }

    public interface ISealState
    {
        SealState sealState();
        List<Character> listTarget();
    }

    #endregion VARIABLE
    #region PROPERTY

    public int healthPoint
    {
        get
        {
            // With no advancement setting the bonus is 0; e.g. m_HealthPoint 100 plus a summed hp
            // of 20 yields 120.
            return m_HealthPoint + (_currentAbilitySetting != null ? _currentAbilitySetting.hp : 0);
        }
    }

    /// <summary>
    /// The getter adds the advancement atk but the setter writes only the base, so setting 50 with
    /// an atk bonus of 10 reads back 60.
    /// </summary>
    public int m_AttackPointValue
    {
        get
        {
            return m_AttackPoint + (_currentAbilitySetting != null ? _currentAbilitySetting.atk : 0);
        }
        set
        {
            m_AttackPoint = value;
        }
    }

    [HideInInspector]
    public int m_AddAtkPoint
    {
        get
        {
            int iResult = 0;
            // Sums every skill's bonus; e.g. entries of 5 and -2 give 3, and an empty dictionary
            // gives 0.
            foreach (var element in _addAtkPoints)
            {
                iResult += element.Value;
            }
            return iResult;
        }
    }

    [HideInInspector]
    public int m_AddRatioAtkPoint
    {
        get
        {
            int iResult = 0;
            foreach (var element in _addRatioAtkPoints)
            {
                iResult += element.Value;
            }
            return iResult;
        }
    }

    public AbilitySetting currentAbilitySetting
    {
        get
        {
            return _currentAbilitySetting;
        }
    }

    public int advancedLvl
    {
        get
        {
            return _advancedLvl;
        }
        set
        {
            // Every assignment rebuilds the bonus at once, so healthPoint and m_AttackPointValue
            // reflect the new level on their next read.
            _advancedLvl = value;
            Debug.LogFormat("設定{0}突破等級{1}", m_RoleName, _advancedLvl);
            RefreshAdvancedAbility();
        }
    }

    public List<AbilitySetting> advancedSetting
    {
        get
        {
            return _advancedSetting;
        }
    }

    public bool isActionSealed
    {
        get
        {
            // Returns true at the first source whose flags include Action; with no sources the
            // character can act.
            foreach (var element in m_SealSourceList)
            {
                if ((element.sealState() & SealState.Action) == SealState.Action)
                {
                    return true;
                }
            }

            return false;
        }
    }

    public bool isSkillSealed
    {
        get
        {
            foreach (var element in m_SealSourceList)
            {
                if ((element.sealState() & SealState.Skill) == SealState.Skill)
                {
                    return true;
                }
            }

            return false;
        }
    }
    #endregion PROPERTY
    #region PUBLIC METHOD

    // 增加、取消技能封鎖來源
    public void SetSealStat(ISealState skill, bool seal)
    {
        // Removes any existing entry first, so a source is held at most once; seal false only
        // removes it, seal true re-adds it.
        if (m_SealSourceList.Contains(skill))
        {
            m_SealSourceList.Remove(skill);
        }

        if (!seal)
        {
            return;
        }

        m_SealSourceList.Add(skill);
    }
    #endregion PUBLIC METHOD
    #region PRIVATE METHOD

    private void OnDestroy()
    {
        // Assigning null runs the setter, which destroys the lazily created dice clone along with
        // this character.
        m_CustomDice = null;        
    }
        

    /// <summary>
    /// 戰場開始技能檢查確認
    /// </summary>
    public void BattleStartCheck()
    {      
        // Runs regardless of seals; Unity's bool test skips slots that are null or destroyed.
        foreach (SkillBase skill in m_NormalSkillAry)
        {
            if (skill)
            {                
                skill.Active(SkillTriggerTiming.BattleStart);
            }
        }
    }

    public void NormalSkillActive(SkillBase.CheckSkillData data) 
    {
        // A skill seal blocks all normal skills for this attack; action seals are not checked
        // here.
        if (isSkillSealed)
        {
            return;
        }

        foreach (SkillBase skill in m_NormalSkillAry)
        {
            if (skill)
            {
                skill.Active(SkillTriggerTiming.Attacking, data);
            }
        }
    }

    public void DiceSkillActive(SkillBase.CheckSkillData data)
    {
        // Reading m_CustomDice here may instantiate the clone on first use; with no dice prefab
        // nothing happens. Seals are not checked.
        if (m_CustomDice == null)
        {
            return;
        }
        m_CustomDice.Active(SkillTriggerTiming.PlayerActive, data);
    }


    public void LastSkillActive()
    {     
        // Unlike NormalSkillActive this ignores seals and passes no check data.
        foreach (SkillBase skill in m_LastSkillAry)
        {
            if (skill)
            {
                skill.Active(SkillTriggerTiming.Attacking);
            }
        }
    }

    /// <summary>
    /// 清除當前執行地雷技能
    /// </summary>
    public void ClearLandmineSkill()
    {
        foreach (SkillBase skill in m_LastSkillAry)
        {
            // The type match is exact, so subclasses are not reset. The bool test skips empty
            // slots.
            if (skill && skill.GetType() == typeof(SkillLandmine))
            {
                skill.Reset();
            }
        }
    }

    /// <summary>
    /// 技能檢查
    /// </summary>
    /// <param name="timing"></param>
    /// <param name="data"></param>
    public void SkillCheck(SkillActiveTiming timing, SkillBase.CheckSkillData data)
    {
        // A skill seal skips every check below, including the dice skill, not just the basic
        // attack.
        if (isSkillSealed)
        {
            return;
        }

        // Checks run in a fixed order: basic attack, normal skills, last skills, then the dice
        // setting.
        if (m_Attack)
        {
            m_Attack.Check(timing, data);
        }
        foreach (SkillBase skill in m_NormalSkillAry)
        {
            if (skill)
            {
                skill.Check(timing, data);
            }
        }
        foreach (SkillBase skill in m_LastSkillAry)
        {
            if (skill)
            {
                skill.Check(timing, data);
            }
        }
        if (m_CustomDice != null)
        {
            m_CustomDice.Check(timing, data);
        }
    }

    /// <summary>
    /// 回合結束時 技能狀態清空
    /// </summary>
    public void SkillRoundEnd()
    {
        // Round-end cleanup ignores seals, so state on sealed skills is still cleared each round.
        foreach (SkillBase skill in m_NormalSkillAry)
        {
            if (skill)
            {
                skill.RoundEnd();
            }
        }
        foreach (SkillBase skill in m_LastSkillAry)
        {
            if (skill)
            {
                skill.RoundEnd();
            }
        }
        if (m_CustomDice != null)
        {
            m_CustomDice.RoundEnd();
        }
    }

    public void Attack()
    {
        // Same gating as SkillCheck: a skill-sealed character does not fire its basic attack.
        if (isSkillSealed)
        {
            return;
        }

        if (m_Attack)
        {
            m_Attack.Active(SkillTriggerTiming.Attacking);
        }
    }

    /// <summary>
    /// 敵人狀態
    /// </summary>
    public void AttackCheck(SkillActiveTiming timing)
    {
        if (isSkillSealed)
        {
            return;
        }
        if (m_Attack)
        {
            m_Attack.Check(timing);
        }
    }

    public void RefreshAdvancedAbility()
    {
        // Clearing first means a level with no matching data keeps no leftover bonus from an
        // earlier level.
        _currentAbilitySetting = null;
        if (_advancedLvl >= 0)
        {
            List<AbilitySetting> listAdvancedSetting = new List<AbilitySetting>();
            // Takes entries 0 through _advancedLvl inclusive, capped by the list size; e.g. level
            // 2 with five entries sums entries 0, 1 and 2, while level 7 with three entries sums
            // all three.
            for (int i = 0; i <= _advancedLvl && i < advancedSetting.Count; i++)
            {
                listAdvancedSetting.Add(advancedSetting[i]);
            }

            foreach (var setting in listAdvancedSetting)
            {
                // Starts from a new AbilitySetting and folds each entry in with the type's +
                // operator, so the stored bonus is cumulative across levels.
                if (_currentAbilitySetting == null)
                {
                    _currentAbilitySetting = new AbilitySetting();
                }
                _currentAbilitySetting += setting;
            }
        }

        // Reached when the level is negative or the list is empty; the stat properties then add 0.
        if (_currentAbilitySetting == null)
        {
            Debug.LogFormat("無法設定突破能力 , 該突破等級資料為空! => 突破等級 = {0} , 突破資料數 = {1}", _advancedLvl, advancedSetting.Count);
            return;
        }

        Debug.LogFormat("{0} => 完成突破能力設定 , 突破等級 = {1}", m_RoleName, _advancedLvl);
    }

    /// <summary>
    /// 依照技能ID增加額外的傷害
    /// </summary>
    /// <param name="id"></param>
    /// <param name="additionalAtk"></param>
    public void AddAdditionalAtk(SkillID id, int additionalAtk, bool reset = false)
    {
        // With reset the stored value is replaced, otherwise added to; e.g. 5 plus 3 gives 8, but
        // with reset it becomes 3. A new ID is stored as given either way.
        if (_addAtkPoints.ContainsKey(id))
        {            
            if(reset)
            {
                _addAtkPoints[id] = additionalAtk;
            }
            else
            {
                _addAtkPoints[id] += additionalAtk;
            }
        }
        else
        {
            _addAtkPoints.Add(id, additionalAtk);
        }      
    }

    /// <summary>
    /// 依照技能ID增加額外的比率傷害
    /// </summary>
    /// <param name="id"></param>
    /// <param name="additionalRatioAtk"></param>
    public void AddRatioAdditionalAtk(SkillID id, int additionalRatioAtk, bool reset = false)
    {
        // Same replace-or-accumulate rule as AddAdditionalAtk, applied to the ratio bonuses.
        if (_addRatioAtkPoints.ContainsKey(id))
        {
            if (reset)
            {
                _addRatioAtkPoints[id] = additionalRatioAtk;
            }
            else
            {
                _addRatioAtkPoints[id] += additionalRatioAtk;
            }
        }
        else
        {
            _addRatioAtkPoints.Add(id, additionalRatioAtk);
        }
    }

    /// <summary>
    /// 取得特定技能的額外傷害
    /// </summary>
    /// <returns>The additional atk.</returns>
    /// <param name="id">Identifier.</param>
    public int GetAdditionalAtk(SkillID id)
    {
        // An ID never added, or already reset, reads as 0.
        return _addAtkPoints.ContainsKey(id) ? _addAtkPoints[id] : 0;
    }

    /// <summary>
    /// 取得特定技能的比率額外傷害
    /// </summary>
    /// <returns>The additional atk.</returns>
    /// <param name="id">Identifier.</param>
    public int GetRatioAdditionalAtk(SkillID id)
    {
        return _addRatioAtkPoints.ContainsKey(id) ? _addRatioAtkPoints[id] : 0;
    }

    /// <summary>
    /// 依照技能ID 重置額外傷害
    /// </summary>
    /// <param name="id"></param>
    public void ResetAdditionalAtk(SkillID id)
    {
        // Removing the key also drops the ID from the m_AddAtkPoint sum; an unknown ID is ignored.
        if (!_addAtkPoints.ContainsKey(id))
        {
            return;
        }
        _addAtkPoints.Remove(id);
    }

    /// <summary>
    /// 依照技能ID 重置比率額外傷害
    /// </summary>
    /// <param name="id"></param>
    public void ResetAdditionalRatioAtk(SkillID id)
    {
        if (!_addRatioAtkPoints.ContainsKey(id))
        {
            return;
        }
        _addRatioAtkPoints.Remove(id);
    }

    /// <summary>
    /// 重置依技能ID 的額外傷害
    /// </summary>
    public void ResetAllAdditionalAtk()
    {
        // Drops every flat bonus; ratio bonuses are cleared only by ResetRatioAllAdditionalAtk.
        _addAtkPoints.Clear();
    }

    /// <summary>
    /// 重置依技能ID 的比率額外傷害
    /// </summary>
    public void ResetRatioAllAdditionalAtk()
    {
        _addRatioAtkPoints.Clear();
    }

    #endregion PRIVATE METHOD	
}
