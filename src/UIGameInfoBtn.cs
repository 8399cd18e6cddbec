/*
 * Room entry button. It shows the room's id, distance and name, and on click asks the lobby stage
 * to join that room; m_GameInfoData must be set before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameInfoBtn : MonoBehaviour {

	[Header("Runtime Ref")]
	public Packet.room m_GameInfoData;

	[Header("Editor Ref")]
        public Button m_ButtonComponent;
        public Text m_GameTitleTextComponent;

	void Start()
	{
		m_GameTitleTextComponent.text = m_GameInfoData.id.ToString() + " " + m_GameInfoData.distance + "\n" + m_GameInfoData.name;
	}

	public void JoinGame()
	{
		MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToMatchRoomFromBrowseGameList(m_GameInfoData);
	}

}
