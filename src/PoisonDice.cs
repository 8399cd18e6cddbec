/*
 * A buff that adds a PoisonDiceAttack component to each orb while enabled, registering its owner
 * as a target and passing a mark prefab, and removes the owner again when disabled. When the
 * owner's own action reports orbs, each orb carrying the component is triggered with the owner's
 * adjusted damage. A SkillDamage check is then raised on the active player. If any orb fired, a
 * message tagged PoisonDice is shown on the opposing side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PoisonDice : BuffBase {
	private List<PoisonDiceAttack> _dices = new List<PoisonDiceAttack>();
	private void OnEnable() {
		base.OnEnable();
		GameObject markPrefab = null;
		// The mark prefab is the second configured effect; with fewer than two effects the dice
		// receive null.
		if (_setting != null && _setting.effects.Count > 1 && _setting.effects[1] != null) {
			markPrefab = _setting.effects[1];
		}
		_dices = BattleStage.Instance.OrbManager.AddComponentToOrbs<PoisonDiceAttack>();
		foreach (var dice in _dices) {
			dice.AddTarget(_owner);
			dice.effectMarkPrefab = markPrefab;
            dice.enabled = true;
		}
	}
	private void OnDisable() {
		base.OnDisable();
		// These checks let the buff be disabled after the stage or its orb manager is gone.
		if (BattleStage.Instance != null && BattleStage.Instance.OrbManager != null) {
			foreach (var orb in BattleStage.Instance.OrbManager.m_OrbAry) {
				var diceAtk = orb.gameObject.GetComponent<PoisonDiceAttack>();
				if (diceAtk == null) {
					continue;
				}
				diceAtk.RemoveTarget(_owner);
			}
		}
	}
	protected override void ExecOnce(SkillBase.CheckSkillData data) {
		if (_setting == null || data.activePlayer == null || data.activePlayer != _owner) {
			return;
		}
		if (_setting.affectValues.Count <= 0) {
			return;
		}

		bool re = false;
		// The first affect value is the base damage, passed through the owner's damage adjustment
		// for this skill ID.
		var dmg = _owner.AdjustDmg(SkillID.PoisonDice, (int)_setting.affectValues[0]);
		foreach (var item in data.orbList) {
			var dice = item.GetComponentInChildren<PoisonDiceAttack>();
			if (dice == null) {
				continue;
			}
			// The |= keeps the result true once any orb reports a trigger.
			re |= dice.Trigger(data.activePlayer, dmg);
		}

		SkillBase.CheckSkillData OrbDamageData = new SkillBase.CheckSkillData();
		OrbDamageData.skillID = SkillID.PoisonDice;
		// The SkillDamage check is raised whether or not any orb fired.
		data.activePlayer.CheckSkill(SkillActiveTiming.SkillDamage, OrbDamageData);

        if (!re) {
			return;
		}

		// The message goes to whichever side is not the owner.
		PlayerCharacter player = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer() == _owner ?
			MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy() : MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
		MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMsgWithTag("PoisonDice", player);
	}
}
