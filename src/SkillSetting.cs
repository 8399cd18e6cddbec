/*
 * Generic skill that works through a buff. Active resolves the target player from the affect side
 * and enables the component while the skill is applied. OnEnable then attaches a buff type chosen
 * by m_ID to that target, and OnDisable removes it again. Check and RoundEnd advance the counters
 * and switch the component off once the skill is no longer applied, which also removes the buff.
 * If the component is enabled without a target, it switches itself straight back off.
 */
using UnityEngine;

public class SkillSetting : SkillBase
{
	public SkillSetting ()
	{
	}

	private void Awake()
	{
		// Links the shared setting to the owning character before any buff is built from it.
		m_Setting.ownedCharacter = m_OwnedCharacter;
	}
	
	protected override void OnEnable() {
		if (_targetPlayer != null) {
			m_Setting.skill = this;
			AssignBuff();
		} else {
			enabled = false;
		}
	}
	
	protected override void OnDisable() {
		RemoveBuff();
	}
	
	public override void Active(SkillTriggerTiming timing) {
		if (timing != m_TriggerTiming) {
			return;
		}
		
		SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);
		
		m_isApplied = true;
		
		// MySide targets the caster; any other side targets whichever of the two stage players the
		// caster is not.
		if (m_AffectSide == SideID.MySide) {
			_targetPlayer = m_ActivePlayer;
		} else {
			var playerA = StageManager.Instance.m_StageData.GetPlayer();
			var playerB = StageManager.Instance.m_StageData.GetEnemy();
			
			_targetPlayer = (m_ActivePlayer == playerA) ? playerB : playerA;
		}
		
		enabled = IsApplied();
	}
	/// <summary>
	/// Returns true only when the timing matches, the skill is valid, still applied and has a use
	/// available. A mismatched timing returns false with every flag left untouched.
	/// </summary>
	private bool CountActiveAndRefreshApplied(SkillActiveTiming timing) {
		if (timing != m_ActiveTiming) {
			return false;
		}
		
		m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
		if (false == m_isValid) {
			return false;
		}
		
		m_isApplied = IsApplied();
		
		m_isActive = IsActive(ref m_CountInRound);
		
		return m_isApplied && m_isActive;
	}
	
	public override void Check(SkillActiveTiming timing, CheckSkillData data) {
		// The buff's CheckStatus decides whether this check concerns it. Only then are the
		// counters advanced, and the component turns itself off when the skill is no longer
		// applied.
		if (false == this.enabled || false == isActiveTurn || false == _buff.CheckStatus(data)) {
			return;
		}
		
		CountActiveAndRefreshApplied(timing);
		
		this.enabled = IsApplied();
	}
	
	public override void RoundEnd() {
		RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);
		
		m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
		
		this.enabled = IsApplied();
	}
	
	protected override void AssignBuff() {
		if (null == _targetPlayer) {
			return;
		}
		
		// IDs not listed fall back to a plain BuffBase, and the two defence IDs share one buff
		// type.
		switch (m_ID) {
		case SkillID.Reflection:
			Assign<DmgReflection>();
			break;
		case SkillID.PoisonDice:
			Assign<PoisonDice>();
			break;
		case SkillID.MarkOrb:
			Assign<MarkOrb>();
			break;
		case SkillID.ChargeAtk:
			Assign<ChargeAtkBuff>();
			break;
		case SkillID.Sleeping:
			Assign<SleepDebuff>();
			break;
		case SkillID.Confusion:
			Assign<ConfusionDebuff>();
			break;
		case SkillID.ChainHit:
			Assign<GroupChargeAtkBuff>();
			break;
		case SkillID.SealPetSkill:
			Assign<SealPetSkillDebuff>();
			break;
		case SkillID.RemoveBuff:
			Assign<RemoveBuff>();
			break;
		case SkillID.ResistAbnormal:
			Assign<ResistAbnormalBuff>();
			break;
		case SkillID.Revive:
			Assign<ReliveBuff>();
			break;
		case SkillID.AnimalTrap:
			Assign<AnimalTrapBuf>();
			break;
		case SkillID.AddAtkAtLowHP:
			Assign<AddAtkAtLowHpBuff>();
			break;
		case SkillID.Avoid:
			Assign<AvoidNormalAttackBuff>();
			break;
		case SkillID.DefenceUpSmall:
		case SkillID.DefenceShield:
			Assign<DefenceUpBuff>();
			break;
		default:
			Assign<BuffBase>();
			break;
		}
	}
	
	protected override void RemoveBuff() {
		if (null == _targetPlayer) {
			return;
		}
		
		_targetPlayer.RemoveBuff(this);
	}
	
	private void Assign<BuffType>() where BuffType : BuffBase {
		// Without a target, the buff component goes on a new child GameObject of this skill rather
		// than on a player.
		if (null == _targetPlayer) {
			GameObject _tmp = new GameObject();
			_tmp.transform.SetParent(gameObject.transform);
			_buff = _tmp.AddComponent<BuffType>();
			
			return;
		}
		
		_buff = _targetPlayer.AddBuff<BuffType>(m_ActiveTiming, m_Setting);
	}
	
	private void Remove<BuffType>() where BuffType : BuffBase {
		_targetPlayer.RemoveBuff(this);
	}
}
