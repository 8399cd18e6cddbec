/*
 * Item skill that, when its trigger and round window allow, sets the stage's skill-reset state and
 * shows the ItemReset message for the owning player. Active updates the round counters and runs
 * Check at once on the first application of a RoundStart skill. Check fires only when the timing
 * matches and both IsValid and IsActive agree. RoundEnd advances the counters and clears
 * m_isApplied once no available rounds remain.
 */
using UnityEngine;

public class ItemReset : SkillBase
{
    public ItemReset() { }

    void Start () {
        m_ActivePlayer = gameObject.GetComponentInParent<PlayerCharacter>();
        m_ActiveRound = MonoSingleton<StageManager>.Instance.m_StageData.GetNowRound();
        m_AvailableRound = 0;
        m_CountInRound = 0;
        m_WaitActiveRound = 0;
        m_isValid = false;
        m_isApplied = false;
        m_isActive = false;
    }

    public override void Active(SkillTriggerTiming timing)
    {
        if (timing == m_TriggerTiming)
        {
            SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);
            bool _call = false;

            // Captured before m_isApplied is set, so only the first application calls Check from
            // here.
            if (!m_isApplied && m_ActiveTiming == SkillActiveTiming.RoundStart) { _call = true; }
            
            m_isApplied = true;

            if (_call) { Check(SkillActiveTiming.RoundStart); }
        }
    }

    public override void Check(SkillActiveTiming timing)
    {
        // 발동 체크 코루틴
        StartCoroutine(SkillWaitSeconds(m_DelayTime));

        m_ActivePlayer = gameObject.GetComponentInParent<PlayerCharacter>();

        if (timing == m_ActiveTiming)
        {
            // 유효라운드 체크
            m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
            // 최종발동 체크
            if (m_isValid) { m_isActive = IsActive(ref m_CountInRound); }
        }

        // 발동
        if (m_isActive)
        {
            // Cleared so the reset is not repeated until IsActive agrees again.
            m_isActive = false;

            MonoSingleton<StageManager>.Instance.m_StageData.SetSkillReset(true);

            // 텍스트 표시
            MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMessage(
                        LanguageParser.GetText("ItemReset"), m_ActivePlayer, 1.0f);
        }

        // 기본 스킬
        base.Check(timing);
    }

    // 발동 딜레이
    private System.Collections.IEnumerator SkillWaitSeconds(float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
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
