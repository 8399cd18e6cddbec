/*
 * Basic attack skill. In a battle stage it picks the attack action from the first letter of the
 * owner character's name: H for the summoner attack through its PlayerCharacter, M or R for the
 * monster attack, and B for the boss attack. It then plays every configured effect that has an
 * effect object. Check starts a delay coroutine without waiting for it and defers to the base
 * class.
 */
using UnityEngine;

public class NormalAttack : SkillBase
{
	// Use this for initialization
	void Start () {
        m_OwnedCharacter = gameObject.GetComponentInParent<Character>();
    }

    public override void Active(SkillTriggerTiming timing)
    {
        // 스크립트 경로가 배틀중일 경우
        if (MonoSingleton<StageManager>.Instance.IsBattleStage())
        {
            var _playerCharacter = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();
            // Needs a non-empty name. Any other letter plays no action, though the effects still
            // play.
            string text = m_OwnedCharacter.name.Substring(0, 1);

            // 소환사 공격
            if (text.Equals("H"))
            {
                MonoSingleton<StageManager>.Instance.m_ActionProcess.PlayNormalAttack(_playerCharacter);
            }
            // 몬스터 공격
            else if (text.Equals("M") || text.Equals("R"))
            {
                MonoSingleton<StageManager>.Instance.m_ActionProcess.PlayMonsterAttack(m_OwnedCharacter);
            }
            // 보스 공격
            else if (text.Equals("B"))
            {
                MonoSingleton<StageManager>.Instance.m_ActionProcess.PlayBossNormalAttack(m_OwnedCharacter);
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

    // 발동 시간
    private System.Collections.IEnumerator ActiveSkillInSeconds(float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
    }
}
