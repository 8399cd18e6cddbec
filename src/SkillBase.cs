/*
 * Shared round and use bookkeeping for battle skills attached under a character. A trigger calls
 * Active, which picks the target player by m_AffectSide and enables the component only while
 * IsApplied holds; subclasses arm their counters with SkillActive around that call. Check runs on
 * activation timings, IsActive spends one use per firing, and RoundEnd ages the wait and duration
 * by the rounds elapsed. Toggling enabled drives OnEnable and OnDisable, which attach or remove
 * the buff on the target and refresh the battle state icon.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SkillBase : MonoBehaviour
{

    private Character m_OwnedCharacterCache;

    /// <summary>
    /// Serializable data handed to the target player's buff in AssignBuff. Its skill and
    /// ownedCharacter fields are filled in at runtime by OnEnable and Awake.
    /// </summary>
    [System.Serializable]
    public class Setting
    {
        public enum AffectType { Once, Accumulation }

        [HideInInspector]
        public SkillBase skill;
        public AffectType affectType;
        public Character ownedCharacter;

        /// <summary>
        /// values means ratio if true, or values are number, like 30%, 0.3 as ratio, 
        /// and 30 as number
        /// </summary>
        public bool affectValuesIsRatio;
        public string attachBoneRootName = "Bip001";
        public List<GameObject> effects = new List<GameObject>();
        public List<float> affectValues = new List<float>();
        public List<SkillID> skillIdList = new List<SkillID>();
    }

    /// <summary>
    /// Payload for the Active and Check overloads that take data; orbList is read by subclasses
    /// that react to orbs.
    /// </summary>
    public class CheckSkillData
    {
        public SkillID skillID;
        public PlayerCharacter activePlayer;
        public PlayerCharacter targetPlayer;

        public int AffectValue;
        public int Damage;
        public List<OrbSE> orbList = new List<OrbSE>();
    }

    public enum SideID
    {
        MySide = 0,
        OppositeSide = 1,
        Both = 2
    }

    [HideInInspector]
    public Character m_OwnedCharacter
    {
        // Looked up lazily from the nearest Character above this object, and looked up again
        // whenever the cache compares equal to null; the setter overrides the lookup.
        get
        {
            if(m_OwnedCharacterCache == null)
            {
                m_OwnedCharacterCache = gameObject.GetComponentInParent<Character>();
            }
            return m_OwnedCharacterCache;
        }
        set
        {
            m_OwnedCharacterCache = value;
        }
    }
    public SkillID m_ID;
    public SkillTriggerTiming m_TriggerTiming;
    public SkillActiveTiming m_ActiveTiming;
    public SKillValidRound m_ValidRound;
    public SkillActiveCount m_ActiveCountInRound;
    public SkillActiveRoundTime m_ActiveRoundTime;
    public SkillSuperpositionKind m_SuperpositionKind;
    public bool m_isMyTurnActive;
    //buf data
    protected BuffBase _buff;
    public EffectContain[] FXPrefab;

    public float m_DelayTime;
    public int m_TriggerChance;
    [SerializeField]
    protected SkillBase.SideID m_ActiveSide;
    [SerializeField]
    protected SkillBase.SideID m_AffectSide;

    private PlayerCharacter m_ActivePlayerCache;

    /// <summary>
    /// Round counters are floats in half-round steps. IsValid and IsActive treat -1 in
    /// m_AvailableRound or m_CountInRound as no limit.
    /// </summary>
    [HideInInspector]
    public float m_ActiveRound;

    [HideInInspector]
    public float m_WaitActiveRound;

    [HideInInspector]
    public float m_AvailableRound;

    [HideInInspector]
    public int m_CountInRound;

    [HideInInspector]
    public bool m_isValid;

    [HideInInspector]
    public bool m_isApplied;

    [HideInInspector]
    public bool m_isActive;

    protected PlayerCharacter _targetPlayer;

    [SerializeField]
    protected Setting m_Setting = new Setting();

    [HideInInspector]
    public PlayerCharacter m_ActivePlayer
    {
        // If an owning character exists, the player is searched for above that Character,
        // otherwise above the skill object itself. The result is cached until it becomes null.
        get
        {
            if(m_ActivePlayerCache == null)
            {
                if(m_OwnedCharacter != null)
                {
                    m_ActivePlayerCache = gameObject.GetComponentInParent<Character>().GetComponentInParent<PlayerCharacter>();
                }
                else
                {
                    m_ActivePlayerCache = gameObject.GetComponentInParent<PlayerCharacter>();
                }
            }
            return m_ActivePlayerCache;
        }
        set
        {
            m_ActivePlayerCache = value;
        }
    }

    protected PlayerCharacter _oppositePlayer
    {
        get
        {
            return m_ActivePlayer == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer()
                    ? MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy()
                    : MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
        }
    }

    public virtual void Active(SkillTriggerTiming timing)
    {
        if (timing != m_TriggerTiming)
        {
            return;
        }

        // MySide targets the owner's player; OppositeSide and Both target the other player.
        if (m_AffectSide == SideID.MySide)
        {
            _targetPlayer = m_ActivePlayer;
        }
        else//Affect the oppsite player
        {
            PlayerCharacter PlayerObj = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
            PlayerCharacter EnemyObj = MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy();
            _targetPlayer = m_ActivePlayer == PlayerObj ? EnemyObj : PlayerObj;
        }

        // Setting enabled runs OnEnable or OnDisable on a change, so the buff and icon follow the
        // counters here. An enabled skill is checked at once with ActiveSkill timing.
        enabled = IsApplied();

        if (enabled)
            Check(SkillActiveTiming.ActiveSkill);
    }

    public virtual void Active(SkillTriggerTiming timing, CheckSkillData data)
    {
        Active(timing);
    }

    public virtual void Check(SkillActiveTiming timing)
    {
        // Re-evaluates enabled after a check, so a skill whose last use or round has just been
        // spent disables itself and drops its buff.
        enabled = IsApplied();
    }

    public bool availableForCheck
    {
        get { return enabled && isActiveTurn; }
    }

    public virtual void Check(SkillActiveTiming timing, CheckSkillData data)
    {
        // Skips disabled skills and skills whose m_ActiveSide does not match the side whose turn
        // it is.
        if (!availableForCheck) return;
        Check (timing);
    }

    public virtual void RoundEnd()
    {
    }

    public SideID activeSide
    {
        get { return m_ActiveSide; }
    }

    void Awake()
    {
        // Starts disabled, so no buff or icon appears until Active finds the skill applied.
        enabled = false;
        m_Setting.ownedCharacter = m_OwnedCharacter;
    }

    void OnDestroy()
    {
        if(MonoSingleton<UIManager>.Instance != null)
        {
            MonoSingleton<UIManager>.Instance.m_EventLoadUIBattle -= RefreshIcon;
        }

        CancelInvoke("DelayDisable");
        this.RemoveBuff();
    }

    protected virtual void OnEnable()
    {
        CancelInvoke("DelayDisable");
        RefreshIcon();
        // Removing before adding keeps a single subscription however often the component is
        // re-enabled.
        MonoSingleton<UIManager>.Instance.m_EventLoadUIBattle -= RefreshIcon;
        MonoSingleton<UIManager>.Instance.m_EventLoadUIBattle += RefreshIcon;

        // _targetPlayer is set only in Active, so enabling before any trigger assigns no buff.
        if (_targetPlayer)
        {
            m_Setting.skill = this;
            AssignBuff();
        }
    }
 
    protected virtual void OnDisable()
    {
        // The icon is refreshed again two seconds later through DelayDisable; OnEnable cancels
        // this if the skill comes back first.
        Invoke("DelayDisable", 2f);
        if (MonoSingleton<UIManager>.Instance != null)
        {
            MonoSingleton<UIManager>.Instance.m_EventLoadUIBattle -= RefreshIcon;
        }
        this.RemoveBuff();
    }

    void DelayDisable()
    {
        RefreshIcon();
    }

    void RefreshIcon(UIBattle ui = null)
    {
        if (!Application.isPlaying)
        {
            return;
        }

        if (ui == null && MonoSingleton<UIManager>.Instance != null)
        {
            ui = MonoSingleton<UIManager>.Instance.m_UIBattle;
        }

        if (!ui || !ui.BattleStateIconManager || !MonoSingleton<StageManager>.Instance)
        {
            return;
        }

        // isMySide ends up true when the side the skill affects is the stage player: a MySide
        // skill owned by the player, or an opposite-side skill owned by the enemy.
        bool isMySide = false;

        if (m_AffectSide == SkillBase.SideID.MySide)
        {
            isMySide = MonoSingleton<StageManager>.Instance.m_StageData.BelongToPlayer(m_OwnedCharacter) || m_ActivePlayer == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
        }
        else
        {
            isMySide = !MonoSingleton<StageManager>.Instance.m_StageData.BelongToPlayer(m_OwnedCharacter) && m_ActivePlayer != MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
        }

        ui.BattleStateIconManager.EnableIcon(m_ID, this, isMySide, enabled);
    }

    protected SideID m_IsWhoseTurn
    {
        get
        {
            if (MonoSingleton<StageManager>.Instance.m_StageData.IsPlayerTurn())
            {
                return m_ActivePlayer == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer() ? SideID.MySide : SideID.OppositeSide;
            }
            else
            {
                return m_ActivePlayer == MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy() ? SideID.MySide : SideID.OppositeSide;
            }
        }
    }

    public bool isActiveTurn
    {
        get
        {
            if(m_ActiveSide != SideID.Both && m_ActiveSide != m_IsWhoseTurn)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Arms the counters for a new trigger; activeCount receives the available rounds. A first
    /// application or a Reset kind overwrites them: the duration is half the m_ValidRound value, so
    /// 6 gives 3 rounds, except Round_Every, which keeps the raw value. Uses per round come from
    /// m_ActiveCountInRound. A stacking kind on an applied skill adds the same amounts, or sets
    /// them if the counter was -1. Any other kind leaves an applied skill's counters untouched.
    /// </summary>
    public void SkillActive(ref float activeCount, ref int countRound, ref float waitRound, ref float activeRound, bool isApplied)
    {
        if (!isApplied || m_SuperpositionKind == SkillSuperpositionKind.Reset)
        {
            activeRound = MonoSingleton<StageManager>.Instance.m_StageData.GetNowRound();

            if (m_ValidRound != SKillValidRound.Round_Every)
            {
                activeCount = (int)m_ValidRound / 2f;
            }
            else
            {
                activeCount = (int)m_ValidRound;
            }

            countRound = (int)m_ActiveCountInRound;
        }
        else if (m_SuperpositionKind == SkillSuperpositionKind.Yes)
        {
            if (activeCount != -1)
            {
                activeCount += (int)m_ValidRound / 2f;
            }
            else
            {
                activeCount = (int)m_ValidRound;
            }

            if (countRound != -1)
            {
                countRound += (int)m_ActiveCountInRound;
            }
            else
            {
                countRound = (int)m_ActiveCountInRound;
            }
        }

        // The start delay is set only on a first application, in half-round steps: 0.5 for
        // NextEnemy up to 2 for AfterNext, and 0 otherwise.
        if (!isApplied)
        {
            waitRound = 0;
            if (m_ActiveRoundTime == SkillActiveRoundTime.NextEnemy)
            {
                waitRound = 0.5f;
            }
            else if (m_ActiveRoundTime == SkillActiveRoundTime.Next)
            {
                waitRound = 1.0f;
            }
            else if (m_ActiveRoundTime == SkillActiveRoundTime.AfterNextEnemy)
            {
                waitRound = 1.5f;
            }
            else if (m_ActiveRoundTime == SkillActiveRoundTime.AfterNext)
            {
                waitRound = 2.0f;
            }
        }
    }

    /// <summary>
    /// Ages the counters by the rounds elapsed since activeRound: the wait drains first, then the
    /// duration, and the uses per round refill. For example, take activeRound 3, a wait of 0.5 and
    /// a duration of 2. At round 3.5 the wait reaches 0, and at round 4 the duration drops to 1.5.
    /// A duration of -1 is never reduced.
    /// </summary>
    public void RoundEnd(ref float activeRound, ref float waitRound, ref float availableRound, ref int availableCountInRound)
    {
        if (MonoSingleton<StageManager>.Instance.m_StageData.GetNowRound() > activeRound)
        {
            float temp = MonoSingleton<StageManager>.Instance.m_StageData.GetNowRound() - activeRound;
            activeRound = MonoSingleton<StageManager>.Instance.m_StageData.GetNowRound();
            if (waitRound > 0)
            {
                waitRound -= temp;
            }
            else if (availableRound > 0)
            {
                availableRound -= temp;
            }
            availableCountInRound = (int)m_ActiveCountInRound;
        }

        if (m_AvailableRound == 0)
        {
            m_isApplied = false;
        }
        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
        enabled = IsApplied();
    }

    /// <summary>
    /// True only when the wait has reached exactly zero and the duration is either the -1 no-limit
    /// marker or still positive.
    /// </summary>
    public bool IsValid(float waitRound, float roundLimit)
    {
        if(waitRound == 0)
        {
            if(roundLimit == -1)
            {
                return true;
            }
            else if(roundLimit > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// False while waiting or with no rounds left. Also false in the last half round, or under -1,
    /// once no uses remain this round.
    /// </summary>
    protected bool IsApplied()
    {
        if (m_WaitActiveRound > 0 || m_AvailableRound == 0)
        {
            return false;
        }

        if (m_AvailableRound <= 0.5f && m_CountInRound == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// IsActive runs after IsApplied, so a use is spent whenever the skill is valid and it is the
    /// active turn, even if IsApplied is false.
    /// </summary>
    protected bool CountActiveAndRefreshApplied(SkillActiveTiming timing)
    {
        if (timing != m_ActiveTiming)
        {
            return false;
        }

        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
        if (!m_isValid)
        {
            return false;
        }

        m_isApplied = IsApplied();
        m_isActive = IsActive(ref m_CountInRound);

        return m_isApplied && m_isActive;
    }

    /// <summary>
    /// A wrong turn never fires. A positive count fires and spends one, -1 fires without spending,
    /// and 0 does not fire.
    /// </summary>
    public bool IsActive(ref int countRound)
    {
        if (!isActiveTurn)
        {
            return false;
        }

        bool isActive = false;

        if (countRound > 0)
        {
            countRound--;
            isActive = true;
        }
        else if(countRound == -1)
        {
            isActive = true;
        }

        return isActive;
    }

    protected virtual void AssignBuff()
    {
        if (!_targetPlayer)
        {
            return;
        }
        _buff = _targetPlayer.AddBuff<BuffBase>(m_ActiveTiming, m_Setting);
    }

    protected virtual void RemoveBuff()
    {
        if (!_targetPlayer)
        {
            return;
        }
        // Removal passes this skill to the target and then drops the stored buff reference.
        _targetPlayer.RemoveBuff(this);
        _buff = null;
    }

    /// <summary>
    /// Clears every counter and flag and disables the component, which runs OnDisable if it was
    /// enabled.
    /// </summary>
    public void Reset()
    {
        m_ActiveRound = 0;
        m_AvailableRound = 0;
        m_CountInRound = 0;
        m_WaitActiveRound = 0;
        m_isValid = false;
        m_isApplied = false;
        m_isActive = false;
        enabled = false;

    }

}
