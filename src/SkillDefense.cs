/*
 * Reduces damage taken by the owner's player for as long as the component is enabled. It sets the
 * player's defense multiplier on enable and restores it to 1 on disable; the base class toggles
 * enabled from the round counters.
 */
using UnityEngine;

public class SkillDefense : SkillBase
{

    public int m_defense;

    private SkillDefense()
    {
        m_ID = SkillID.DefenceUpSmall;
    }

    public override void Active(SkillTriggerTiming timing)
    {
        if (timing == m_TriggerTiming)
        {
            SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);
            m_isApplied = true;
        }
        base.Active(timing);
    }

    void OnEnable()
    {
        // The base runs first, so the icon and buff are set up before the multiplier changes.
        base.OnEnable();
        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();
        if (m_ActivePlayer != null)
        {
            // A defense of 30 gives a multiplier of 0.7, and 100 gives 0.
            m_ActivePlayer.m_CalcPlayerInfo.defenseMultiple = 1f - (m_defense / 100f);
        }
        MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("SkillDefense"), m_ActivePlayer, 1f);
        foreach (var p in FXPrefab)
        {
            if (p.effectObj)
                MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayEffect(p, m_OwnedCharacter);
        }
    }

    void OnDisable()
    {
        base.OnDisable();
        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();
        if (m_ActivePlayer != null)
        {
            m_ActivePlayer.m_CalcPlayerInfo.defenseMultiple = 1f;
        }
    }

    public override void Check(SkillActiveTiming timing)
    {
        base.Check(timing);
    }

    public override void RoundEnd()
    {
        // Aging the counters here re-evaluates enabled, so OnDisable restores the multiplier once
        // the duration ends.
        base.RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);
    }

}
