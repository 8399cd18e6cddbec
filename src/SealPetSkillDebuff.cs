/*
 * A debuff that seals skills for every character its owner has, and reports them as targets while
 * enabled. Active seals all of them when a setting not yet stored arrives. Deactive unseals all of
 * them for a skill that is registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class SealPetSkillDebuff : BuffBase, Character.ISealState {
    public Character.SealState sealState()
    {
        return Character.SealState.Skill;
    }

    public List<Character> listTarget()
    {
        List<Character> list = new List<Character>();
        if (this.enabled) {
            Character[] ary = _owner.m_OwnedCharacter;
            foreach (Character c in ary) {
                list.Add(c);
            }
        }

        return list;
    }

	protected override void Active (SkillBase.Setting setting)
	{
		// A setting already stored means the seal is already applied.
		if(_dataDict.Values.Contains(setting)) {
			return;
		}

        Character[] ary = _owner.m_OwnedCharacter;
        foreach (Character c in ary) {
            c.SetSealStat(this, true);
        }

        ShowMessage("SkillLockOrbs", true);
    }

	protected override void Deactive (SkillBase skill)
	{
		// Skills never registered leave the seals untouched.
		if(!_dataDict.ContainsKey(skill)) {
			return;
		}
		Character[] ary = _owner.m_OwnedCharacter;
		foreach(Character c in ary) {
			c.SetSealStat(this, false);
		}
	}

    //沒有效果時不用呼叫
    protected override void ExecOnce(SkillBase.CheckSkillData data)
    {
    }
}
