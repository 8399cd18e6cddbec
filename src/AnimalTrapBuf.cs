/*
 * While enabled, attaches AnimalTrap components to the board's orbs with the owner as a target. On
 * the owner's turn it triggers the traps on the matched orbs with an adjusted damage value.
 * Disabling removes the owner from every orb's trap but leaves the components in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimalTrapBuf : BuffBase
{
    List<AnimalTrap> _orbs = new List<AnimalTrap>();

    void OnEnable()
    {
        base.OnEnable();

		GameObject effect = null;
		// The second configured effect, when present, becomes each trap's mark prefab; otherwise
		// the marks get null.
		if (_setting != null && _setting.effects.Count > 1 && _setting.effects[1] != null)
			effect = _setting.effects[1];

        _orbs = BattleStage.Instance.OrbManager.AddComponentToOrbs<AnimalTrap>();
        foreach (var p in _orbs)
        {
			p.AddTarget(_owner);
			p.effectMarkPrefab = effect;
			p.enabled = true;
        }
    }

    void OnDisable()
    {
        base.OnDisable();
        if (BattleStage.Instance != null && BattleStage.Instance.OrbManager != null)
        {
            foreach (var p in BattleStage.Instance.OrbManager.m_OrbAry)
            {
                var animal = p.gameObject.GetComponent<AnimalTrap>();
                if (animal == null) continue;
                animal.RemoveTarget(_owner);
            }
        }
    }

    protected override void ExecOnce(SkillBase.CheckSkillData data)
    {
        if (_setting == null || data.activePlayer == null || data.activePlayer != _owner)
			return;
		
		if (_setting.affectValues.Count <= 0)
			return;
		
		
		bool hasTrigger = false;
		
        // The base damage from affectValues[0] goes through the owner's damage adjustment for this
        // buff id before any trap fires.
        var odd = _owner.AdjustDmg(_id, (int)_setting.affectValues[0]);
        foreach (var orb in data.orbList)
        {
            var p = orb.GetComponentInChildren<AnimalTrap>();
            if (p == null)  //動物陷阱
                continue;

            // OR-accumulates, so a single trap that reports a trigger is enough to show the
            // message below.
            hasTrigger |= p.Trigger(data.activePlayer, odd);
        }

        // The SkillDamage check for this skill id runs on every call that gets this far, whether
        // or not a trap fired.
        var checker = new SkillBase.CheckSkillData();
        checker.skillID = _id;
        data.activePlayer.CheckSkill(SkillActiveTiming.SkillDamage, checker);

		if (hasTrigger)
		{
			var target = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer() == _owner ?
						MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy() : MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
			ShowMessage ("PoisonDice");
		}
	}
}
