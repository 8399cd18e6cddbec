/*
 * Makes the owner lose the action's damage when it acts and the random roll, scaled by 0.01, does
 * not exceed the first affect value; health never drops below 1.
 */
using System;
using System.Linq;
using UnityEngine;

public class ConfusionDebuff : BuffBase
{
    protected override void ExecOnce(SkillBase.CheckSkillData data)
    {
        if (_setting == null || data == null || data.activePlayer != _owner)
        {
            return;
        }

        if (_setting.affectValues.Count <= 0)
        {
            return;
        }

        var randomValue = BattleStage.Instance.GetRandomValue();
        // Example: a roll of 30 gives 0.3, so an affect value of 0.5 applies the damage and 0.2
        // skips it.
        if ((randomValue * 0.01f) > _setting.affectValues[0])
        {
            return;
        }

        _owner.m_CurrentHealthPoint -= data.Damage;
        _owner.m_CurrentHealthPoint = Mathf.Clamp(_owner.m_CurrentHealthPoint, 1, int.MaxValue);
    }

    void InvokeClose()
    {
        _effect(1).SetActive(false);
    }
}
