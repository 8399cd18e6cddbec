/*
 * Skill that gives the owning player extra actions. Active updates the round counters and runs
 * Check at once on the first application of a RoundStart skill. Check fires when the timing
 * matches and the round window is valid; it adds m_AddAction to the player's next action points
 * and plays the effects after m_DelayTime. RoundEnd advances the counters and clears m_isApplied
 * once no available rounds remain.
 */
using UnityEngine;
using System.Collections.Generic;

// 추가 행동 획득 스킬
public class SkillAddAction : SkillBase
{
    public int m_AddAction;

    SkillAddAction()
    {
        m_ID = SkillID.AddAction;
    }

    public override void Active(SkillTriggerTiming timing)
    {
        if (timing == m_TriggerTiming)
        {
            SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);
            bool _call = false;

            if (!m_isApplied && m_ActiveTiming == SkillActiveTiming.RoundStart) { _call = true; }

            m_isApplied = true;

            if (_call) { Check(SkillActiveTiming.RoundStart); }
        }
        // The base class's Active runs for every timing, not only the trigger timing.
        base.Active(timing);
    }

    public override void Check(SkillActiveTiming timing)
    {
        // m_OwnedCharacter must already be set, because the player is looked up from its parents
        // on each Check.
        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();

        if (timing == m_ActiveTiming)
        {
            // 유효라운드 체크
            m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
            // 최종발동 체크
            if (m_isValid)
            {
                m_isActive = IsActive(ref m_CountInRound);

                // For a stacking skill whose counters read 0 uses, 0 wait and 0.5 available
                // rounds, m_isApplied is cleared so the next Active counts as a fresh application.
                if (m_SuperpositionKind == SkillSuperpositionKind.Yes && m_CountInRound == 0 && m_WaitActiveRound == 0.0f && m_AvailableRound == 0.5f)
                {
                    m_isApplied = false;
                }
            }
        }

        // 발동
        if (m_isActive)
        {
            m_isActive = false;

            // Adds actions to m_NextActionPoint at once, as BattleStage.SkillAddActionPoint reads it
            // right after the RoundStart and TurnPair checks; only the effects wait the delay.
            m_ActivePlayer.m_NextActionPoint += m_AddAction;

            // 발동 체크 코루틴
            StartCoroutine(ActiveSkillInSeconds(m_DelayTime));
        }

        // 기본 스킬
        base.Check(timing);
    }

    // 발동 딜레이
    private System.Collections.IEnumerator ActiveSkillInSeconds(float _DelayTime)
    {
        // With no positive delay, the effects play inside StartCoroutine, in the same frame.
        if (_DelayTime > 0)
        {
            yield return new WaitForSeconds(_DelayTime);
        }

        for (int i = 0; i < FXPrefab.Length; i++)
        {
            if (FXPrefab[i].effectObj)
            {
                MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayEffect(FXPrefab[i], m_OwnedCharacter);
            }
        }
    }

    public override void RoundEnd()
    {
        RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);

        if (m_AvailableRound == 0)
        {
            m_isApplied = false;
        }

        // 유효 턴
        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
    }
}
