/*
 * Shows game rooms as buttons. Initial reads the room entries in DataCenter's shared list and
 * creates one button per entry under the grid. Disabling the panel destroys those buttons and
 * clears that list. While the panel is active, an escape press returns to match-mode selection
 * once the lobby's page transition is complete.
 */
using UnityEngine;

public class UIGameListPanel : MonoBehaviour {
	
	[Header("Runtime Ref")]
	public DataCenter m_DataCenter;
	public LobbyStage m_LobbyStage;
	[Header("Editor Ref")]
	public Transform m_GameBtnGridTransform;
	public UIGameInfoBtn m_GameInfoBtnPrefab;
	
	/// <summary>
	/// Starts true, so escape is ignored until Initial runs. GoToSelectMode sets it again so that
	/// later escape presses don't repeat the phase change.
	/// </summary>
	private bool m_isBackToPrePhase = true;

	void OnDisable(){
		ReleaseAllBtn();
	}
	
	void Update(){
		if(MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete() && !m_isBackToPrePhase){
			if(MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape()){
				GoToSelectMode();
			}
		}
	}
	
	private void ReleaseAllBtn(){
		foreach(Transform i in m_GameBtnGridTransform){
			Destroy(i.gameObject);
		}
		m_DataCenter.m_GameInfoDataList.Clear();
	}
	
	public void Initial(){
		m_isBackToPrePhase = false;
		m_DataCenter = MonoSingleton<DataCenter>.Instance;
		if(m_LobbyStage == null){
			m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
		}
		foreach(Packet.room i in m_DataCenter.m_GameInfoDataList){
			UIGameInfoBtn _TempButton = Instantiate(m_GameInfoBtnPrefab) as UIGameInfoBtn;
			_TempButton.m_GameInfoData = i;
			_TempButton.transform.SetParent(m_GameBtnGridTransform);
			_TempButton.transform.localPosition = Vector3.zero;
			_TempButton.transform.localScale = Vector3.one;
		}
	}
	
	public void GoToSelectMode(){
		m_isBackToPrePhase = true;
		m_LobbyStage.ChangePhaseToSelectMatchModeFromBrowseGameList();
	}
	public void GoToMainMenu(){
		m_LobbyStage.ChangePhaseToMainMenuFromBrowseGameList();
	}
}
