/*
 * Gives the owner another attack this round. On the active timing the skill needs at least two
 * checked orbs whose first two types differ, a valid skill and at least one action point. A random
 * roll at or below m_TriggerChance then plays the message and sets the stage's restart flag.
 */
using UnityEngine;
using System.Collections;

public class SkillRestart : SkillBase {

	private SkillRestart() {
        m_ID = SkillID.Restart;
    }

	// Use this for initialization
	void Start () {
	
	}

	public override void Active(SkillTriggerTiming timing) {
		if (timing == m_TriggerTiming)  {
			SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);
			
			m_isApplied = true;
		}
		
		base.Active(timing);
	}
	
	public override void Check(SkillActiveTiming timing, CheckSkillData data) {
        // Returns before any counters are touched, so a check with fewer than two orbs, or with
        // matching first two orb types, neither uses up the skill nor changes its flags.
        if (data == null || data.orbList == null || data.orbList.Count < 2 || data.orbList[0].OrbType == data.orbList[1].OrbType) {
            return;
        }

		if (timing == m_ActiveTiming) {
			// check skill  is availabe for check
			m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);

			if (m_isValid) {
				m_isActive = IsActive(ref m_CountInRound);
				m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();

				if (m_ActivePlayer.m_CurrentActionPoint < 1) {
					m_isActive = false;
				}

				if (m_SuperpositionKind == SkillSuperpositionKind.Yes && m_CountInRound == 0  && m_WaitActiveRound == 0 && m_AvailableRound == 0.5f) {
					m_isApplied = false;
				}
			}
		}
		
		// active skill
		if (m_isActive) {
            
			m_isActive = false;
			int _rate = StageManager.Instance.m_StageData.GetRandomValue();

			// The comparison is inclusive, so a roll equal to m_TriggerChance still triggers.
			if (_rate <= m_TriggerChance) {
				StageManager.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("SkillRestart"), m_ActivePlayer);

				// 此回合男可再次攻擊
				StageManager.Instance.m_StageData.SetRestartSkill(true);
			}
		}
		
		base.Check(timing);
	}
	
	private IEnumerator SkillWaitSeconds(float _DelayTime) {
		yield return new WaitForSeconds(_DelayTime);
	}
	
	public override void RoundEnd() {
		RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);
		
		// Valid State is End , than ApplyedState Change to false
		if (m_AvailableRound == 0) {
			m_isApplied = false;
		}
		
		m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
	}
}
