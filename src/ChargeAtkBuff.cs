/*
 * Raises the ChargeAtk bonus of each setting's owned character by the first affect value on each
 * Once trigger, capped at the second value plus the owner's charge limit, and resets those bonuses
 * on disable.
 */
using System;
using System.Linq;
using UnityEngine;

public class ChargeAtkBuff : BuffBase
{
    void OnDisable()
    {
        base.OnDisable();

        foreach (var v in _dataDict.Values)
        {
            v.ownedCharacter.ResetAdditionalAtk(SkillID.ChargeAtk);
        }
    }

    protected override void ExecOnce(SkillBase.CheckSkillData data)
    {
        if (_setting == null)
        {
            return;
        }

        foreach (var v in _dataDict.Values)
        {
            if (v.affectValues.Count < 2)
            {
                Debug.LogWarning("蓄力技沒有設定增加值 !");
                continue;
            }

            // Negative values count as positive; a setting with fewer than two values is skipped
            // with a warning.
            var atk = (int)Mathf.Abs(v.affectValues[0]);
            var atkLimit = (int)Mathf.Abs(v.affectValues[1]) + _owner.abilitySetting.chargeAtkLimit;

            v.ownedCharacter.AddAdditionalAtk(SkillID.ChargeAtk, atk);
            if (v.ownedCharacter.GetAdditionalAtk(SkillID.ChargeAtk) > atkLimit)
            {
                v.ownedCharacter.AddAdditionalAtk(SkillID.ChargeAtk, atkLimit, true);
            }
        }

        ShowMessage("SkillCharge");
    }
}
