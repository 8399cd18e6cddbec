/*
 * Finishing-attack skill. In a battle stage it clears the stage's turn-orb flag, then plays the
 * summoner last attack through the owner's PlayerCharacter when the owner character's name starts
 * with H, or the boss last attack when it starts with B. It then plays every configured effect
 * that has an effect object. Check starts a delay coroutine without waiting for it and then defers
 * to the base class.
 */
using UnityEngine;
using System.Collections;

public class LastAttack : SkillBase
{
    // Use this for initialization
    void Start()
    {
        m_OwnedCharacter = gameObject.GetComponentInParent<Character>();
    }

    public override void Active(SkillTriggerTiming timing)
    {
        // 스크립트 경로가 배틀중일 경우
        if (MonoSingleton<StageManager>.Instance.IsBattleStage())
        {
            var _playerCharacter = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();
            MonoSingleton<StageManager>.Instance.m_StageData.SetTurnOrbFlag(false);

            // 첫번째 문자 체크(B =보스, H = 소환사)
            string text = m_OwnedCharacter.name.Substring(0, 1);
            // 소환사 라스트 어택
            if (text.Equals("H"))
            {
                MonoSingleton<StageManager>.Instance.m_ActionProcess.PlayLastAttack(_playerCharacter);
            }
            // 보스 라스트 어택
            else if (text.Equals("B"))
            {
                MonoSingleton<StageManager>.Instance.m_ActionProcess.PlayBossLastAttack(m_OwnedCharacter);
            }

            for (int i = 0; i < FXPrefab.Length; i++)
            {
                if (FXPrefab[i].effectObj)
                {
                    MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayEffect(FXPrefab[i], m_OwnedCharacter);
                }
            }
        }
    }

    // 발동조건 체크
    public override void Check(SkillActiveTiming timing)
    {
        // 발동 체크 코루틴
        StartCoroutine(ActiveSkillInSeconds(m_DelayTime));

        base.Check(timing);
    }

    // 발동시간 함수
    private IEnumerator ActiveSkillInSeconds(float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
    }
}
