/*
 * Stores a character's special ability values as a serializable list of id/value pairs, one entry
 * per AbilityID flag. The read-only properties look each id up through GetSetting and return 0
 * when no entry exists. The + and - operators build a new instance entry by entry and leave their
 * operands unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 特殊能力值, 可於遊戲中任意存取.
/// </summary>
[System.Serializable]
public class AbilitySetting
{
	/// <summary>
	/// Each member is a distinct bit, so id can report every present ability as one combined mask;
	/// None is zero and matches no bit.
	/// </summary>
	public enum AbilityID
	{
		None			= 0,		// 控制確認旗標用
		HP				= 1 << 0,	// 生命
		ATK				= 1 << 1,	// 攻擊
		POISION_ATK		= 1 << 2,	// 毒攻
		BURN_ATK		= 1 << 3,	// 燃燒
		CHARGE_ATK_LIMIT= 1 << 4,	// 攻擊威力限界
		HEALING			= 1 << 5,	// 回復力度
		REVIVING_HEALING= 1 << 6,	// 復活回復力度
	}
	
	[System.Serializable]
	public class AbilitySettingData
	{
		public AbilityID id;
		public int value;
	}
	
	[SerializeField]
	List<AbilitySettingData> valuesList = new List<AbilitySettingData>();
	
	/// <summary>
	/// ORs the ids of all entries. An HP entry plus an ATK entry gives HP|ATK, value 3, and an
	/// empty list gives None.
	/// </summary>
	public AbilityID id
	{
		get
		{
			AbilityID ret = AbilityID.None;
			foreach(AbilitySettingData d in valuesList)
			{
				ret |= d.id;
			}
			ret ^= AbilityID.None;
			
			return ret;
		}
	}
	
	/// <summary>
	/// Linear search that returns the first entry with a matching id, so a duplicate id is
	/// shadowed. With create set, a new entry is appended and returned; otherwise a miss returns
	/// null.
	/// </summary>
	AbilitySettingData GetSetting(AbilityID id, bool create = false)
	{
		foreach(var d in valuesList) 
		{
			if (d.id == id) 
				return d;
		}
		
		if (create) {
			var ret = new AbilitySettingData();
			ret.id = this.id;
			valuesList.Add(ret);
			return ret;
		}
		
		return null;
	}
	
	/// <summary> 生命 </summary>
	public int hp
	{
		get
		{
			var d = GetSetting(AbilityID.HP);
			return d != null ? d.value : 0;
		}
	}
	
	/// <summary> 攻擊 </summary>
	public int atk
	{
		get
		{
			var d = GetSetting(AbilityID.ATK);
			return d != null ? d.value : 0;
		}
	}
	
	/// <summary> 毒攻 </summary>
	public int poisionAtk
	{
		get
		{
			var d = GetSetting(AbilityID.POISION_ATK);
			return d != null ? d.value : 0;
		}
	}
	
	/// <summary> 燃燒 </summary>
	public int burnAtk
	{
		get
		{
			var d = GetSetting(AbilityID.BURN_ATK);
			return d != null ? d.value : 0;
		}
	}
	
	/// <summary> 攻擊威力限界 </summary>
	public int chargeAtkLimit
	{
		get
		{
			var d = GetSetting(AbilityID.CHARGE_ATK_LIMIT);
			return d != null ? d.value : 0;
		}
	}
	
	/// <summary> 回復力度 </summary>
	public int healing
	{
		get
		{
			var d = GetSetting(AbilityID.HEALING);
			return d != null ? d.value : 0;
		}
	}
	
	/// <summary> 復活回復力度 </summary>
	public int reviveHealing
	{
		get
		{
			var d = GetSetting(AbilityID.REVIVING_HEALING);
			return d != null ? d.value : 0;
		}
	}
	
	/// <summary>
	/// Walks every declared AbilityID except None and stores a sum only for ids found in at least
	/// one operand, with a missing side counting as 0. Both operands must be non-null. Example: A
	/// has HP 10 and B has HP 3 and ATK 5, giving HP 13 and ATK 5.
	/// </summary>
	public static AbilitySetting operator+(AbilitySetting _abilityA, AbilitySetting _abilityB)
	{
		AbilitySetting sumValues = new AbilitySetting();
		
		Array abilityAry = Enum.GetValues(typeof(AbilityID));
		foreach(AbilityID id in abilityAry)
		{
			if (id == AbilityID.None)
				continue;
			
			var d1 = _abilityA.GetSetting(id);
			var d2 = _abilityB.GetSetting(id);
			
			if (d1 == null && d2 == null)
				continue;
			
			
			var d = sumValues.GetSetting(id, true);
			
			d.id = id;
			d.value = (d1 != null ? d1.value : 0) + (d2 != null ? d2.value : 0);
		}
		
		return sumValues;
	}
	
	/// <summary>
	/// Same walk as operator+, but subtracting. With the example above the result is HP 7 and ATK
	/// -5, since the missing ATK in A counts as 0.
	/// </summary>
	public static AbilitySetting operator-(AbilitySetting _abilityA, AbilitySetting _abilityB)
	{
		AbilitySetting subValues = new AbilitySetting();
		
		Array abilityAry = Enum.GetValues(typeof(AbilityID));
		foreach(AbilityID id in abilityAry)
		{
			if (id == AbilityID.None)
				continue;
			
			var d1 = _abilityA.GetSetting(id);
			var d2 = _abilityB.GetSetting(id);
			
			if (d1 == null && d2 == null)
				continue;
			
			
			var d = subValues.GetSetting(id, true);
			
			d.id = id;
			d.value = (d1 != null ? d1.value : 0) - (d2 != null ? d2.value : 0);
		}
		
		return subValues;
	}
}
