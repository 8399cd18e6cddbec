/*
 * A debuff that puts one of its owner's characters to sleep for each new setting, sealing both
 * skill and action and showing a sleep animation on that character's UI slot. Each sleeping
 * character is stored under the setting that caused it. Deactive wakes the character tied to the
 * removed skill's setting, and disabling wakes all. Checks pass when the first two reported orbs
 * share a type equal to a sleeping character's slot index, and ExecOnce plays the effect at the
 * second orb.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SleepDebuff : BuffBase, Character.ISealState {
	/// <summary>
	/// Seeded with the current UTC hour, so instances created within the same hour produce the same
	/// sequence of picks.
	/// </summary>
	private System.Random _rand = new System.Random(DateTime.UtcNow.Hour);
	private List<Character> _sealList = new List<Character>();
	private Dictionary<SkillBase.Setting, Data> _sleepingActors = new Dictionary<SkillBase.Setting, Data>();
	private class Data {
		public int idx;
		public Character actor;
	}

	public Character.SealState sealState() {
		return Character.SealState.Skill | Character.SealState.Action;
	}

	public List<Character> listTarget() {
		List<Character> list = new List<Character>();
		foreach (var pair in _sleepingActors) {
			list.Add(pair.Value.actor);
		}
		return list;
	}

	protected override void Active(SkillBase.Setting setting) {
		// A setting that is already stored or already has a sleeper adds no second one.
		if (_dataDict.Values.Contains(setting) || _sleepingActors.ContainsKey(setting)) {
			return;
		}

		var availTargets = new List<Data>();
		// Starts at 1, so the first owned character is never chosen; characters already asleep are
		// skipped.
		for (int i = 1; i < _owner.m_OwnedCharacter.Length; ++i) {
			var actor = _owner.m_OwnedCharacter[i];
			if (actor == null) {
				continue;
			}
			bool find = false;
			foreach (var data in _sleepingActors.Values) {
				if (data.actor == actor) {
					find = true;
					break;
				}
			}
			if (find) {
				continue;
			}
			// idx is the row position minus one, and CheckStatus and ExecOnce compare it with orb
			// types.
			availTargets.Add(new Data {
				idx = actor.indexInRow - 1,
				actor = actor
			});
		}
		if (availTargets.Count <= 0) {
			return;
		}

		// dice
		float step = 100.0f / availTargets.Count;
		// Each candidate gets an equal share of 0 to 99. With 3 candidates step is about 33.3, so
		// a roll of 70 gives floor(2.1) = 2, the third; the clamp keeps the index in range.
		int dice = _rand.Next(0, 100);
		int targetIdx = Mathf.Clamp(Mathf.FloorToInt(dice / step), 0, availTargets.Count() - 1);

		availTargets[targetIdx].actor.SetSealStat(this, true);
		_sleepingActors.Add(setting, availTargets[targetIdx]);
		ShowMessage("SkillSleep", true);
		MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIMonsterInfo.SetBuffAnim(availTargets[targetIdx].idx, "Buff039", _isPlayer);
	}

	private void OnDisable() {
		base.OnDisable();
		foreach (var data in _sleepingActors.Values) {
			data.actor.SetSealStat(this, false);
			MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIMonsterInfo.SetBuffAnim(data.idx, "Out", _isPlayer);
		}
		_sleepingActors.Clear();
	}

	protected override void Deactive(SkillBase skill) {
		if (!_dataDict.ContainsKey(skill)) {
			return;
		}
		Data data = null;
		// The entry is removed before the null test, so a setting without a sleeper is simply
		// ignored.
		_sleepingActors.TryGetValue(_dataDict[skill], out data);
		_sleepingActors.Remove(_dataDict[skill]);
		if (data == null) {
			return;
		}
        data.actor.SetSealStat(this, false);
		MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIMonsterInfo.SetBuffAnim(data.idx, "Out", _isPlayer);
	}

	public override bool CheckStatus(SkillBase.CheckSkillData data) {
		// Fewer than two orbs, or differing first two types, never pass.
		if (data == null || data.orbList.Count < 2 || data.orbList[0].OrbType != data.orbList[1].OrbType) {
			return false;
		}
		int orbType = (int)data.orbList[0].OrbType;
		foreach (Data d in _sleepingActors.Values) {
			if (d.idx != orbType) {
				continue;
			}
			return true;
		}
		return false;
	}

	protected override void ExecOnce(SkillBase.CheckSkillData data) {
		if (data.orbList.Count < 2 || data.orbList[0].OrbType != data.orbList[1].OrbType) {
			return;
		}
		int orbType = (int)data.orbList[0].OrbType;
		foreach (Data d in _sleepingActors.Values) {
			if (d.idx != orbType) {
				continue;
			}
			var effect = _effect(1);
			if (effect != null) {
				effect.SetActive(false);
				effect.transform.position = data.orbList[1].transform.position;
				effect.SetActive(true);
			}
			// Only one effect plays, even when several sleepers share the index.
			break;
		}
	}

	/// <summary>
	/// Reports sealed only for characters currently asleep under this debuff.
	/// </summary>
	public override bool IsCharacterSealed(Character actor) {
		foreach (var data in _sleepingActors.Values) {
			if (data.actor == actor) {
				return true;
			}
		}
		return false;
	}
}
