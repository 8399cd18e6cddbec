/*
 * Applies a burn from the owner's player through the stage data whenever the skill fires, and
 * keeps the stage's burn effect display on while the skill is valid. Active arms the counters and
 * turns the display on. Check spends a use and registers the burn with its damage. RoundEnd ages
 * the counters and turns the display on again if the skill is still valid.
 */
using UnityEngine;
using System.Collections;

public class SkillBurn : SkillBase
{

    public int m_SubHealth;

    private SkillBurn()
    {
        m_ID = SkillID.Burn;
    }

    public override void Active(SkillTriggerTiming timing)
    {
        if (timing == m_TriggerTiming)
        {
            // The counters come before base.Active, which enables the component from them.
            SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);
            m_isApplied = true;
            MonoSingleton<StageManager>.Instance.m_StageData.SetBurnEffectShow(true);
        }

        base.Active(timing);
    }

    public override void Check(SkillActiveTiming timing)
    {
        StartCoroutine(SkillWaitSeconds(m_DelayTime));
        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();

        if (timing == m_ActiveTiming)
        {
            m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
            if (m_isValid)
            {
                m_isActive = IsActive(ref m_CountInRound);
                // For a stacking skill on its last half round with no uses left, clearing
                // m_isApplied lets the next trigger restart the counters.
                if (m_SuperpositionKind == SkillSuperpositionKind.Yes && m_CountInRound == 0 &&
                    m_WaitActiveRound == 0 && m_AvailableRound == 0.5f)
                {
                    m_isApplied = false;
                }
            }
        }

        if (m_isActive)
        {
            m_isActive = false;
            bool isShow = false;
            if(m_OwnedCharacter.currentAbilitySetting != null)
            {
                // Burn damage is m_SubHealth plus the ability's burnAtk when an ability setting is
                // present.
                isShow = MonoSingleton<StageManager>.Instance.m_StageData.AddBurnSkill(m_ActivePlayer, m_OwnedCharacter, m_SubHealth + m_OwnedCharacter.currentAbilitySetting.burnAtk);
            }
            else
                isShow = MonoSingleton<StageManager>.Instance.m_StageData.AddBurnSkill(m_ActivePlayer, m_OwnedCharacter, m_SubHealth);


            // Effects play only when AddBurnSkill reports true.
            if (isShow)
            {
                foreach (var p in FXPrefab)
                {
                    if (p.effectObj)
                        MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayEffect(p, m_OwnedCharacter);
                }
            }
        }
        base.Check(timing);
    }

    System.Collections.IEnumerator SkillWaitSeconds(float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
    }

    public override void RoundEnd()
    {
        base.RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);
        if (m_AvailableRound == 0)
        {
            m_isApplied = false;
        }
        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
        // The display is switched back on only while the skill remains valid.
        if (m_isValid)
        {
            MonoSingleton<StageManager>.Instance.m_StageData.SetBurnEffectShow(true);
        }
    }

}
