/*
 * Plants landmines aimed at the opposing player when the skill fires and triggers them as orbs are
 * cleared. Active runs the base targeting first, arms the counters, sets up the mines and forces
 * the component on. Check keeps it on only while an enabled mine remains that does not target the
 * owner's player. OnDisable strips the opposing player as a target from every mine.
 */
using UnityEngine;
using System;

public class SkillLandmine : SkillBase
{

    public int m_Amount;
    public int m_SubHealth;

    private SkillLandmine()
    {
        m_ID = SkillID.Landmine;
    }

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

    void OnDisable()
    {
        base.OnDisable();
        if (BattleStage.Instance != null && BattleStage.Instance.OrbManager != null)
        {
            foreach (var o in BattleStage.Instance.OrbManager.m_OrbAry)
            {
                var landmine = o.gameObject.GetComponent<Landmine>();
                if (landmine == null) continue;

                landmine.RemoveTarget(_oppositePlayer);
            }
        }
    }

    public override void Active(SkillTriggerTiming timing)
    {
        base.Active(timing);
        if (timing != m_TriggerTiming)
        {
            return;
        }

        SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);
        m_isApplied = true;

        var targetPlayer = m_ActivePlayer == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer()
                    ? MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy()
                    : MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
        BattleStage.Instance.SetUpLandMine(targetPlayer, 6);

        // Enabled is forced on because base.Active set it from IsApplied before the counters were
        // armed.
        enabled = true;
    }

    public override void Check(SkillActiveTiming timing, CheckSkillData data)
    {
        if (!enabled || timing!= m_ActiveTiming)
        {
            return;
        }

        bool available = false;
        foreach (var o in BattleStage.Instance.OrbManager.m_OrbAry)
        {
            var landmine = o.GetComponent<Landmine>();
            if (landmine == null || !landmine.enabled) continue;
            // One enabled mine not targeting m_ActivePlayer is enough to stay enabled; disabling
            // runs OnDisable and its cleanup.
            available |= !landmine.IsTarget(m_ActivePlayer);
        }
        enabled = available;

        if (!enabled) return;

        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();

        // 地雷只能被消掉
        if (data == null || data.orbList == null || data.orbList.Count <= 0)
        {
            return;
        }

        bool isUsed = false;
        foreach (var o in data.orbList)
        {
            var landmine = o.GetComponentInChildren<Landmine>();
            if (landmine == null)
            {
                continue;
            }
            // Each orb carrying a mine is triggered against data.activePlayer with m_SubHealth as
            // damage, and isUsed records whether any fired.
            isUsed |= landmine.Trigger(data.activePlayer, m_SubHealth);
        }

        if (!isUsed)
        {
            return;
        }

        m_isActive = false;

        // The message appears once per check, however many mines fired.
        MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMsgWithTag("SkillLandmine", m_ActivePlayer, 1f);
    }

    /// <summary>
    /// The base round aging is not called, so the counters stay as armed and the skill's lifetime
    /// follows the mines through Check.
    /// </summary>
    public override void RoundEnd()
    {
        if (m_AvailableRound == 0)
        {
            m_isApplied = false;
        }
        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
    }
}
