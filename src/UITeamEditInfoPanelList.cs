/*
 * Sets up one pet info card per array slot for a team. Each card gets the team, its slot index as
 * pet index and the edit panel before its Initial is called, since Initial reads them.
 */
using UnityEngine;
using Packet;

public class UITeamEditInfoPanelList : MonoBehaviour
{
	[Header("Editor Ref.")]
	public UITeamEditInfoPanel[]	m_UITeamEditInfoPanelAry;
	public Animator					m_PanelAnimator;

	[Header("Runtime Ref.")]
	public UITeamEditPanel			m_UITeamEditPanel;
	public team						m_PresentTeam;

	public void Initial()
	{
		for(int i = 0; i < m_UITeamEditInfoPanelAry.Length; i ++)
		{
			m_UITeamEditInfoPanelAry[i].m_PresentTeam			= m_PresentTeam;
			m_UITeamEditInfoPanelAry[i].m_PetIndex				= i;
			m_UITeamEditInfoPanelAry[i].m_UITeamEditPanel		= m_UITeamEditPanel;

			m_UITeamEditInfoPanelAry[i].Initial();
		}
	}
}
