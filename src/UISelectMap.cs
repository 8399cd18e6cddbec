/*
 * Shows one world's stage map in the lobby and keeps its two layers in step. Initial instantiates
 * the chapter map prefab, puts its first child (the scrollable button layer) under the scroll
 * dummy and its second child (the scene layer) under the lobby story panel, then unlocks and
 * centres stage buttons from the player's stage records. The first time a world ID is enabled, a
 * coroutine plays its story animation before the map is usable. Update refreshes the
 * remaining-time label and, only in the BrowseMap phase, routes escape clicks. MoveSceneMapUI
 * projects positions through both cameras so scene and UI stay aligned, and ReleaseMapResources
 * tears everything down.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;

public class UISelectMap : MonoBehaviour {

	[Header("Runtime Ref")]
	public Player m_Player;
	public LobbyStage m_LobbyStage;
	public SocketNetManager m_SocketNetManeger;
	public DataCenter m_DataCenter;
	public LobbySceneRoot m_LobbySceneRoot;
	public GameObject WorldUIRoot;
	public GameObject WorldSceneUIRoot;
	public UIWorldRoot m_UIWorldRoot;
	public GameObject m_StoryShowObj;

	[Header("Runtime 參數")]
	public string m_WorldID;
	public bool m_PlayGoToNextWorld;
	public long m_FinfishTime = -1;
	
	[Header("Editor Ref")]
	public Transform m_ScrollMapDummy;
	public Camera m_UILobbyCam;
	public UIFBIcon PlayerIconPrefab;
	public GameObject m_StroyShowDummy;
	public UIStagePrizeWindow m_UIStagePrizeWindow;
	public Text m_RemainTimeText;

	[Header("Editor Param.")]
	[Tooltip("是否開啟所有關卡 Default = False")]
	public bool m_EnableAllStage = false;
	[HideInInspector]
	public StageSetting m_StageSetting;
	private bool m_isInStoryAnim = false;
	private GameObject m_MapObj;
	private bool m_isMoveDummyComplete;
	/// <summary>
	/// Starts at DateTime.MaxValue, so until Initial copies the finish time in, GetTimeSpan sees a
	/// huge positive span and shows a day count.
	/// </summary>
	private DateTime m_TargetDateCache = DateTime.MaxValue;
	private DateTime m_TargetDate{
		get{
			return m_TargetDateCache;
		}
		set{
			m_TargetDateCache = value;
		}
	}
	
	/// <summary>
	/// m_WorldID must already be set in the inspector here, because StageSetting is loaded from it
	/// and OnEnable parses it with int.Parse, which throws on non-numeric text.
	/// </summary>
	void Awake(){
		m_Player = MonoSingleton<Player>.Instance;
		m_SocketNetManeger = MonoSingleton<SocketNetManager>.Instance;
		m_LobbySceneRoot = MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot;
		m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
		m_StageSetting = StageSetting.Load(m_WorldID);
	}

	void OnEnable(){
		m_isInStoryAnim = false;
		m_UIStagePrizeWindow.m_StageSetting = m_StageSetting;
		int id = int.Parse(m_WorldID);
		// The ID is added right away, not when the story ends, so disabling mid-story will not
		// replay it on the next enable.
		if(!m_Player.m_LocalData.m_OpenedWorldList.Contains(id)){
			m_isInStoryAnim = true;
			StartCoroutine(WaitStoryPlay());
			m_Player.m_LocalData.m_OpenedWorldList.Add(id);
		}
	}

	IEnumerator WaitStoryPlay(){
		//讓Loading正常執行則卡個0.7s吧w
		yield return new WaitForSeconds(0.7f);
		// For world ID "3" the path is "Chapter/Chapter03/StoryImage_03"; the "0" is fixed text,
		// so ID "12" gives "Chapter012".
		m_StoryShowObj = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Chapter/Chapter0" + m_WorldID + "/StoryImage_0" + m_WorldID)) as GameObject;
		RectTransform rect = m_StoryShowObj.GetComponent<RectTransform>();
		m_StoryShowObj.transform.SetParent(m_StroyShowDummy.transform);
		m_StoryShowObj.gameObject.SetActive(true);
		Animator _PlayeringAnimator = m_StoryShowObj.GetComponent<Animator>();
		rect.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		rect.localPosition = new Vector3(0f, 0f, -100f);
		rect.sizeDelta = new Vector2(1280f, 0f);
		MonoSingleton<AudioManager>.Instance.BGMFlowVolumeSub();
		MonoSingleton<UIManager>.Instance.m_UILoading.LoadingScreenFadeOut();

		AudioSource _Audio = m_StoryShowObj.GetComponent<AudioSource>();
		if(m_Player.m_LocalData.m_IsMusicOn)
			_Audio.volume = 1f;  
		else
			_Audio.volume = 0f; 
		// Polls once per frame while layer 0 is in the "Story" state; when it leaves that state,
		// or is not in it at the first check, the story hides and the BGM volume is raised again.
		while(_PlayeringAnimator.GetCurrentAnimatorStateInfo(0).IsName("Story")){
			yield return null;
		}

		m_StoryShowObj.gameObject.SetActive(false);
		MonoSingleton<AudioManager>.Instance.BGMFlowVolumeUp();
		m_isInStoryAnim = false;
	}

	public bool IsInStroyAnim(){
		return m_isInStoryAnim;
	}

	void Update(){
		m_RemainTimeText.text = GetTimeSpan();
		if(MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete() && MonoSingleton<StageManager>.Instance.m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.BrowseMap){
			// The checks are ordered: a playing story takes the escape click first, then an open
			// prize window (only once its animator is ready), and only otherwise does escape
			// return to the main menu.
			if(m_isInStoryAnim){
				if(MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape()){
					m_StoryShowObj.gameObject.SetActive(false);
					MonoSingleton<AudioManager>.Instance.BGMFlowVolumeUp();
					m_isInStoryAnim = false;
				}		
			}else if(m_UIStagePrizeWindow.IsShowWindow()){
				if(m_UIStagePrizeWindow.IsAnimatorStateReady() && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape()){
					m_UIStagePrizeWindow.CloseWindow();
				}
			}else{
				if(MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape()){
					GoToMainMenu();
				}
			}
		}
	}

	/// <summary>
	/// Only the largest whole unit is shown and the rest is truncated: 1 day 5 hours gives the day
	/// count 1, 3 hours 20 minutes gives 3 hours, 45 minutes gives 45, and a past date gives 0
	/// minutes.
	/// </summary>
	public string GetTimeSpan(){
		TimeSpan EndTime = m_TargetDate - DateTime.UtcNow;
		if(EndTime.TotalSeconds > 0){
			if(EndTime.Days > 0){
				return LanguageParser.GetText("Remain" )+ " " + EndTime.Days.ToString() + LanguageParser.GetText("Day"); 
			}else if(EndTime.Hours > 0){
				return LanguageParser.GetText("Remain" )+ " " + EndTime.Hours.ToString() + LanguageParser.GetText("Hour");
			}else{
				return LanguageParser.GetText("Remain" )+ " " + EndTime.Minutes.ToString() + LanguageParser.GetText("Minute");
			}
		}else{
			return LanguageParser.GetText("Remain") + " 0" + LanguageParser.GetText("Minute");
		}
	}

	//Load地圖和初始化相關資料
	public void Initial(){
		// The prefab's child order matters: child 0 must hold UIWorldRoot and child 1 the scene
		// layer, or the lookups below bind the wrong objects.
		m_MapObj = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Chapter/Chapter0" + m_WorldID + "/StoryMap_0" + m_WorldID)) as GameObject;
		WorldUIRoot = m_MapObj.transform.GetChild(0).gameObject;
		WorldSceneUIRoot = m_MapObj.transform.GetChild(1).gameObject;
		m_Player = MonoSingleton<Player>.Instance;
		m_SocketNetManeger = MonoSingleton<SocketNetManager>.Instance;
		m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
		m_DataCenter = MonoSingleton<DataCenter>.Instance;
		m_UIWorldRoot = WorldUIRoot.GetComponent<UIWorldRoot>();

		if(m_LobbySceneRoot == null){
			m_LobbySceneRoot = MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot;
		}

		WorldUIRoot.transform.SetParent(m_ScrollMapDummy.transform);
		WorldUIRoot.transform.localScale = Vector3.one;
		WorldUIRoot.transform.localPosition = Vector3.zero;

		// The scene layer goes under the story panel's map root, which MoveSceneMapUI later
		// repositions to follow the scroll dummy.
		WorldSceneUIRoot.transform.SetParent(MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_StoryPanel.m_MapRootTransform);
		WorldSceneUIRoot.transform.localPosition = Vector3.zero;
		WorldSceneUIRoot.transform.localScale = Vector3.one;

		IniPlayerIcon();

		if(m_SocketNetManeger.m_IsConnected){
			if(MonoSingleton<DataCenter>.Instance.m_FriendDataList.Count > 0){
				IniFriendsIcon();
			}
		}
		m_TargetDate = MonoSingleton<DataCenter>.Instance.m_SingleStageData.FinishTime;
	}

	//在正確的位置Load Player Icon
	private void IniPlayerIcon(){
		UIWorldRoot mUIWorldRoot = WorldUIRoot.GetComponent<UIWorldRoot>();
		// Unlocks every button from index 1 up and focuses button 15, returning before any records
		// are read, so m_PassStage and the scroll centring are left untouched.
		if(m_EnableAllStage){
			for(int i=1; i < mUIWorldRoot.m_StageButtonAry.Length; i++){
				mUIWorldRoot.m_StageButtonAry[i].m_ButtonComponent.interactable = true;
			}
			mUIWorldRoot.m_StageButtonAry[15].EnableFocus();
			return;
		}
		int WorldNumID = int.Parse(m_WorldID);
		// Keeps records of this world only: map_id 1103005 gives (1103005 - 1100000) / 1000 = 3,
		// so it belongs to world 3.
		List<Packet.MapStage> MaplistData = m_Player.m_RemoteData.map_stage.FindAll(x => ((x.map_id - 1100000) / 1000) == WorldNumID);
		int _PassedStage = 0;
		foreach (Packet.MapStage mStage in MaplistData){
			if(mStage.map_score >= 5000)
				_PassedStage++;
		}
		// The extra one points at the next stage to play: 4 records with map_score of at least
		// 5000 unlock stages 1 to 5 and focus stage 5; the prize window gets the value before the
		// cap at 15.
		_PassedStage++;
		m_UIStagePrizeWindow.m_PassStage = _PassedStage;
		if(_PassedStage > 15){
			_PassedStage = 15;
		}

		// Buttons are indexed 1 to 15, so m_StageButtonAry needs at least 16 entries; index 0 is
		// never touched.
		for(int i=1;i <= 15; i++){
			if(i <= _PassedStage){
				mUIWorldRoot.m_StageButtonAry[i].m_ButtonComponent.interactable = true;
			}else{
				mUIWorldRoot.m_StageButtonAry[i].m_ButtonComponent.interactable = false;
			}
			mUIWorldRoot.m_StageButtonAry[i].DisableFocus();
			int StageNumID = IDConverter.GetNumericID(mUIWorldRoot.m_StageButtonAry[i].m_StageID);
			// Find yields null when the player has no record for that stage, so each button may
			// receive null data.
			Packet.MapStage StageData = MaplistData.Find(x => x.map_id == StageNumID);
			mUIWorldRoot.m_StageButtonAry[i].m_PlayerStageData = StageData;
		}
		mUIWorldRoot.m_StageButtonAry[_PassedStage].EnableFocus();
		MoveSceneMapUI(Vector2.zero);
		// Offsetting the dummy by the negative local position of the focused button brings that
		// button to the dummy's origin; the scene layer is then re-aligned by the following call.
		m_ScrollMapDummy.transform.localPosition = -1f * mUIWorldRoot.m_StageButtonAry[_PassedStage].m_RectTransform.localPosition;
		MoveSceneMapUI(Vector2.zero);
	}

	//讓背景的 static 往後移一點
	public void MoveScrollDummy(){
		ScrollRectMoveTypeElastic();
	}
	
	private Vector3 m_DummyPosition = Vector3.zero;
	
	/// <summary>
	/// Sets Elastic for 1 second, then Clamped; ScrollRectMoveTypeClamped stores the dummy position
	/// and zeroes it for 0.3 seconds before ScrollRectMoveEnd restores it. IsMoveScrollComplete
	/// stays false for that whole chain, and because Invoke uses method names as strings, renaming
	/// these methods silently breaks it.
	/// </summary>
	private void ScrollRectMoveTypeElastic(){
		ScrollRect _ScrollRect = GetComponent<ScrollRect>();
		_ScrollRect.movementType = ScrollRect.MovementType.Elastic;
		m_isMoveDummyComplete = false;
		base.Invoke("ScrollRectMoveTypeClamped",1f);
	}

	private void ScrollRectMoveTypeClamped(){
		ScrollRect _ScrollRect = GetComponent<ScrollRect>();
		_ScrollRect.movementType = ScrollRect.MovementType.Clamped;
		m_DummyPosition = m_ScrollMapDummy.transform.localPosition;
		m_ScrollMapDummy.transform.localPosition = Vector3.zero;

		base.Invoke("ScrollRectMoveEnd", 0.3f);
	}

	private void ScrollRectMoveEnd(){
		m_ScrollMapDummy.transform.localPosition = m_DummyPosition;
		m_isMoveDummyComplete = true;
	}

	public bool IsMoveScrollComplete(){
		if(m_isMoveDummyComplete){
			return true;
		}
		return false;
	}

	public void IniFriendsIcon(){
		UIWorldRoot mUIWorldRoot = WorldUIRoot.GetComponent<UIWorldRoot>();
		//Load Friends Stage Icon
		foreach(DataCenter.FriendData _Friend in m_DataCenter.m_FriendDataList){
			// m_ArrivalStageDic is keyed by world ID string and its value is used directly as the
			// stage button index, so it must be 1 to 15.
			if(_Friend.m_ArrivalStageDic.ContainsKey(m_WorldID)){
				UIFBIcon _PlayerIcon = (UIFBIcon) Instantiate(PlayerIconPrefab);
				_PlayerIcon.m_IsPlayer = false;
				_PlayerIcon.m_FriendData = _Friend;
				_PlayerIcon.transform.SetParent(mUIWorldRoot.m_StageButtonAry[_Friend.m_ArrivalStageDic[m_WorldID]].m_PlayerIconGridTransform);
				_PlayerIcon.transform.localPosition = Vector3.zero;
				_PlayerIcon.transform.localScale = Vector3.one;
			}	
		}
	}

	private void ResetDummyPos(){
		m_ScrollMapDummy.transform.localPosition = Vector3.zero;
	}

	public void ReleaseMapResources(){
		// Destroy is deferred to the end of the frame, so WorldUIRoot, a child of the dummy, is
		// still non-null in the next check and is destroyed again through its own reference.
		foreach(Transform tg in m_ScrollMapDummy){
			Destroy(tg.gameObject);
		}
		if(WorldUIRoot){
			Destroy(WorldUIRoot.gameObject);
			WorldUIRoot = null;
		}
		if(WorldSceneUIRoot){
			Destroy(WorldSceneUIRoot);
			WorldSceneUIRoot = null;
		}
		if(m_MapObj){
			Destroy(m_MapObj);
			m_MapObj = null;
		}
		m_ScrollMapDummy.transform.localPosition = Vector3.zero;
		// 釋放 Scene
		UnityEngine.SceneManagement.SceneManager.UnloadScene("World" + MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMapPanel.m_WorldID);
	}

	public void MovePlayerIcon(string _FromStage, string _TgtStage){
		int _From = int.Parse(_FromStage.Substring(2));
		int _Tgt = int.Parse(_TgtStage.Substring(2));
	}

	public void GoToMainMenu(){
		MonoSingleton<AudioManager>.Instance.PlayFlowSE(24);
		m_LobbyStage.ChangePhaseToMainMenuFromBrowseMap();
	}

	public void OpenPrizeWindow(){
		m_UIStagePrizeWindow.OpenWindow();
		MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
	}

	public void SelectMap(int _MapIndex){
	}

	public void SelectMapEnd(){

	}

	//將真正的場景UI位置調到該位置 Correcting the main stage positioning
	public void MoveSceneMapUI(Vector2 _Position){
		// The dummy's world position is turned into a screen point by the UI camera, then back
		// into the scene camera's world 40 pixels lower at depth 18, placing the map root under
		// the dummy.
		Vector3 _WPos = m_ScrollMapDummy.transform.position;
		Vector3 _ScreenPos = m_UILobbyCam.WorldToScreenPoint(_WPos);
		Vector3 sceneLocalPos = m_LobbySceneRoot.m_SceneCamera.ScreenToWorldPoint(new Vector3(_ScreenPos.x, _ScreenPos.y - 40, 18));

		m_LobbySceneRoot.m_StoryPanel.m_MapRootTransform.position = sceneLocalPos;

		// Before Initial sets m_UIWorldRoot, only the map root moves and the buttons are left
		// alone.
		if(m_UIWorldRoot == null)
			return;

		//將真正的場景關卡按鈕位置調到該位置
		for(int i=1;i<=15;i++){
			// Each scene marker at index i is projected to the screen and back through the UI
			// camera, so button i sits over its marker; both arrays need indices 1 to 15.
			Vector3 _MarkerPos = m_LobbySceneRoot.m_SceneCamera.WorldToScreenPoint(m_UIWorldRoot.m_StageBtnPosMarkerAry[i].position);
			m_UIWorldRoot.m_StageButtonAry[i].m_RectTransform.position = m_UILobbyCam.ScreenToWorldPoint(_MarkerPos);
		}
	}
}
