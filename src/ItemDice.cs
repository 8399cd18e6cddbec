/*
 * A skill that, when activated, asks the stage to run a dice roll and marks a dice item as used in
 * the stage data. Its round bookkeeping follows the same path as the heal item. Active records the
 * trigger and may run Check at once for RoundStart, Check tests validity and activation, and
 * RoundEnd advances the counters.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
public class ItemDice : SkillBase {
	public int m_DiceMin;
	public int m_DiceMax;
	void Start () {
		this.m_ActivePlayer = base.gameObject.GetComponentInParent<PlayerCharacter>();
		this.m_ActiveRound = MonoSingleton<StageManager>.Instance.m_StageData.GetNowRound();
		this.m_AvailableRound = 0f;
		this.m_CountInRound = 0;
		this.m_WaitActiveRound = 0f;
		this.m_isValid = false;
		this.m_isApplied = false;
		this.m_isActive = false;
	}

	public override void Active(SkillTriggerTiming timing)
	{
		if(timing != this.m_TriggerTiming)
		{
			return;
		}

		SkillActive(ref this.m_AvailableRound, ref this.m_CountInRound, ref this.m_WaitActiveRound, ref this.m_ActiveRound, this.m_isApplied);

		bool autoCheck = false;
		// The immediate check runs only on the first application since m_isApplied was last
		// cleared.
		if (!this.m_isApplied && this.m_ActiveTiming == SkillActiveTiming.RoundStart)
		{
			autoCheck = true;
		}

		this.m_isApplied = true;

		if (autoCheck)
		{
			Check(SkillActiveTiming.RoundStart);
		}

		return;
	}
	public override void Check(SkillActiveTiming timing)
	{
		// Starting the wait does not delay the code that follows in this call.
		base.StartCoroutine(this.SkillWaitSeconds(this.m_DelayTime));
		this.m_ActivePlayer = base.gameObject.GetComponentInParent<PlayerCharacter>();
		
		if(timing == this.m_ActiveTiming)
		{
			this.m_isValid = IsValid(this.m_WaitActiveRound, this.m_AvailableRound);
			if(this.m_isValid)
			{
				this.m_isActive = IsActive(ref this.m_CountInRound);
			}
		}

		if(this.m_isActive)
		{
			this.m_isActive = false;
			// Only the local player's activation requests the dice roll, while the dice-item flag
			// is set for either side.
			if(this.m_ActivePlayer == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer())
			{
				MonoSingleton<StageManager>.Instance.m_BattleEventProc.RequestDice();
			}
			MonoSingleton<StageManager>.Instance.m_StageData.SetUseDiceItem(true);
		}
        
        base.Check(timing);

    }
    
    private IEnumerator SkillWaitSeconds(float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
        yield break;
    }
    public override void RoundEnd()
    {
        RoundEnd(ref this.m_ActiveRound, ref this.m_WaitActiveRound, ref this.m_AvailableRound, ref this.m_CountInRound);
        
        // Clearing m_isApplied lets the next Active run the immediate RoundStart check again.
        if(this.m_AvailableRound == 0f)
        {
            this.m_isApplied = false;
        }
        this.m_isValid = IsValid(this.m_WaitActiveRound, this.m_AvailableRound);
    }
}
