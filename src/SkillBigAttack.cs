/*
 * Gives the owning character a random extra attack bonus drawn from four tiers when the skill
 * fires, and removes it at round end. Active always arms the counters as a fresh application, and
 * Check spends a use and rolls the tier. RoundEnd ages the counters, resets one attack multiplier
 * slot on every character of the player and clears the bonus.
 */
using UnityEngine;

public class SkillBigAttack : SkillBase
{

    public int[] m_AddAttackAry;

    public int[] m_ChanceAry;

    private SkillBigAttack()
    {
        m_ID = SkillID.AttackUpLarge;
    }

    /// <summary>
    /// Caches the owner and player and zeroes the counters, so IsApplied stays false until Active
    /// arms them.
    /// </summary>
    void Start()
    {
        m_OwnedCharacter = gameObject.GetComponentInParent<Character>();
        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();
        m_ActiveRound = 0;
        m_AvailableRound = 0;
        m_CountInRound = 0;
        m_WaitActiveRound = 0;
        m_isValid = false;
        m_isApplied = false;
        m_isActive = false;
    }

    void Reset()
    {
        m_OwnedCharacter.ResetAdditionalAtk(m_ID);
    }

    public override void Active(SkillTriggerTiming timing)
    {
        if (timing == m_TriggerTiming)
        {
            // Passing false to SkillActive means repeated triggers never stack. Each one clears
            // the old bonus, overwrites the counters and restarts the start delay.
            Reset();
            SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, false);
            m_isApplied = true;
        }

        base.Active(timing);
    }

    public override void Check(SkillActiveTiming timing)
    {
        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();
        if (timing == m_ActiveTiming)
        {
            m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
            if (m_isValid)
            {
                m_isActive = IsActive(ref m_CountInRound);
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
            // Each tier covers rolls above the previous bound up to its own. With bounds 50, 80
            // and 95, a roll of 70 picks m_AddAttackAry[1] and 99 picks index 3. m_ChanceAry needs
            // three entries and m_AddAttackAry needs four.
            int GachaValue = MonoSingleton<StageManager>.Instance.m_StageData.GetRandomValue();
            int AddValue = 0;
            if (GachaValue <= m_ChanceAry[0])
            {
                AddValue = m_AddAttackAry[0];
            }
            else if(GachaValue > m_ChanceAry[0] && GachaValue <= m_ChanceAry[1])
            {
                AddValue = m_AddAttackAry[1];
            }
            else if (GachaValue > m_ChanceAry[1] && GachaValue <= m_ChanceAry[2])
            {
                AddValue = m_AddAttackAry[2];
            }
            else
            {
                AddValue = m_AddAttackAry[3];
            }
            m_OwnedCharacter.AddAdditionalAtk(m_ID, AddValue, true);

            MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("SkillBigAttack"), m_ActivePlayer, 1f);

            foreach (var p in FXPrefab)
            {
                if (p.effectObj)
                    MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayEffect(p, m_OwnedCharacter);
            }
        }
        base.Check(timing);
    }

    public override void RoundEnd()
    {
        base.RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);
        if (m_AvailableRound == 0)
        {
            m_isApplied = false;
        }

        int indexTemp = GetActiveRoleIndex();

        // Slot indexTemp, the owner's position in the player's roster, is set back to 1 on every
        // character.
        for (int i = 0; i < m_ActivePlayer.m_OwnedCharacter.Length; i++)
        {
            m_ActivePlayer.m_OwnedCharacter[i].m_AtkMultipleAry[indexTemp] = 1f;
        }
        Reset();
        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
    }

    public int GetActiveRoleIndex()
    {
        // Index 0 is returned both for the first character and when the owner is not found.
        int Temp = 0;
        //从1开始判断 , 有被动加5倍,解决加成时,第一个角色判断不出来的问题
        for (int i = 1; i < m_ActivePlayer.m_OwnedCharacter.Length; i++)
        {
            if (m_OwnedCharacter == m_ActivePlayer.m_OwnedCharacter[i])
            {
                Temp = i;
                break;
            }
        }
        return Temp;
    }
}
