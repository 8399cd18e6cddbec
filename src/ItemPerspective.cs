/*
 * Item skill that reveals a number of still-covered orbs for a time. When Check fires, it collects
 * covered orbs that are not yet transparent, shuffles them and takes up to m_Amount of them. For
 * the human player those orbs become transparent; for the other side the AI process is told
 * instead. Update counts m_TimeCount down from m_ActiveTime and restores the orbs when it runs
 * out, and RoundEnd restores them once the round window closes during the owner's turn.
 */
using UnityEngine;

public class ItemPerspective : SkillBase
{
    // 투시 개수
    public int m_Amount;
    // 발동시간
    public float m_ActiveTime;
    // 시간 카운트
    private float m_TimeCount;
    // 무장해제 체크
    private bool m_isPerspective;
    // 오브 리스트
    private System.Collections.Generic.List<OrbSE> m_OrbList = new System.Collections.Generic.List<OrbSE>();
    // 투시한 오브 리스트
    private System.Collections.Generic.List<OrbSE> m_PrespectiveList = new System.Collections.Generic.List<OrbSE>();
	
	/// <summary>
	/// Counters start empty, and the active round is taken from the stage's current round.
	/// </summary>
	void Start () {
        m_ActivePlayer = gameObject.GetComponentInParent<PlayerCharacter>();
        m_ActiveRound = MonoSingleton<StageManager>.Instance.m_StageData.GetNowRound();
        m_AvailableRound = 0;
        m_CountInRound = 0;
        m_WaitActiveRound = 0;
        m_TimeCount = 0.0f;
        m_isValid = false;
        m_isApplied = false;
        m_isActive = false;
        m_isPerspective = false;
    }
	void Update () {
	    // An m_ActiveTime of -1 turns the timer off, which leaves the restore to RoundEnd.
	    if(m_ActiveTime != -1.0f)
        {
            // 발동시간 차감
            if(m_TimeCount > 0.0f)
            {
                m_TimeCount -= Time.deltaTime;
            }
            else if(m_isPerspective == true)
            {
                foreach (var orb in m_PrespectiveList)
                {
                    if (orb && orb.CurrentState == OrbSE.OrbStateList.Covered)
                    {
                        // Only the human player's reveal is visual, so only it is undone on the
                        // orbs themselves; for the other side the AI process clears its reveal.
                        if(m_ActivePlayer == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer())
                        {
                            orb.BeUnTransparent();
                        }
                        else if(MonoSingleton<StageManager>.Instance.m_AIProcess)
                        {
                            MonoSingleton<StageManager>.Instance.m_AIProcess.ClearPerspectiveOrb();
                        }
                    }
                }
                m_PrespectiveList.Clear();
                m_isPerspective = false;
            }
        }
	}

    public override void Active(SkillTriggerTiming timing)
    {
        // Runs only for the configured trigger timing. _call is captured before m_isApplied is
        // set, so only the first application of a RoundStart skill runs Check from here.
        if (timing == m_TriggerTiming)
        {
            SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);
            bool _call = false;

            if (!m_isApplied && m_ActiveTiming == SkillActiveTiming.RoundStart) { _call = true; }
            
            m_isApplied = true;

            if (_call) { Check(SkillActiveTiming.RoundStart); }
        }
    }

    public override void Check(SkillActiveTiming timing)
    {
        // 발동 체크 코루틴
        StartCoroutine(ActiveSkillInSeconds(m_DelayTime));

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
            m_isActive = false;

            // 텍스트 출력
            MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMessage(
                LanguageParser.GetText("ItemPerspective"), m_ActivePlayer, 1.0f);
            
            OrbSE[] _OrbArray = MonoSingleton<StageManager>.Instance.m_StageData.GetOrbManager().m_OrbAry;

            m_OrbList.Clear();

            // 오브 리스트 저장
            foreach (OrbSE _Orb in _OrbArray)
            {
                // Orbs that are already transparent are left out, so a reveal does not pick the
                // same visible orb twice.
                if (_Orb.CurrentState == OrbSE.OrbStateList.Covered && _Orb.IsTransparent() == false)
                {
                    m_OrbList.Add(_Orb);
                }
            }


            // _Index becomes the smaller of m_Amount and the candidate count: with m_Amount 3 and
            // 5 candidates it is 3, and with 2 candidates it is 2.
            int _Index = m_Amount;

            // 오브 남은 숫자가 0 일때
            if (m_OrbList.Count == 0)
            {
                // With no candidates, Check returns here, so the timer is not set and base.Check
                // is not called.
                return;
            }

            // 오브 리스트 숫자보다 발동 숫자가 크면
            if(m_OrbList.Count < m_Amount)
            {
                _Index = m_OrbList.Count;
            }

            // 오브 리스트 랜덤하게 섞기
            for (int i = 0; i < m_OrbList.Count; i++)
            {
                OrbSE _Temp = m_OrbList[i];
                int randomIndex = Random.Range(i, m_OrbList.Count);
                m_OrbList[i] = m_OrbList[randomIndex];
                m_OrbList[randomIndex] = _Temp;
            }

            // 발동시간 설정
            m_TimeCount = m_ActiveTime;
            // The list is appended to, not cleared, so orbs from an earlier reveal that are still
            // in it are restored together with these.
            m_isPerspective = true;

            // 투시 시작
            for (int i = 0; i < _Index; i++)
            {
                if (m_ActivePlayer == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer())
                {
                    m_OrbList[i].BeTransparent();
                }
                else if (MonoSingleton<StageManager>.Instance.m_AIProcess)
                {
                    MonoSingleton<StageManager>.Instance.m_AIProcess.SetPerspectiveOrb(m_OrbList[i]);
                }
                m_PrespectiveList.Add(m_OrbList[i]);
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
        // Advances the round counters by reference. When no available rounds remain, m_isApplied
        // is cleared so that a later Active applies the skill afresh.
        RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);

        if (m_AvailableRound == 0)
        {
            m_isApplied = false;
        }

        // 유효 턴
        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);

        if(m_isValid == false)
        {
            MonoSingleton<StageManager>.Instance.m_EffectProcess.StopItemMessage(m_ActivePlayer);
            // 정지시킨 오브 원상복귀
            if(m_isPerspective == true)
            {
                if((m_ActivePlayer == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer()
                    && MonoSingleton<StageManager>.Instance.m_StageData.IsPlayerTurn() == true)
                    || (m_ActivePlayer == MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy()
                    && MonoSingleton<StageManager>.Instance.m_StageData.IsEnemyTurn() == true))
                {

                    foreach (var orb in m_PrespectiveList)
                    {
                        if (orb && orb.CurrentState == OrbSE.OrbStateList.Covered)
                        {
                            if (m_ActivePlayer == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer())
                            {
                                orb.BeUnTransparent();
                            }
                            else if (MonoSingleton<StageManager>.Instance.m_AIProcess)
                            {
                                MonoSingleton<StageManager>.Instance.m_AIProcess.ClearPerspectiveOrb();
                            }
                        }
                    }
                    m_PrespectiveList.Clear();
                    m_isPerspective = false;
                }
            }
        }
    }
}
