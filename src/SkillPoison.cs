/*
 * Poisons through the stage data. On its active timing the skill registers m_SubHealth, plus the
 * owner's poison attack bonus when an ability setting exists, via AddPoisonSkill, and it plays its
 * effects only if that call reports success. Active sets up the round counters and shows the
 * poison marker. Active, Check and RoundEnd all end with RefreshEffect, which keeps the stage's
 * poison display in line with whether the skill is still applied. OnEnable and OnDisable switch
 * the owner's poison effect flag on and off.
 */
using System.Collections;
using UnityEngine;

public class SkillPoison : SkillBase
{
    // skill parameter, to be set in prefab inspector
    public int m_SubHealth;

    [SerializeField]
    private bool _stack = false;

    private SkillPoison()
    {
        m_ActiveSide = SkillBase.SideID.OppositeSide;
        m_ID = SkillID.Poision;
    }

    void OnEnable()
    {
        base.OnEnable();

        // when skill is active setup poison num
        if (m_ActivePlayer != null)
        {
            m_ActivePlayer.m_PoisonSkill.isEffShow = true;
        }

    }

    void OnDisable()
    {
        base.OnDisable();

        // when skill is inactive clear poison num
        if (m_ActivePlayer != null)
        {
            m_ActivePlayer.m_PoisonSkill.isEffShow = false;
        }
    }

    public override void Active(SkillTriggerTiming timing)
    {

        if (timing == m_TriggerTiming)
        {
            SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);

            m_isApplied = true;

            // owner of this skill
            m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();

            // play poison
            StageManager.Instance.m_StageData.SetPoisonEffectShow(m_ActivePlayer, true);
            StageManager.Instance.m_EffectProcess.PlayItemMsgWithTag("SkillPoison", m_ActivePlayer);
        }
        base.Active(timing);

        RefreshEffect();
    }

    public override void Check(SkillActiveTiming timing)
    {
        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();

        if (timing == m_ActiveTiming)
        {
            // check skill  is availabe for check
            m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);

            if (m_isValid)
            {
                m_isActive = IsActive(ref m_CountInRound);

                // For a stackable skill with its uses and waits spent at half a round left, the
                // applied flag is dropped, so the next Active passes false to SkillActive.
                if (m_SuperpositionKind == SkillSuperpositionKind.Yes && m_CountInRound == 0 && m_WaitActiveRound == 0 && m_AvailableRound == 0.5f)
                {
                    m_isApplied = false;
                }
            }
        }

        // active skill
        if (m_isActive)
        {
            m_isActive = false;

			bool effected = false;
			// Without an ability setting the base amount is used alone. For example, m_SubHealth 5
			// with poisionAtk 2 registers 7. _stack is passed through unchanged in both branches.
			if(m_OwnedCharacter.currentAbilitySetting != null) {
				effected = StageManager.Instance.m_StageData.AddPoisonSkill(m_ActivePlayer, m_OwnedCharacter, m_SubHealth + m_OwnedCharacter.currentAbilitySetting.poisionAtk, _stack);

			}
			
			else effected = StageManager.Instance.m_StageData.AddPoisonSkill(m_ActivePlayer, m_OwnedCharacter, m_SubHealth, _stack);
			
            // play skill FX
            if(effected) foreach (EffectContain _item in FXPrefab)
            {
               if (_item.effectObj)
                {
                    StageManager.Instance.m_EffectProcess.PlayEffect(_item, m_OwnedCharacter);
                }
            }
        }

        base.Check(timing);

        RefreshEffect();
    }

    private IEnumerator SkillWaitSeconds(float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime); 
    }


    // skill count at round end
    public override void RoundEnd()
    {
        // skill refresh
		RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);

        // Valid State is End , than ApplyedState Change to false
        if (m_AvailableRound == 0)
        {
            m_isApplied = false;
        }

        RefreshEffect();
    }

    // refresh poison num
    private void RefreshEffect()
    {
        // RoundEnd never sets the owner itself, so the owner is looked up here when no earlier
        // call has set it.
        if (m_ActivePlayer == null)
        {
            m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();
        }

        // IsApplied decides visibility, so the marker disappears on the first refresh after
        // m_isApplied drops to false at the end of the available rounds.
        StageManager.Instance.m_StageData.SetPoisonEffectShow(m_ActivePlayer, IsApplied());
    }
}
