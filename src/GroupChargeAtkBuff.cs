/*
 * Keeps a running charge total that each Once trigger raises by the first affect value, capped at
 * the second, and writes to every owned character's ChainHit bonus; disabling resets the bonuses
 * and the total.
 */
using System;
using System.Linq;
using UnityEngine;

public class GroupChargeAtkBuff : BuffBase
{
    void OnDisable()
    {
        base.OnDisable();
        foreach (var v in _owner.m_OwnedCharacter)
        {
            v.ResetAdditionalAtk(SkillID.ChainHit);
        }

        _atkSum = 0;
    }

    int _atkSum = 0;

    protected override void ExecOnce(SkillBase.CheckSkillData data)
    {
        if (_setting == null)
        {
            return;
        }

        ShowMessage("SkillCharge");

        if (_setting.affectValues.Count < 2)
        {
            Debug.LogWarning("群體蓄力技沒有設定增加值 !");
            return;
        }

        var atk = (int)Mathf.Abs(_setting.affectValues[0]);
        var atkLimit = (int)Mathf.Abs(_setting.affectValues[1]);

        // Example: atk 3 and limit 8 give totals 3, 6, 8, 8 on successive triggers.
        _atkSum = Mathf.Clamp(_atkSum + atk, 0, atkLimit);

        foreach (var v in _owner.m_OwnedCharacter)
        {
            v.AddAdditionalAtk(SkillID.ChainHit, _atkSum, true);
        }
    }
}
