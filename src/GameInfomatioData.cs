/*
 * Serializable record of one game entry: numeric ID, name, owner and the owner's SNS ID, orb type,
 * a main and four sub character IDs, and the owner's item and dice.
 */
using UnityEngine;

[System.Serializable]
public class GameInfomatioData
{
	public int  m_ID ;
	public string m_Name ;
	public string m_Owner ;
	public string m_OrbType ;
	public string m_MainCharacterID ;
	public string m_SubCharacterIDOne ;
	public string m_SubCharacterIDTwo ;
	public string m_SubCharacterIDThr ;
	public string m_SubCharacterIDFou ;
	public string m_OwnerSnsID ;
	public string m_OwnerItem ;
	public string m_OwnerDice ;
}
