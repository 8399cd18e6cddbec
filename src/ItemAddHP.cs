/*
 * A skill that heals its player when its trigger and activation timings line up, adding either a
 * flat amount or a percentage of maximum health and capping at the maximum. Active records the
 * trigger through the base round bookkeeping and, on first application with a RoundStart
 * activation, runs Check at once. Check decides through IsValid and IsActive whether to heal.
 * RoundEnd advances the counters and clears the applied flag once no available rounds remain.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ItemAddHP : SkillBase {
	public bool m_isPercentage;
	public int m_AddHealth;
	void Start () {
		this.m_ActivePlayer = base.gameObject.GetComponentInParent<PlayerCharacter>();
		this.m_ActiveRound = MonoSingleton<StageManager>.Instance.m_StageData.GetNowRound();
		this.m_AvailableRound = 0f;
		this.m_CountInRound = 0;
		this.m_WaitActiveRound = 0f;
		this.m_isValid = false;
		this.m_isApplied = false;
		this.m_isActive = false;
	}

    public override void Active(SkillTriggerTiming timing)
    {
        if (timing != m_TriggerTiming)
        {
            return;
        }

        SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);

        bool autoCheck = false;
        // m_isApplied is read here before being set below, so only the first Active since it was
        // last cleared runs the immediate check.
        if (!m_isApplied && m_ActiveTiming == SkillActiveTiming.RoundStart)
        {
            autoCheck = true;
        }

        m_isApplied = true;

        if (autoCheck)
        {
            Check(SkillActiveTiming.RoundStart);
        }

        return;
    }
    
    public override void Check(SkillActiveTiming timing)
    {
		// Starting the wait does not pause this method; the code below runs in the same call.
		base.StartCoroutine(SkillWaitSeconds(this.m_DelayTime));
        // The player is looked up again on each check instead of relying on the value set in
        // Start.
        m_ActivePlayer = base.gameObject.GetComponentInParent<PlayerCharacter>();
        
        if (timing == m_ActiveTiming)
        {
            m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
            if (m_isValid)
            {
                m_isActive = IsActive(ref m_CountInRound);
            }
        }

        if (m_isActive)
        {
            // Cleared first so each activation heals once.
            m_isActive = false;
            MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("ItemHP"), m_ActivePlayer);
            if (m_isPercentage)
            {
                // In percentage mode, with a maximum of 500 and m_AddHealth of 20, 500 * 0.2 = 100
                // is added; the int cast truncates any fraction.
                m_ActivePlayer.m_CurrentHealthPoint = m_ActivePlayer.m_CurrentHealthPoint + (int)((float)((float)m_ActivePlayer.m_GamePlayerInfo.maxHealthPoint) * (m_AddHealth/100f));
            }
            else
            {
                m_ActivePlayer.m_CurrentHealthPoint = m_ActivePlayer.m_CurrentHealthPoint + m_AddHealth;
            }

            // Caps at the maximum, so 480 + 100 = 580 becomes 500.
            if (m_ActivePlayer.m_CurrentHealthPoint > m_ActivePlayer.m_GamePlayerInfo.maxHealthPoint)
            {
                m_ActivePlayer.m_CurrentHealthPoint = m_ActivePlayer.m_GamePlayerInfo.maxHealthPoint;
            }
        }

        base.Check(timing);
    }

    private IEnumerator SkillWaitSeconds(float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
        yield break;
    }
    public override void RoundEnd()
    {
        RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);
        
        // Once no available rounds remain, the next Active counts as a fresh application and may
        // run the immediate check again.
        if (m_AvailableRound == 0f)
        {
            m_isApplied = false;
        }
        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
    }
}
