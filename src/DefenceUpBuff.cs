/*
 * Answers hits on the owner by listed skills, or any skill when AllSkill is listed, by replaying
 * effect 1 and showing the defence message on the owner.
 */
using UnityEngine;

public class DefenceUpBuff : ResistAbnormalBuff
{
    protected override void ExecOnce(SkillBase.CheckSkillData data)
    {
        if (this.enabled == false || _setting.skillIdList == null || data.targetPlayer != _owner)
        {
            return;
        }

        if (_setting.skillIdList.Contains(SkillID.AllSkill) == false && _setting.skillIdList.Contains(data.skillID) == false)
        {
            return;
        }

        if (_effect(1) != null)
        {
            // Switching off and on again replays the effect when it is already active.
            _effect(1).SetActive(false);
            _effect(1).SetActive(true);
        }

        StageManager.Instance.m_EffectProcess.PlayItemMsgWithTag("SkillDefense", _owner);
    }
}
