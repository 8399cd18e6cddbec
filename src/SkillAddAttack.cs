/*
 * Skill that raises attack for the owning character or, with m_isAll, for every character of its
 * player. With m_isRatio the bonus multiplies the m_AtkMultipleAry entry at the owner's role
 * index; otherwise a flat bonus is added under the skill ID and removed in OnDisable. An optional
 * random part scales m_AddAttackRange by a value from the battle stage, and m_isLowHealth
 * restricts firing to low health. Active, Check and RoundEnd keep the round counters like the
 * other timed skills, though Active never runs Check itself.
 */
using UnityEngine;
using System.Collections.Generic;

// 공격력 증가 스킬
public class SkillAddAttack : SkillBase
{
    public float m_AddAttack;
    public bool m_isRatio = true;
    public bool m_isAll;
    public bool m_isLowHealth;
    public int m_AddAttackRange;
    int m_AddAttackSum;                     // 현재 턴 중 추가된 공격력의 총합을 저장(몇 퍼센트 몇 턴/ 몇 퍼 몇 턴 적용이 바이러스와 허니문 사용 시 겹쳐서 발생함)

    SkillAddAttack()
    {
        m_ID = SkillID.AttackUpSmall;
    }

    void OnDisable()
    {
        if(!m_isRatio)
        {
            // Flat bonuses are removed by this skill's ID: from every character of the player when
            // m_isAll is set, otherwise from the owner only.
            if(m_isAll)
            {
                if(m_ActivePlayer != null)
                {
                    for (int i = 0; i < m_ActivePlayer.m_OwnedCharacter.Length; i++)
                    {
                        m_ActivePlayer.m_OwnedCharacter[i].ResetAdditionalAtk(m_ID);
                    }
                }
            }
            else
            {
                if(m_OwnedCharacter != null)
                    m_OwnedCharacter.ResetAdditionalAtk(m_ID);
            }

            m_AddAttackSum = 0;
        }
  
        base.OnDisable();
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

    public override void Check(SkillActiveTiming timing)
    {
        // 발동 체크 코루틴
        StartCoroutine(ActiveSkillInSeconds(m_DelayTime));

        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();

        if (timing == m_ActiveTiming)
        {
            // 유효라운드 체크
            m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
            // 최종발동 체크
            if (m_isValid)
            {
                m_isActive = IsActive(ref m_CountInRound);

                if (m_isLowHealth)
                {
                    // Example: with 1000 max HP, the skill fires at 300 HP or less and is
                    // cancelled at 301.
                    if (m_ActivePlayer.m_CurrentHealthPoint > m_ActivePlayer.m_CalcPlayerInfo.maxHealthPoint * 0.3f)
                    {
                        m_isActive = false;
                    }
                }

                // Same rule as in SkillAddAction: at 0 uses, 0 wait and 0.5 available rounds, a
                // stacking skill is marked unapplied.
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
            var _roleIndex = GetActiveRoleIndex();
            var _roleGrade = 0;
            var _AddAttack = 0.0f;

            if(m_AddAttackRange > 0)
            {
                // _AddAttack is the range times 0.01 times the roll, so range 10 and roll 50 add
                // 5.
                _roleGrade = BattleStage.Instance.GetRandomValue();
                _AddAttack = m_AddAttackRange * 0.01f * _roleGrade;
            }

            if (m_isAll)
            {
                float _ratio = 0.0f;

                for (int i = 0; i < m_ActivePlayer.m_OwnedCharacter.Length; i++)
                {
                    if (m_isRatio)
                    {
                        // Example: 20 plus 5 gives a ratio of 1.25. The entry is multiplied, so
                        // two firings compound to 1.5625. The owner's role index is used for every
                        // character.
                        _ratio = 1.0f + ((m_AddAttack + _AddAttack) / 100.0f);
                        m_ActivePlayer.m_OwnedCharacter[i].m_AtkMultipleAry[_roleIndex] *= _ratio;
                    }
                    else
                    {
                        // The sum is truncated to int, so 20 plus 5.7 adds 25.
                        m_ActivePlayer.m_OwnedCharacter[i].AddAdditionalAtk(m_ID, (int)(m_AddAttack + _AddAttack), false);
                    }
                }
            }
            else
            {
                if (m_isRatio)
                {
                    float _ratio = 1.0f + ((m_AddAttack + _AddAttack) / 100.0f);
                    m_OwnedCharacter.m_AtkMultipleAry[_roleIndex] *= _ratio;
                }
                else
                {
                    m_OwnedCharacter.AddAdditionalAtk(m_ID, (int)(m_AddAttack + _AddAttack), false);
                }
            }

            if (!m_isRatio)
            {
                // Only flat bonuses are summed; ratio firings leave the sum unchanged.
                m_AddAttackSum += (int)(m_AddAttack + _AddAttack);
            }

            MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMessage(
                LanguageParser.GetText("SkillAttack"), m_ActivePlayer, 1.0f);

            //++ 발동연출
            for (int i = 0; i < FXPrefab.Length; i++)
            {
                if (FXPrefab[i].effectObj)
                {
                    MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayEffect(FXPrefab[i], m_OwnedCharacter);
                }
            }
        }

        // 기본 스킬
        base.Check(timing);
    }

    // 발동 딜레이
    private System.Collections.IEnumerator ActiveSkillInSeconds(float _DelayTime)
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

        var _roleIndex = GetActiveRoleIndex();

        // 유효 턴
        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
    }

    /// <summary>
    /// Returns the owner's position in the player's character array, searching from index 1. As a
    /// result, 0 comes back both when the owner is first and when it is not found.
    /// </summary>
    public int GetActiveRoleIndex()
    {
        int _roleIndex = 0;

        for (int i = 1; i < m_ActivePlayer.m_OwnedCharacter.Length; i++)
        {
            if (m_OwnedCharacter == m_ActivePlayer.m_OwnedCharacter[i])
            {
                _roleIndex = i;
                break;
            }
        }

        return _roleIndex;
    }
}
