/*
 * Scrolls a carousel of team boats: a scroll value becomes the list's x position, boats past 15
 * world units on either side are moved 45 units to the other end, and each boat is given the owned
 * team its place maps to.
 */
using UnityEngine;
using Packet;

public class UITeamBoatList : MonoBehaviour
{
	[Header("Runtime Ref.")]
	public Player		m_Player;
	public UITeamBoat	m_CurrentDisplayTeamBoat;

	[Header("Editor Ref.")]
	public UITeamBoat[]	m_UITeamBoatAry;
	public Sprite[]		m_BoatNumSpriteAry;

	void Awake()
	{
		m_Player			= MonoSingleton<Player>.Instance;
	}

	void OnEnable()
	{
		RefreshTeamBoatPos();
		RefreshCurrentDisplayTeamBoat();
		RefreshTeamBoatPresentTeam();
	}

	public void SetBoatListPosition(float _TgtPositionX)
	{
		transform.position			= new Vector3(_TgtPositionX / 85.5f, -0.15f, -2f);
		RefreshTeamBoatPos();
		RefreshCurrentDisplayTeamBoat();
	}

	void RefreshTeamBoatPos()
	{
		for(int i = 0; i < m_UITeamBoatAry.Length; i ++)
		{
			Vector3 _TgtPosition	 = m_UITeamBoatAry[i].transform.position;

			if(_TgtPosition.x > 15f)
				m_UITeamBoatAry[i].transform.localPosition		-= new Vector3(45f, 0f, 0f);

			if(m_UITeamBoatAry[i].transform.position.x < -15f)
				m_UITeamBoatAry[i].transform.localPosition		+= new Vector3(45f, 0f, 0f);
		}
	}
				
	void RefreshCurrentDisplayTeamBoat()
	{
		// Every 15 units of leftward travel steps one boat. For example, x = -30 gives index 2,
		// modulo the array length.
		m_CurrentDisplayTeamBoat	= m_UITeamBoatAry[Mathf.RoundToInt(transform.position.x / -15f) % m_UITeamBoatAry.Length];
	}

	public void RefreshTeamBoatPresentTeam()
	{
		int _TgtIndex;

		for(int i = 0; i < m_UITeamBoatAry.Length; i ++)
		{
			// Counts 45-unit turns past boat i's slot. With 3 boats and x = -45, boat 0 gets 0 + 3
			// × 1, which is team 3.
			_TgtIndex = i + m_UITeamBoatAry.Length * Mathf.RoundToInt((transform.position.x + 15f * i) / -45f);

			if(_TgtIndex >= 0 && _TgtIndex < MonoSingleton<Player>.Instance.m_LocalData.m_OwnedTeam.Count)
			{
				m_UITeamBoatAry[i].SetTeam(MonoSingleton<Player>.Instance.m_LocalData.m_OwnedTeam[_TgtIndex]);
				m_UITeamBoatAry[i].m_BoatNumSpriteRenderer.sprite = m_BoatNumSpriteAry[_TgtIndex + 1];
			}
			else
				m_UITeamBoatAry[i].SetTeam(null);
		}
	}
}
