/*
 * Adds one bonus coin to the owner's player each time a qualifying orb event reaches Check while
 * the skill has rounds and uses left.
 */
using UnityEngine;

public class SkillGrabBounseCoin : SkillBase
{
    private SkillGrabBounseCoin() {
        m_ID = SkillID.BounseCoin;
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
    

    void TriggerEffect(OrbSE orb)
    {
        // IsActive spends a use of this round before validity is tested.
        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
        m_isActive = IsActive(ref m_CountInRound);
        if (!m_isActive || !m_isValid)
        {
            return;
        }

        m_ActivePlayer.m_BounseGold++;

        // The coin is already counted; a null orb only skips the message and effects.
        if (orb == null)
        {
            return;
        }

        MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMsgWithTag(
            "SkillGrabCoin", m_ActivePlayer, 1f);

        foreach (var p in FXPrefab)
        {
            if (p.effectObj)
                MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayEffect(p, orb.transform.position);
        }
    }

    public override void Check(SkillActiveTiming timing, CheckSkillData data)
    {
        // Unlike the base overload, enabled is not consulted here. The turn is still checked
        // inside IsActive, and only events from this skill's own player count.
        if (timing != m_ActiveTiming || data.activePlayer != m_ActivePlayer)
        {
            return;
        }

        // Only the first orb is passed on, so one event yields at most one coin.
        if (data.orbList.Count <= 0)
        {
            return;
        }

        // The coin is granted in TriggerEffect once duration and uses have been checked.

        TriggerEffect(data.orbList[0]);
    }

    public override void RoundEnd()
    {
        base.RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);
        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
    }

}
