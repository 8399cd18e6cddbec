/*
 * Skill trigger whose EventRcv handler passes every received event on to ActiveSkill, ignoring
 * sender and arguments.
 */
using UnityEngine;
using System;

public class TriggerOnCheckPasSkillPhase : SkillTriggerBase
{
    public SkillBase m_Skill;

    void Start()
    {
    }

    void EventRcv(object sender, EventArgs e)
    {
        ActiveSkill();
    }

    void ActiveSkill()
    {

    }
}
