/*
 * A one-shot revive. Once the skill is set up by Active, the first matching Check for the skill's
 * own player sets that player's health to the configured value and plays the message. It then sets
 * _finished and disables the component, after which Active, Check and RoundEnd all return at once.
 */
using System.Collections;
using UnityEngine;

public class SkillRelive : SkillBase
{
    private bool _finished;

	private SkillRelive () {
		m_ID = SkillID.Revive;
	}

	private void Start () {
		m_OwnedCharacter = gameObject.GetComponentInParent<Character>();
		m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();


	}

	void OnEnable()
	{
		// Skill active
		base.OnEnable();
		m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();

		foreach (EffectContain _item in FXPrefab)
		{
			if (_item.effectObj)
			{
				StageManager.Instance.m_EffectProcess.PlayEffect(_item, m_OwnedCharacter);
			}
		}
	}

	void OnDisable()
	{
		// Skill reset
		base.OnDisable();
		m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();
	}

	public override void Active(SkillTriggerTiming timing)
	{
		if (_finished) {
			return;
		}
		
		base.Active(timing);
		
		if (timing == m_TriggerTiming)
		{
			SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);
			
			m_isApplied = true;
		}
	}
	
	public override void Check(SkillActiveTiming timing, CheckSkillData data)
	{
		if (_finished) {
			return;
		}
		
		if (data == null || !this.enabled || timing != m_ActiveTiming || data.targetPlayer != m_ActivePlayer)
		{
			return;
		}
		
		int affectValue = 0;
		// The first configured affect value is the restored health; without one it falls back to 1
		// and logs a warning. The owner's reviveHealing bonus is added on top, so 10 plus 5
		// restores 15.
		if (m_Setting.affectValues.Count > 0) {
			affectValue = (int)m_Setting.affectValues[0];
		} else {
			affectValue = 1;
			Debug.LogWarning("不死沒有設定數值!");
		}
		
		if (m_OwnedCharacter.currentAbilitySetting != null) {
			affectValue += m_OwnedCharacter.currentAbilitySetting.reviveHealing;
		}
		
		// Health is assigned, not added, so whatever value the player had is replaced.
		m_ActivePlayer.m_CurrentHealthPoint = affectValue;
		
		StageManager.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("SkillRelive"), m_ActivePlayer);
		
		CountActiveAndRefreshApplied(timing);
		
		base.Check(timing);
		
		_finished = true;
		this.enabled = false;
	}
	
	private IEnumerator ActiveSkillInSeconds(float _DelayTime)
	{
		yield return new WaitForSeconds(_DelayTime);
	}
	
	public override void RoundEnd()
	{
		if (_finished) {
			return;
		}
		
		RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);
	}
}
