/*
 * Stores character parameters in a ScriptableObject as a string key list next to a list of rarity,
 * health, attack, speed and bound hero entries.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CharacterParameter
{
	public int m_Rarity;
	public int m_HealthPoint;
	public int m_AttackPoint;
	public string m_SpeedPoint;
	public string m_BindHeroID;
}

[System.Serializable]
public class CharacterParameterCollection : ScriptableObject{
	
	public List<string> m_CharacterParameterKeyList = new List<string>();
	public List<CharacterParameter>  m_CharacterParameterList = new List<CharacterParameter> ();
}
