/*
 * Skill trigger for orb elimination: Start clears Triggered, and EventRcv runs ActiveSkill and
 * then sets Triggered, with both EliminateOrbType cases taking identical steps.
 */
using UnityEngine;

public class TriggerOnOrbEliminate : SkillTriggerBase
{
    public SkillBase m_Skill;
    public GameObject m_OwnedCharacter;

    public enum EliminateOrbType
    {
        One,
        Pair
    }

    public EliminateOrbType TgtEliminateOrbType;

    void Start()
    {
        Triggered = false;
    }

    void EventRcv(object sender, OnOrbEliminateArgs e)
    {
        switch(TgtEliminateOrbType)
        {
            case EliminateOrbType.One:
                ActiveSkill();
                // Triggered is set only after ActiveSkill returns, so ActiveSkill still sees the
                // flag as it stood before this event.
                Triggered = true;
                break;
            case EliminateOrbType.Pair:
                ActiveSkill();
                Triggered = true;
                break;
        }
    }

    void ActiveSkill()
    {
	    if(m_Skill != null)
        {
        }
    }
}
