/*
 * Grants a flat or ratio attack bonus, keyed by the buff id, to each setting's character while the
 * owner's health ratio is below a threshold, and removes those bonuses when the component is
 * disabled.
 */
using UnityEngine;

public class AddAtkAtLowHpBuff : BuffBase
{
		protected override void Active (SkillBase.Setting setting)
		{

	
		}
		protected override void Deactive (SkillBase skill)
		{

	
		}

	void OnDisable()
	{
		base.OnDisable();
		foreach (var _setting in _dataDict.Values)
		{
			if (_setting.affectValuesIsRatio)
				_setting.ownedCharacter.ResetAdditionalRatioAtk(_id);
			else
				_setting.ownedCharacter.ResetAdditionalAtk(_id);
		}
	}

	/// <summary>
	/// affectValues[0] is the health-ratio threshold and affectValues[1] is the bonus, taken as an
	/// absolute value. For example, 30 of 100 HP gives 0.3, which is below a threshold of 0.5, so a
	/// bonus of -20 adds 20. A bonus already registered under the id is not added again, and the
	/// message shows only when one was added.
	/// </summary>
	protected override void ExecOnce (SkillBase.CheckSkillData data)
	{
		bool _hasExtraAtk = false;

		var hpRatio = (float)_owner.m_CurrentHealthPoint / (float)_owner.m_GamePlayerInfo.maxHealthPoint;
		foreach (var _setting in _dataDict.Values)
		{
			if (_setting.affectValues.Count < 2)
			{
				Debug.LogWarning("增加攻擊力技能沒有設定值 !");
				continue;
			}

			if (hpRatio >= _setting.affectValues[0])
			{
				_setting.skill.Reset();
				continue;
			}

			int _addAtk = (int)Mathf.Abs(_setting.affectValues[1]);
			if (_setting.affectValuesIsRatio)
			{
				if (_setting.ownedCharacter.GetRatioAdditionalAtk(_id) <= 0)
				{
					_hasExtraAtk = true;
					_setting.ownedCharacter.AddRatioAdditionalAtk(_id, _addAtk);
				}
			}
			else
			{
				if (_setting.ownedCharacter.GetAdditionalAtk(_id) <= 0)
				{
					_hasExtraAtk = true;
					_setting.ownedCharacter.AddAdditionalAtk(_id, _addAtk);
				}
			}
		}
		if (_hasExtraAtk)
		{
			ShowMessage("SkillCharge");
		}
	}
}
