/*
 * Start clears Triggered, and any event reaching EventRcv sets it, regardless of what its
 * arguments hold.
 */
using UnityEngine;

public class TriggerOnPlayerInput : SkillTriggerBase
{
    public SkillBase m_Skill;

    void Start()
    {
        Triggered = false;
    }

    void EventRcv(object sender, OnPlayerInputArgs e)
    {
        Triggered = true;
    }
}
