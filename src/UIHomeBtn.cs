/*
 * Button handlers that return to the lobby stage through StageManager. BackToMainWithoutAdditive
 * passes false to ChangeStage, and BackToMain passes true.
 */
using UnityEngine;

public class UIHomeBtn : MonoBehaviour {
	
	UILobby m_UILobby;
	LobbyStage m_LobbyStage;
	
	void Start () {
		m_UILobby = MonoSingleton<UIManager>.Instance.m_UILobby;
		m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
	}
	
	public void BackToMainWithoutAdditive(){
		MonoSingleton<StageManager>.Instance.ChangeStage(StageManager.StageList.LobbyStage, false);
	}
	
	public void BackToMain(){
		// The stage changes only when Start found no LobbyStage.
		if(m_LobbyStage != null){
		}else{
			MonoSingleton<StageManager>.Instance.ChangeStage(StageManager.StageList.LobbyStage, true);
		}
	}
}
