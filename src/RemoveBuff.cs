/*
 * A buff that plays its second effect at the model's position, removes every buff whose ID is
 * listed in its setting, and shows a cleanse message.
 */
using UnityEngine;

public class RemoveBuff : BuffBase {
	protected override void ExecOnce(SkillBase.CheckSkillData data) {
		GameObject effect = _effect(1);
		if (effect != null) {
			// Turning the effect off before moving it restarts it at the new position.
			effect.SetActive(false);
			effect.transform.position = _modelCache.transform.position;
			effect.SetActive(true);
		}
		foreach (SkillID id in _setting.skillIdList) {
			_buffManager.RemoveBuff(id);
		}
		ShowMessage("SkillCleanse", false);
	}
}
