/*
 * Gives the owner a percentage chance to dodge listed skills. One roll per attack decides both
 * isHit and whether AdjustDmg zeroes the damage, and AttackEnd or AttackMiss rolls again for the
 * next attack.
 */
using UnityEngine;

public class AvoidNormalAttackBuff : BuffBase
{
	/// <summary>
	/// Current roll, from 0 to 99; -1 means no roll has been made yet.
	/// </summary>
	int _randomValue = -1;

	/// <summary>
	/// Fixed seed 1000, so every instance produces the same sequence of rolls.
	/// </summary>
	System.Random _rand;

	int randValue
	{
		get
		{
			if (_rand == null)
				_rand = new System.Random(1000);

			return _rand.Next(0, 100);
		}
	}

	void Awake()
	{
		base.Awake();
		if (_rand == null)
			_rand = new System.Random(1000);
	}

	void OnEnable()
	{
		base.OnEnable();
		if (_effect(1) != null)
		{
			_effect(1).gameObject.transform.SetParent(_modelCache.transform);
			_effect(1).gameObject.transform.localPosition = Vector3.zero;
			_effect(1).gameObject.transform.localRotation = Quaternion.identity;
		}
	}

	protected override void ExecOnce(SkillBase.CheckSkillData data)
	{
		if (!this.enabled || !_setting.skillIdList.Contains(data.skillID) || data.targetPlayer != _owner)
			return;

		if (_effect(1) != null)
		{
			// Switching the effect off and then on restarts it.
			_effect(1).SetActive(false);
			_effect(1).SetActive(true);
		}
	}

	public override void AdjustDmg(SkillID id, ref int dmg)
	{
		if (!this.enabled || _setting.skillIdList == null || !_setting.skillIdList.Contains(id))
			return;

		if (_setting.affectValues.Count <= 0)
		{
			Debug.Log("警告 ! 物理迴避技能沒有設定迴避機率 !");
			return;
		}

		if (_randomValue >= _setting.affectValues[0])
			return;
      
		dmg = 0;
	}

	public override bool isHit
    {
        get
        {
            if (!this.enabled || _setting.affectValues.Count <= 0)
				return true;
			
            if (_randomValue < 0)
				_randomValue = randValue;
			
            // With affectValues[0] at 30, a roll of 17 is a dodge and a roll of 45 is a hit.
            return _randomValue >= _setting.affectValues[0];
        }
    }

	public override void AttackEnd()
	{
		_randomValue = randValue;
	}

	public override void AttackMiss()
	{
		_randomValue = randValue;
	}
}
