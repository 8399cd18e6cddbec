/*
 * A buff that scales damage from the skill IDs in its setting, or from every skill when AllSkill
 * is listed. When such a skill targets its owner, it also replays its effect and shows a message.
 * The second effect is attached to the owner's model on enable.
 */
using System;
using System.Linq;

using UnityEngine;

public class ResistAbnormalBuff : BuffBase {
	private void OnEnable() {
		base.OnEnable();
		if (_effect(1) != null) {
			_effect(1).gameObject.transform.SetParent(_modelCache.transform);
			_effect(1).gameObject.transform.localPosition = Vector3.zero;
			_effect(1).gameObject.transform.localRotation = Quaternion.identity;
		}
	}
	protected override void ExecOnce(SkillBase.CheckSkillData data) {
		if (!this.enabled || _setting.skillIdList == null || data.targetPlayer != _owner) {
			return;
		}
		if (!_setting.skillIdList.Contains(SkillID.AllSkill) && !_setting.skillIdList.Contains(data.skillID)) {
			return;
		}

		if (_effect(1) != null) {
			// Toggling the effect off and on restarts it on each resisted hit.
			_effect(1).SetActive(false);
			_effect(1).SetActive(true);
		}

		MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMsgWithTag("ResistAbnormalBuff", _owner);
	}
	public override void AdjustDmg(SkillID id, ref int dmg) {
       
		if (!this.enabled || _setting.skillIdList == null) {
			return;
		}
		if (!_setting.skillIdList.Contains(SkillID.AllSkill) && !_setting.skillIdList.Contains(id)) {
			return;
		}

		// Multiplies the first affect value of every stored setting. With 0.5 and 0.8 the factor
		// is 0.4, so 7 damage becomes ceil(2.8) = 3.
		float multiple = 1.0f;
			foreach (var pair in _dataDict) {
			if (pair.Value.affectValues.Count <= 0) {
				continue;
			}
			multiple *= pair.Value.affectValues[0];
		}
		dmg = Mathf.CeilToInt(multiple * dmg);
	}
}
