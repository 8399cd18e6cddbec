/*
 * Drives the online match waiting room: it shows the local player and the opponent, counts down
 * once an opponent is present, and starts the versus stage when the countdown ends. OnEnable
 * resets the countdown and fills the name, rank, flag, image and room ID fields from Player and
 * SocketNetManager. RefreshEnemyInfo is public and re-reads the opponent fields. Outside quick
 * battle, Update advances the countdown, sets the panel animator flags, leaves the room if the
 * socket reports a disconnect, and handles escape. In quick battle, the back and home buttons are
 * hidden and Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIMatchRoom : MonoBehaviour {
	

	[Header("Runtime Ref")]
	public Player m_Player;
	public UILobby m_UILobby;
	public LobbyStage m_LobbyStage;
	public SocketNetManager m_SocketNetManager;
	[Header("Runtime Param")]
	public float m_CountDown;
	public bool m_IsStartingGame;

	[Header("Editor Ref")]
	public Text m_PlayerNameTextComponent;
	public Image m_PlayerImageComponent;
	public Image m_PlayerCountryImageComponent;
	public Text m_PlayerRankTextComponent;
	[Space(10)]
	public Text m_EnemyNameTextComponent;
	public Image m_EnemyImageComponent;
	public Image m_EnemyCountryImageComponent;
	public Text m_EnemyRankTextComponent;
	[Space(10)]
	public Text m_GameIDTextComponent;
	public Text m_CountDownTextCompnent;
	public Text m_WaitMsgTextCompnent;
	public Animator m_PanelAnimatorComponent;
	public GameObject m_BackButtonObject;
	public GameObject m_HomeButtonObject;

	public UIMessageWindow m_MessageWindowAnimator;
	[Header("Editor Param")]
	public int m_CountDownMaxValue;
	[Space(10)]
	public List<Sprite> m_CountryFlagSpriteList = new List<Sprite>();
	/// <summary>
	/// False from OnEnable until BackToSelectNetMode, so escape leaves the room only once.
	/// </summary>
	private bool m_isBacTokPrePhase = true;

	void Awake(){
		
		m_Player = MonoSingleton<Player>.Instance;
		m_UILobby = MonoSingleton<UIManager>.Instance.m_UILobby;
		m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
		m_SocketNetManager = MonoSingleton<SocketNetManager>.Instance;
	}

	void OnEnable () {
		m_isBacTokPrePhase = false;

		m_CountDown = (float)m_CountDownMaxValue;
		m_IsStartingGame = false;

		RefreshFunctionBtn();
		RefreshPlayerInfo();
		RefreshEnemyInfo();

		RefreshGameInfo();
	}

	private void RefreshFunctionBtn(){
		if(m_SocketNetManager.IsQuickBattle){
			m_BackButtonObject.SetActive(false);
			m_HomeButtonObject.SetActive(false);
		}else{
			m_BackButtonObject.SetActive(true);
			m_HomeButtonObject.SetActive(true);
		}
	}

	void Update () {
		if(!m_SocketNetManager.IsQuickBattle){
			CountDownUpdate();
			GameInfoUpdate();
			CheckNetworkState();
			if(MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete() && !m_isBacTokPrePhase){
				if(MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape()){
					BackToSelectNetMode();
				}
			}
		}
	}

	private void CheckNetworkState(){
		if(m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.MatchRoom){
			if(!m_SocketNetManager.m_IsConnected){
				m_LobbyStage.ChangePhaseToSelectMatchModeFromMatchRoom();
				MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);	
			}
		}
	}

	private void CountDownUpdate(){
		// An opponent counts as present only when its name text is neither empty nor "No Name".
		// Otherwise the timer is held at max+2: with a max of 10 it holds at 12, so about two
		// seconds pass after an opponent appears before the value drops below 10 and the timer is
		// shown.
		if(m_EnemyNameTextComponent.text != string.Empty && m_EnemyNameTextComponent.text != "No Name"){
			if(m_IsStartingGame == false){
				m_CountDown = m_CountDown - Time.deltaTime;
				// StartGame sets m_IsStartingGame, which stops further decrements, so it runs once
				// per countdown.
				if(m_CountDown <= 0){
					StartGame();
				}
			}
		}else{
			m_CountDown = (float)m_CountDownMaxValue + 2;
			m_IsStartingGame = false;
		}
	}

	private void GameInfoUpdate(){
		// The cast truncates, so 3.7 seconds shows as 3.
		m_CountDownTextCompnent.text = ((int)m_CountDown).ToString();
		// The timer, and for the host the start button, appear only while the countdown is under
		// its maximum and no start has begun. In the other case both host and guest get the
		// waiting message.
		if(m_CountDown < m_CountDownMaxValue && m_IsStartingGame == false){
			m_PanelAnimatorComponent.SetBool("Time", true);
			if(m_SocketNetManager.IsGameHost){
				m_PanelAnimatorComponent.SetBool("Msg", false);
				m_PanelAnimatorComponent.SetBool("Btn_StartGame", true);
			}else{
				m_PanelAnimatorComponent.SetBool("Btn_StartGame", false);
				m_PanelAnimatorComponent.SetBool("Msg", true);
			}
		}else{
			if(m_SocketNetManager.IsGameHost){
				m_PanelAnimatorComponent.SetBool("Btn_StartGame", false);
				m_PanelAnimatorComponent.SetBool("Time", false);
				m_PanelAnimatorComponent.SetBool("Msg", true);
			}else{
				m_PanelAnimatorComponent.SetBool("Btn_StartGame", false);
				m_PanelAnimatorComponent.SetBool("Time", false);
				m_PanelAnimatorComponent.SetBool("Msg", true);
			}
		}
	}
	//Refresh Player
	private void RefreshPlayerInfo(){
		m_PlayerNameTextComponent.text = m_Player.GetPlayerName();
		m_PlayerRankTextComponent.text = m_Player.m_RemoteAttData.battle_rank.ToString();
		RefreshPlayerImage();
		// Flag sprites are matched by name as "Flag-" plus the country value. With no match the
		// first sprite is used, so the list must not be empty.
		Sprite _TempCountryImage = m_CountryFlagSpriteList.Find(x => x.name == "Flag-" + m_SocketNetManager.m_PlayerCurrentCountry);
		if(_TempCountryImage != null){
			m_PlayerCountryImageComponent.sprite = m_CountryFlagSpriteList.Find(x => x.name == "Flag-" + m_SocketNetManager.m_PlayerCurrentCountry);
		}else{
			m_PlayerCountryImageComponent.sprite = m_CountryFlagSpriteList[0];
		}
	}

	private void RefreshPlayerImage(){
		// A bound account shows m_FacebookImage; otherwise the icon of the current team's captain
		// is loaded.
		if(m_Player.m_LocalData.m_IsBind){
			m_PlayerImageComponent.sprite = m_Player.m_FacebookImage;
		}else{
			Object _TempCharacterSprite = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Hero/Icon_"
			                                                          + IDConverter.GetStringID(m_Player.m_LocalData
			                                                          .m_CurrentTeam.captain));
			RefreshPlayerImageFinAction(_TempCharacterSprite);
		}
	}

	private void RefreshPlayerImageFinAction(Object _Obj){
		// LoadAsset returns a prefab object here, and the sprite is taken from the Image component
		// on it.
		m_PlayerImageComponent.sprite = ((GameObject)_Obj).GetComponent<Image>().sprite;
	}

	//Refresh GameInfo
	private void RefreshGameInfo(){
		m_GameIDTextComponent.text = m_SocketNetManager.m_CurrentGameID.ToString();
	}

	//Refresh Enemy
	public void RefreshEnemyInfo(){
		if(m_SocketNetManager == null){
			m_SocketNetManager = MonoSingleton<SocketNetManager>.Instance;
		}

		m_EnemyNameTextComponent.text = m_SocketNetManager.m_EnemyName;
		m_EnemyRankTextComponent.text = m_SocketNetManager.m_EnemyRank.ToString();
		// Runs after the rank text is set, because a null SNS ID overwrites that text with "?".
		RefreshEnemyImage();
		Sprite _TempCountryImage = m_CountryFlagSpriteList.Find(x => x.name == "Flag-" + m_SocketNetManager.m_EnemyCountry);
		if(_TempCountryImage != null){
			m_EnemyCountryImageComponent.sprite = _TempCountryImage;
		}else{
			m_EnemyCountryImageComponent.sprite = m_CountryFlagSpriteList[0];
		}

		if(m_SocketNetManager.m_EnemyName == "" || m_SocketNetManager.m_EnemyName == null){
			m_CountDown = (float)m_CountDownMaxValue;
		}
	}

	private void RefreshEnemyImage(){
		if(m_SocketNetManager == null){
			m_SocketNetManager = MonoSingleton<SocketNetManager>.Instance;
		}
		
		// A null SNS ID loads the placeholder photo and stores it back in
		// SocketNetManager.m_EnemyImage. Any other ID uses the image SocketNetManager already
		// holds.
		if(m_SocketNetManager.m_EnemySNSID == null){
			m_EnemyRankTextComponent.text = "?";
			Object _TempCharacterSprite = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Player/Photo_None");
			RefreshEnemyImageFinAction(_TempCharacterSprite);
		}else if(m_SocketNetManager.m_EnemySNSID == "-"){
			m_EnemyImageComponent.sprite = m_SocketNetManager.m_EnemyImage;
		}else{
			m_EnemyImageComponent.sprite = m_SocketNetManager.m_EnemyImage;
		}
	}
	
	private void RefreshEnemyImageFinAction(Object _Obj){
		m_EnemyImageComponent.sprite = ((GameObject)_Obj).GetComponent<Image>().sprite;
		m_SocketNetManager.m_EnemyImage = m_EnemyImageComponent.sprite;
	}
	public void BackToSelectNetMode(){
		m_isBacTokPrePhase = true;
		m_LobbyStage.ChangePhaseToSelectMatchModeFromMatchRoom();
	}

	public void StartGame(){
		m_IsStartingGame = true;
		// Only the host switches to the versus stage; a guest just stops its countdown here.
		if(m_SocketNetManager.IsGameHost){
			m_LobbyStage.ChangeStageToVersusStage();
		}
	}
	
	public void BackToMainMenu(){
		m_LobbyStage.ChangePhaseToMainMenuFromMatchRoom();
	}

	private void ShowWaitMsg(){

	}

	public void OpenMessageWindow(){
		m_MessageWindowAnimator.ShowWindow();
	}
}
