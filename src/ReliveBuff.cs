/*
 * A buff that, once per instance, sets its skill's player to a fixed health value when a check
 * targets that player, then clears all its skills.
 */
using UnityEngine;

public class ReliveBuff : BuffBase {
	private bool _finished = false;
	public override bool CheckStatus(SkillBase.CheckSkillData data) {
		// Only data whose target is the skill's active player passes.
		if (data == null || data.targetPlayer != _setting.skill.m_ActivePlayer) {
			return false;
		}
		return true;
	}
	protected override void ExecOnce(SkillBase.CheckSkillData data) {
		if (_finished || _setting == null || !CheckStatus(data)) {
			return;
		}

		PlayerCharacter player = _setting.skill.m_ActivePlayer;
		int subPoint = 0;
		// Without an affect value the base is 1.
		if (_setting.affectValues.Count > 0) {
			subPoint = (int)_setting.affectValues[0];
		}
		else {
			subPoint = 1;
			Debug.LogWarning("不死沒有設定數值!");
		}

		int recovery = 0;
		// Adds the largest reviveHealing among the registered skills' characters; with a base of 1
		// and healing values 3 and 5, health becomes 6.
		foreach (SkillBase skill in _dataDict.Keys) {
			if (skill.m_OwnedCharacter.currentAbilitySetting == null) continue;
			if (recovery >= skill.m_OwnedCharacter.currentAbilitySetting.reviveHealing) continue;
			recovery = skill.m_OwnedCharacter.currentAbilitySetting.reviveHealing;
		}

		subPoint = subPoint + recovery;

		// Health is replaced, not added to.
		player.m_CurrentHealthPoint = subPoint;
		MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("SkillRelive"), player, 1f);
		_finished = true;
		ClearAllSkill();
	}

}
