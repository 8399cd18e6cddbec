/*
 * Restores health to the player that owns this skill's character when the skill fires. Active arms
 * the round and use counters through SkillActive before the base class decides whether the
 * component is enabled. Check then spends one use per matching timing, adds a flat or percentage
 * heal capped at the maximum, and shows the message and effects. RoundEnd ages the counters so the
 * heal stops once its rounds run out.
 */
using UnityEngine;
using System.Collections;

public class SkillAddHP : SkillBase
{

    public bool m_isPercentage;
    public int m_AddHealth;
    public bool m_showMessage = true;

    private SkillAddHP()
    {
        m_ID = SkillID.AddHP;
    }

    public override void Active(SkillTriggerTiming timing)
    {
        if (timing == m_TriggerTiming)
        {
            // The counters must be armed before base.Active, because base.Active enables the
            // component from IsApplied, which reads them.
            SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);
            m_isApplied = true;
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
                // With stacking on, the last half round may have no uses left and no wait.
                // Clearing m_isApplied then makes the next Active start fresh counters instead of
                // adding to spent ones.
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

            if (m_isPercentage)
            {
                // The percentage heal is truncated to an int: 15 with a maximum of 1200 adds 180.
                m_ActivePlayer.m_CurrentHealthPoint += (int)(m_ActivePlayer.m_GamePlayerInfo.maxHealthPoint * (float)(m_AddHealth / 100f));
            }
            else
            {
                if (m_OwnedCharacter.currentAbilitySetting != null)
                {
                    m_ActivePlayer.m_CurrentHealthPoint += m_AddHealth + m_OwnedCharacter.currentAbilitySetting.healing;
                }
                else
                    m_ActivePlayer.m_CurrentHealthPoint += m_AddHealth;
            }
            // Clamp so a heal never pushes health above the maximum.
            if (m_ActivePlayer.m_CurrentHealthPoint > m_ActivePlayer.m_GamePlayerInfo.maxHealthPoint)
            {
                m_ActivePlayer.m_CurrentHealthPoint = m_ActivePlayer.m_GamePlayerInfo.maxHealthPoint;
            }

            if (m_showMessage)
            {
                MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("SkillHP"), m_ActivePlayer, 1f);
            }

            foreach (var p in FXPrefab)
            {
                if (p.effectObj)
                    MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayEffect(p, m_OwnedCharacter);
            }
        }
        // The base check runs last, so enabled reflects the use just spent.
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
    }

}
