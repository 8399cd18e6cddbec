/*
 * Drives the lobby's screen changes for versus play, the bonus stage, tutorial progress, the shop
 * and mail. Most server requests here pair a callback with a timeout that Invoke schedules by
 * method name. Each reaction acts only while that timeout is still pending, so a reply after the
 * timeout is ignored, and a reply in time cancels the timeout. Transitions usually set
 * m_NextPhase, and sometimes m_PrePhase or m_TeamEditPrePhase, before calling ChangePhase with an
 * "End" phase. Match state such as IsGameHost, IsQuickBattle and m_CurrentGameID lives on
 * m_SocketNetManager and is shared across the quick battle, room and start-game flows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public partial class LobbyStage : MonoBehaviour
{
	#region Methods
	// 載入Lobby, Network UI
	private IEnumerator LoadLobbyResource(PhaseList nextPhase)
	{
		// beta前測 目前進入主畫面才release
		if (nextPhase == PhaseList.MainMenuLoad) {
			// The team-edit return phase is reset only on the way to the main menu; every other
			// next phase only saves and switches.
			m_TeamEditPrePhase = PhaseList.Release;
			
			// LoadUI reports completion through a callback, so this flag is cleared there and the
			// coroutine polls it once per frame.
			var waiting = true;
			// The screen is faded in first so that saving, releasing map resources and loading the
			// lobby UI all happen behind the loading screen.
			m_UIManager.m_UILoading.LoadingScreenFadeIn();
			// 等待LoadingScreen FadeIn 完
			while (!m_UIManager.m_UILoading.IsLoadingScreenFadeInComplete())
				yield return null;
			
			// 存檔
			m_Player.SavePlayerLocalSaveData();
			
			// 釋放地圖系統資源
			if (m_CurrentPhase == PhaseList.BrowseMapEnd)
				m_UILobby.m_UIMapPanel.ReleaseMapResources();
			
			// Load Lobby UI
			m_UIManager.LoadUI(UIManager.UIList.UILobby, () => {
				waiting = false;
			});
			
			// Reading the UI references below before the callback has fired would take them from a
			// lobby UI that is not yet loaded.
			while (waiting)
				yield return null;
			
			
			// Ref
			m_UILoading = m_UIManager.m_UILoading;
			// The lobby UI and its page animator are read from m_UIManager only after the load, so
			// these references point at the newly loaded lobby.
			m_UILobby = m_UIManager.m_UILobby;
			m_UIChangePageAnimator = m_UILobby.m_PageControlAnimator;
			
			// The scene root comes from the lobby UI, is handed to the scene manager, and is then
			// read back from it, so both hold the same root.
			m_SceneManager.m_LobbySceneRoot = m_UILobby.m_LobbySceneRoot;
			m_LobbySceneRoot = m_SceneManager.m_LobbySceneRoot;
			m_SceneChangePageAnimator = m_LobbySceneRoot.m_ChangePageAnimator;
			
			// 等待 主角起手式初始完成
			while (!m_SceneChangePageAnimator.isInitialized)
				yield return null;
			
			// 移除LoadingScreen
			m_UIManager.m_UILoading.LoadingScreenFadeOut();
			
		} else {
			// 存檔
			m_Player.SavePlayerLocalSaveData();
		}
		
		// Both branches end here, so a non-main-menu target still saves before changing phase.
		ChangePhase(nextPhase, true, true);
	}
	
	
	// -- 切換階段相關動作 --
	public void ChangePhaseToTeamEditFromSelectTeam()
	{
		// Outside SelectTeam the call does nothing, so a repeated button press cannot start a
		// second transition.
		if(m_CurrentPhase == PhaseList.SelectTeam)
		{
			// Remembering SelectTeam lets team edit know which screen to return to when it ends.
			m_TeamEditPrePhase = PhaseList.SelectTeam;
			m_NextPhase = PhaseList.TeamEditLoad;
			ChangePhase(PhaseList.SelectTeamEnd, true ,true);
		}
	}
	
	public void ChangePhaseToSelectTeamFromTeamEdit()
	{
		// Unlike the select-team entry, this path has no current-phase guard.
		m_PrePhase = PhaseList.TeamEdit;
		m_NextPhase = PhaseList.SelectTeamLoad;
		ChangePhase(PhaseList.TeamEditEnd, true, true);
	}
	
	// 觸發新手教學相關
	public void ChangePhaseToBonusStageFromSelectMatchMode()
	{
		// The loading text appears at once, but the request itself is deferred one second; the
		// string must match the method name exactly or Invoke finds nothing to call.
		m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);
		Invoke("RequestBonusStage", 1f);
	}
	
	/// <summary>
	/// The progress is stored so that a retry after a timeout resends the same value. The end flag
	/// stays false until the server accepts it, and the cover mask blocks input meanwhile.
	/// </summary>
	public void ReguestTutorialProgress(TutorialProgress _Progress)
	{
		m_isSendTutorialProgressEnd = false;
		m_SendTutorialProgress = _Progress;
		
		m_SocketNetManager.RequestTutorialProgress(_Progress, RequestTutorialProgressReaction);
		// The reaction below uses IsInvoking on this same name to decide whether the reply still
		// counts.
		Invoke("RequestTutorialProgressTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
		
		MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"));
		MonoSingleton<UIManager>.Instance.m_UILoading.ShowCoverMask();
	}
	
	/// <summary>
	/// The mask and spinner are cleared on any reply, but state changes only if the timeout has not
	/// fired yet.
	/// </summary>
	private void RequestTutorialProgressReaction(Packet.AdvanceTutorialProgressRes _RespPak)
	{
		MonoSingleton<UIManager>.Instance.m_UILoading.CloseCoverMask();
		MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
		
		if (IsInvoking("RequestTutorialProgressTimeoutAction")) {
			
			CancelInvoke("RequestTutorialProgressTimeoutAction");
			
			// Only status 1 with a phase from 0 to 5 is accepted; for example, phase 3 becomes
			// (TutorialProgress)3 and sets the end flag, while phase 6 or any other status shows
			// an error that leads back to the start page.
			if(_RespPak.status_code == 1 && _RespPak.new_tutorial_phase >= 0 && _RespPak.new_tutorial_phase <= 5)
			{
			    MonoSingleton<Player>.Instance.m_TutorialProgress = (TutorialProgress)_RespPak.new_tutorial_phase;
				m_isSendTutorialProgressEnd = true;
			}
			else
			{
				MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("StatusCode-21"), false, TutorialGoToStartPageAction);
			}
			
		}
		
	}
	
	/// <summary>
	/// On timeout the player chooses between Yes, which resends the stored progress, and No, which
	/// abandons the session.
	/// </summary>
	private void RequestTutorialProgressTimeoutAction()
	{
		MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
		MonoSingleton<UIManager>.Instance.m_UILoading.CloseCoverMask();
		
		MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("StatusCode-18"), false, TutorialSendProgress, TutorialGoToStartPageAction, null, null, true, "Yes", "No");
	}
	private void TutorialSendProgress()
	{
		MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
		// Resending goes through the full request path, so a fresh timeout and loading mask are
		// set up again.
		ReguestTutorialProgress(m_SendTutorialProgress);
	}

	/// <summary>
	/// Tears the session down before reloading the start scene: data table, audio, UI, scenes and
	/// models are released, and the socket is disconnected.
	/// </summary>
	private void TutorialGoToStartPageAction()
	{
		MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
		
		MonoSingleton<DataTable>.Instance.Release();
		m_AudioManager.Release();
		
		m_UIManager.Release();
		m_SceneManager.Release();
		m_ModelManager.ReleaseAllModel();
		
		m_SocketNetManager.DisconnectFromServer();
		
		// Tutorial progress is marked complete locally before leaving, so the reload does not
		// restart the tutorial from this value.
		m_Player.m_TutorialProgress = TutorialProgress.TutorialProgressComplete;
		m_StageManager.ChangeStage(StageManager.StageList.None);
		ResourceManager.Instance.LoadLevelAsync("StartPage");
	}
	
	
	// 觸發Bonus關卡相關
	private void RequestBonusStage()
	{
		m_SocketNetManager.RequestBonusStage(RequestBonusStageReaction);
		// The timeout length comes from the game setting table, the same source the other requests
		// in this file use.
		Invoke("RequestBonusStageTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
	}
	
	/// <summary>
	/// On success, the bonus opening info, stage ID and rewards go to Player and DataCenter, and
	/// the game ID goes to the socket manager. The stage is then switched to SingleStage through
	/// WaitFadeIn.
	/// </summary>
	private void RequestBonusStageReaction(Packet.StartBonusStageRes _RespPak)
	{
		if (IsInvoking("RequestBonusStageTimeoutAction")) {
			
			CancelInvoke("RequestBonusStageTimeoutAction");
			m_UILoading.HideSmallLoading();
			
			if (_RespPak.status_code == 1) {
				
				MonoSingleton<Player>.Instance.m_isOpenBonusStage = _RespPak.bonus_stage_opening_info.isOpenBonusStage;
				MonoSingleton<Player>.Instance.m_VersusWinTimes = _RespPak.bonus_stage_opening_info.player_win_times;
				MonoSingleton<Player>.Instance.m_BonusWinBaseTimes = _RespPak.bonus_stage_opening_info.required_win_times;
				
				MonoSingleton<Player>.Instance.m_BonusStageID = _RespPak.stage_info.bonus_stage_id;
				
				// Clearing first keeps the reward list equal to this response only, instead of
				// adding to rewards from an earlier bonus request.
				MonoSingleton<DataCenter>.Instance.m_BonusStageRewardList.Clear();
				foreach(Packet.UserReward _Reward in _RespPak.stage_info.rewards_list)
					MonoSingleton<DataCenter>.Instance.m_BonusStageRewardList.Add(_Reward);
				
				m_SocketNetManager.m_CurrentGameID = _RespPak.bonus_stage_id;
				// The stage code is stored as a string and kept exactly as written.
				MonoSingleton<Player>.Instance.m_CurrentPlayingStage = "0002";
				m_NextStage = StageManager.StageList.SingleStage;
				ChangePhase(PhaseList.WaitFadeIn, false, false);
				
			} else {
				m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
			}
			
		}
	}
	
	/// <summary>
	/// A bonus timeout returns to SelectMatchMode through the QuickBattleEnd phase, the same exit
	/// the quick battle flow uses.
	/// </summary>
	private void RequestBonusStageTimeoutAction()
	{
		m_UILoading.HideSmallLoading();
		m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
		m_NextPhase = PhaseList.SelectMatchMode;
		ChangePhase(PhaseList.QuickBattleEnd, false, false);
	}
	
	
	// 觸發快速對戰相關
	public void ChangePhaseToQuickBattleFromSelectMatchMode()
	{
		// The ticket cost is indexed by battle_rank - 1, so rank 1 reads m_RankDataList[0]; this
		// needs battle_rank to be at least 1 and within the list. For example, 80 gold against a
		// cost of 100 takes the not-enough-gold branch.
		if(m_Player.m_RemoteAttData.account_gold >= m_DataCenter.m_RankDataList[m_Player.m_RemoteAttData.battle_rank-1].tickets)
		{
			m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);
			
			// The phase switches to QuickBattle right away, while the actual request follows two
			// seconds later.
			Invoke("RequestQuickBattle", 2f);
			ChangePhase(PhaseList.QuickBattle, false, false);
		}
		else
		{
			// The first button either opens the ask-for-gold window, if the account is bound, or
			// explains that a connection is needed; the second button starts the shop flow.
			m_UILoading.ShowCheckMsg(LanguageParser.GetText("NotenoughGold"), false, () =>
			{
				if(MonoSingleton<Player>.Instance.m_LocalData.m_IsBind)
				{
					MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.OpenAskGoldWindow();
				}
				else
				{
					MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
					MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("NeedConnectFB"), false);
				}
			}, ChangePhaseToShopFromSelectMatchMode, null, null, false, LanguageParser.GetText("FromFriends"), LanguageParser.GetText("ToShop"));
		}
		
	}

	/// <summary>
	/// Sends the queue request and resets host and quick-battle flags to false; the reaction sets
	/// them again depending on which packet arrives.
	/// </summary>
	private void RequestQuickBattle()
	{
		m_SocketNetManager.RequestQuickBattle(RequestQuickBattleReaction);
 		Invoke("RequestQuickBattleTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
		
		m_SocketNetManager.IsGameHost = false;
		m_SocketNetManager.IsQuickBattle = false;
	}
	
	/// <summary>
	/// Receives either a queue reply (_RespPak) or a match-start packet (_StartRespPak). The start
	/// packet is still accepted after the timeout was cancelled, as long as its room_id matches the
	/// game ID stored when the queue reply arrived.
	/// </summary>
	private void RequestQuickBattleReaction(Packet.QuickBattleRes _RespPak = null, Packet.QuickBattleStart _StartRespPak = null)
	{
		if (IsInvoking("RequestQuickBattleTimeoutAction") || _StartRespPak.room_id == m_SocketNetManager.m_CurrentGameID) {
			
			CancelInvoke("RequestQuickBattleTimeoutAction");
			m_UILoading.HideSmallLoading();
			
			if (_StartRespPak != null) {
				
				// A match has arrived, so the pending request for an AI opponent is dropped.
				if(IsInvoking("RequestAIEnemy"))
				{
					CancelInvoke("RequestAIEnemy");
				}
				
				// Clearing the callback stops later quick-battle packets from reaching this
				// handler.
				m_SocketNetManager.RequestQuickBattleReaction = null;
				
				// A start status of 2 marks the opponent as AI; any other status counts as a human
				// opponent.
				m_SocketNetManager.m_EnemyIsAI = _StartRespPak.status_code == 2;
				m_SocketNetManager.m_EnemyTeam = _StartRespPak.team_data;
				m_SocketNetManager.m_CurrentGameID = _StartRespPak.room_id;
				m_SocketNetManager.m_EnemyName = _StartRespPak.player_name;
                m_SocketNetManager.SetEnemySNSID(_StartRespPak.sns_id);
				m_SocketNetManager.m_EnemyCountry = _StartRespPak.country;
				m_SocketNetManager.m_QuickGameOrbCount = _StartRespPak.bead_num;

				// Gold is written into both the remote data and the replaced attribute data, so
				// both copies agree on the new balance.
				m_Player.m_RemoteData.account_gold = _StartRespPak.attribute_data.account_gold;
				m_Player.m_RemoteAttData = _StartRespPak.attribute_data;
				
				m_SocketNetManager.m_EnemyCountry = _StartRespPak.country;
				m_SocketNetManager.m_EnemyRank = _StartRespPak.standing_data.battle_rank;
				m_Player.m_RemoteData.standing_data = _StartRespPak.standing_data;
				
				m_SocketNetManager.RequestSyncPlayerPropData(null, 0, null);
				
				m_SocketNetManager.IsQuickBattle = true;
				
				// The host, set only when a queue reply with status 1 arrived first, gets start
				// order 1; the joining side gets 0.
				m_SocketNetManager.m_StartOrder = m_SocketNetManager.IsGameHost ? 1 : 0;

				ChangePhaseToMatchRoomFromQuickBattle();
				
			} else {
				
				// Status 1 means this client opened a room and waits as host; a cancel button is
				// offered. If no match comes within waitSearchTimeSetting, an AI opponent is
				// requested.
				if (_RespPak.status_code == 1) {
					
					m_UILoading.ShowSmallLoading(LanguageParser.GetText("WorldplaySearch"), "取消搜尋", CancelQuickBattleAction);
					
					m_SocketNetManager.m_CurrentGameID = _RespPak.room_id;
					m_SocketNetManager.IsGameHost = true;
					Invoke("RequestAIEnemy", MonoSingleton<DataTable>.Instance.GetOZGameSetting().waitSearchTimeSetting);
					
				} else {
					// Any other queue status tears down the request and cancels any AI request
					// still scheduled.
					RequestQuickBattleFailureAction();
					
					if(IsInvoking("RequestAIEnemy")) {
						CancelInvoke("RequestAIEnemy");
					}
				}
			}
			
		    // The remaining gold label is refreshed after every reply that got past the guard,
		    // including failures.
		    m_UILobby.m_UINetworkMatchPanel.m_PlayerRemainGoldTextComponent.text = m_Player.m_RemoteAttData.account_gold.ToString();
		}
	}
	
	/// <summary>
	/// Asks the server for a team for the current room; no timeout is set for this request.
	/// </summary>
	private void RequestAIEnemy()
	{
		var _Pak = new Packet.AskQuickBattleTeam();
		_Pak.room_id = MonoSingleton<SocketNetManager>.Instance.m_CurrentGameID;

		MonoSingleton<SocketNetManager>.Instance.RequestSendPak<Packet.AskQuickBattleTeam>(_Pak);
	}
	
	/// <summary>
	/// Same cleanup as a timeout: the callback is cleared and the socket disconnected before
	/// returning to SelectMatchMode through QuickBattleEnd.
	/// </summary>
	private void RequestQuickBattleFailureAction()
	{
		m_SocketNetManager.RequestQuickBattleReaction = null;
		
		m_SocketNetManager.DisconnectFromServer();
		
		m_UILoading.HideSmallLoading();
		m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
		
		m_NextPhase = PhaseList.SelectMatchMode;
		ChangePhase(PhaseList.QuickBattleEnd, false, false);
	}
	
	private void RequestQuickBattleTimeoutAction()
	{
		m_SocketNetManager.RequestQuickBattleReaction = null;
		
		m_SocketNetManager.DisconnectFromServer();
		
		m_UILoading.HideSmallLoading();
		m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
		
		m_NextPhase = PhaseList.SelectMatchMode;
		ChangePhase(PhaseList.QuickBattleEnd, false, false);
	}
	
	/// <summary>
	/// Shows the match room at once, starts the versus animation at 3 seconds and enters battle at
	/// 5 seconds; this 2-second gap matches the delay the room-start path uses between animation
	/// and stage change.
	/// </summary>
	private void ChangePhaseToMatchRoomFromQuickBattle()
	{
		m_UILoading.HideSmallLoading();
		m_NextPhase = PhaseList.MatchRoom;
		ChangePhase(PhaseList.QuickBattleEnd, true, false);
		
		Invoke("TriggerGameStartAnimation", 3f);
		// end: 直接進戰鬥
		Invoke("ChangeStageToBattleFromQuick", 5f);		
	}
	
	private void TriggerGameStartAnimation()
	{
		m_UIChangePageAnimator.SetTrigger("Out");
		
		// 閃電
		m_LobbySceneRoot.m_VersusPanel.m_PanelAnimator.SetTrigger("Play");
		MonoSingleton<AudioManager>.Instance.BGMBattleVolumeSub();
	}
	
	private void ChangeStageToBattleFromQuick()
	{
		m_NextStage = StageManager.StageList.VersusStage;
		ChangePhase(PhaseList.WaitFadeIn, false, false);
	}
	
	/// <summary>
	/// Cancelling stops the AI timer, tells the server, clears the callback, host and quick flags,
	/// and resets the game ID to 0, so a late start packet cannot match a room.
	/// </summary>
	private void CancelQuickBattleAction()
	{
		if (IsInvoking("RequestAIEnemy")) CancelInvoke("RequestAIEnemy");
		m_SocketNetManager.RequestCloseQuickBattle();
		
		m_SocketNetManager.RequestQuickBattleReaction = null;
		
		m_SocketNetManager.IsGameHost = false;
		m_SocketNetManager.IsQuickBattle = false;
		m_SocketNetManager.m_CurrentGameID = 0;
		
		m_UILoading.HideSmallLoading();
		m_NextPhase = PhaseList.SelectMatchMode;
		ChangePhase(PhaseList.QuickBattleEnd, false, false);
	}
	
	// 觸發交友組隊相關
	public void ChangePhaseToMatchRoomFromSelectMatchMode()
	{
		// Room creation needs the device location first; GetLocationAction continues once the GPS
		// module answers.
		GetComponent<GPSModule>().RequestUserLocation(GetLocationAction);
	}

	public void ChangePhaseToShopFromSelectMatchMode()
	{
		MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
		
		// The timeout is armed before the version request is sent, so the reply always finds it
		// pending unless it has already expired.
		Invoke("ChangePhaseToShopFromSelectMatchModeTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);

		m_SocketNetManager.RequestShopVersion(ChangePhaseToShopFromSelectMatchModeVerReaction);
	}
    
    private void ChangePhaseToShopFromSelectMatchModeVerReaction(Packet.ShoppingMallVersionRes _RespPak)
    {
		if (IsInvoking("ChangePhaseToShopFromSelectMatchModeTimeoutAction")) {
			
			CancelInvoke("ChangePhaseToShopFromSelectMatchModeTimeoutAction");
			
			if (_RespPak.status_code == 1) {
				
				// A matching version skips the product download and opens the shop on its gold
				// page directly.
				if (m_DataCenter.m_LocalShopVersion == _RespPak.version_id) {
					m_UILoading.HideSmallLoading();
					
					MonoSingleton<StageManager>.Instance.m_ShopIndex = (int)UIShopPanel.FirstPageEnumLList.Gold;
					m_NextPhase = PhaseList.ShopLoad;
					ChangePhase(PhaseList.SelectMatchModeEnd, true, true);
					
				} else {
					// The first timeout was cancelled above, so a new one is armed for the product
					// request, whose reaction checks the same name.
					Invoke("ChangePhaseToShopFromSelectMatchModeTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
					m_DataCenter.m_ServerShopVersion = _RespPak.version_id;
					
					m_SocketNetManager.RequestShopData(ChangePhaseToShopFromSelectMatchModeReaction);
				}
				
			} else {
				m_UILoading.HideSmallLoading();
				m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
			}
			
		}
    }
    
    private void ChangePhaseToShopFromSelectMatchModeReaction(Packet.ProductListRes _RespPak)
    {
		if (IsInvoking("ChangePhaseToShopFromSelectMatchModeTimeoutAction")) {
			
			CancelInvoke("ChangePhaseToShopFromSelectMatchModeTimeoutAction");
			m_UILoading.HideSmallLoading();
			
			if (_RespPak.status_code == 1) {
				
				m_DataCenter.m_ProductList.Clear();
				
				// 將商品依 belong 集合
				var _MainProductList = from x in _RespPak.product where(x.belong <= 0) orderby(x.sequence) select(x);
				// Products with belong of 0 or less become main entries, ordered by sequence;
				// products with a positive belong are attached to main entries whose product_sid
				// equals it. For example, a product with belong 10 joins main product 10, and a
				// belong with no matching main product is dropped.
				var _BelongProductList = from x in _RespPak.product where(x.belong > 0) orderby(x.sequence) select(x);
				
				foreach (var _Product in _MainProductList)
					m_DataCenter.m_ProductList.Add(new DataCenter.ProductData { m_MainProduct = _Product });
				
				foreach (var _IncomeProductData in _BelongProductList) {
					(from x in m_DataCenter.m_ProductList where(x.m_MainProduct.product_sid == _IncomeProductData.belong)
						select x).ToList().ForEach(y => y.m_BelongProduct.Add(_IncomeProductData));
				}

				// The local version is advanced only after the list is rebuilt, so a failed fetch
				// leaves the versions different and the next visit downloads again.
				m_DataCenter.m_LocalShopVersion = m_DataCenter.m_ServerShopVersion;
				
				MonoSingleton<StageManager>.Instance.m_ShopIndex = (int)UIShopPanel.FirstPageEnumLList.Gold;
				m_NextPhase = PhaseList.ShopLoad;
				ChangePhase(PhaseList.SelectMatchModeEnd, true, true);
				
			} else {
				
				m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
				
			}
			
		}
    }
    
    private void ChangePhaseToShopFromSelectMatchModeTimeoutAction()
    {
        // Unlike the room and game-list timeouts, a shop timeout also disconnects from the server.
        m_SocketNetManager.DisconnectFromServer();
        m_UILoading.HideSmallLoading();
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
    }

	private void GetLocationAction(int _Status, float _Latitude, float _Longitude)
	{
		m_UILoading.HideSmallLoading();
		
		// Only a running location service leads to a request; any other status shows the location
		// error instead.
		if (_Status == (int)LocationServiceStatus.Running) {
			
			m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);
			m_SocketNetManager.RequestCreateGame(_Latitude, _Longitude, RequestCreateGameReaction);
			Invoke("RequestCreateGameTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
			
		} else {
			m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail02"), false);
		}
	}
	
	private void RequestCreateGameReaction(Packet.RoomOpenRes _CreateGameRespPak)
	{
		if (IsInvoking("RequestCreateGameTimeoutAction")) {
			
			CancelInvoke("RequestCreateGameTimeoutAction");
			m_UILoading.HideSmallLoading();
			
			if (_CreateGameRespPak.status_code == 1) {
				
				m_SocketNetManager.IsQuickBattle = false;
				m_SocketNetManager.IsGameHost = true;
				// The room ID is cast to int to fit m_CurrentGameID, and EnemyJoinGame is
				// registered so that join requests reach this host.
				m_SocketNetManager.m_CurrentGameID = (int)_CreateGameRespPak.room_id;
				m_SocketNetManager.EnemyRequestJoinGameReaction = m_SocketNetManager.EnemyJoinGame;
				
				// 開啟MatchRoom
				m_NextPhase = PhaseList.MatchRoom;
				ChangePhase(PhaseList.SelectMatchModeEnd, true, false);
				
			} else {
				m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
			}
			
		}
	}
	
	private void RequestCreateGameTimeoutAction()
	{
		m_UILoading.HideSmallLoading();
		m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
	}
	
	public void ChangePhaseToBrowseGameListFromSelectMatchMode()
	{
		GetComponent<GPSModule>().RequestUserLocation(GetGPSAction);
	}

	private void GetGPSAction(int _Status, float _Latitude, float _Longitude)
	{
		m_UILoading.HideSmallLoading();
		
		if (_Status == (int)LocationServiceStatus.Running) {
			
			m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);
			// Works like room creation, but asks for the rooms near the reported position.
			m_SocketNetManager.RequestGameList(_Latitude, _Longitude, RequestGameListReaction);
			Invoke("RequestGameListTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
			
		} else {
			m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail02"), false);
		}
	}
	
	private void RequestGameListReaction(Packet.RoomListRes _RespPak)
	{
		if (IsInvoking("RequestGameListTimeoutAction")) {
			
			CancelInvoke("RequestGameListTimeoutAction");
			m_UILoading.HideSmallLoading();
			
			if (_RespPak.status_code == 1) {
				
				m_DataCenter.m_GameInfoDataList.Clear();
				// The list is replaced by the response's room data; status codes other than 1, -13
				// and 0 close the spinner without any message.
				m_DataCenter.m_GameInfoDataList = _RespPak.room_data;
				
				// 開啟BrowseGameList
				m_NextPhase = PhaseList.BrowseGameList;
				ChangePhase(PhaseList.SelectMatchModeEnd, true, false);
				
			} else if (_RespPak.status_code == -13) { // no room
				m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
				
			} else if (_RespPak.status_code == 0) { // Fail
				m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
			}
		}
	}
	
	private void RequestGameListTimeoutAction()
	{
		m_UILoading.HideSmallLoading();
		m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
	}
	
	public void ChangePhaseToSelectTeamFromSelectMatchMode()
	{
		m_PrePhase = PhaseList.SelectMatchMode;
		m_NextPhase = PhaseList.SelectTeamLoad;
		ChangePhase(PhaseList.SelectMatchModeEnd, true, false);
	}

	public void ChangePhaseToMainMenuFromSelectMatchMode()
	{
		m_NextPhase = PhaseList.MainMenuLoad;
		ChangePhase(PhaseList.SelectMatchModeEnd, true, true);
	}
	
	// 觸發瀏覽遊戲列表相關
	public void ChangePhaseToMatchRoomFromBrowseGameList(Packet.room _GameInfoData)
	{
		m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);
		// The timeout is armed before the join request, and GetJoinGameRespAction receives the
		// chosen room info back with the reply.
		Invoke("JoinGameTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
		m_SocketNetManager.RequestJoinGame(_GameInfoData, GetJoinGameRespAction);
	}

	private void GetJoinGameRespAction(Packet.RoomJoinRes _JoinRespPak, Packet.room _GameInfoData)
	{
		if (IsInvoking("JoinGameTimeoutAction")) {
			
			CancelInvoke("JoinGameTimeoutAction");
			m_UILoading.HideSmallLoading();
			
			if(_JoinRespPak.status_code == 1)
			{
				m_SocketNetManager.IsGameHost = false;
				m_SocketNetManager.m_CurrentGameID = _GameInfoData.id;
				// The opponent's team is built from the room listing itself rather than from a
				// server team packet: captain, pets, item, bead and dice codes.
				m_SocketNetManager.m_EnemyTeam = new Packet.team();
				m_SocketNetManager.m_EnemyTeam.captain = _GameInfoData.captain;
				m_SocketNetManager.m_EnemyTeam.pet_list.AddRange(_GameInfoData.pet_list);
				m_SocketNetManager.m_EnemyTeam.item_code = _GameInfoData.item_code;
				m_SocketNetManager.m_EnemyTeam.bead_code = _GameInfoData.bead_type;
				m_SocketNetManager.m_EnemyTeam.dice_code = _GameInfoData.dice_code;
				
				m_SocketNetManager.m_EnemyName = _GameInfoData.name;
                m_SocketNetManager.SetEnemySNSID(_GameInfoData.sns_id);
                m_SocketNetManager.m_EnemyCountry = _GameInfoData.country;

				// 切換階段
				m_NextPhase = PhaseList.MatchRoom;
				ChangePhase(PhaseList.BrowseGameListEnd, true, false);
			}
			else
			{
				m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
			}
		}

	}
	
	private void JoinGameTimeoutAction()
	{
		m_UILoading.HideSmallLoading();
		m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
	}


	
	public void ChangePhaseToSelectMatchModeFromBrowseGameList()
	{
		m_NextPhase = PhaseList.SelectMatchMode;
		ChangePhase(PhaseList.BrowseGameListEnd, true, false);
	}

	public void ChangePhaseToMainMenuFromBrowseGameList()
	{
		m_NextPhase = PhaseList.MainMenuLoad;
		ChangePhase(PhaseList.BrowseGameListEnd, true, true);
	}
	
	
	public void ChangeStageToVersusStage() // 聯機戰鬥
	{
		// Only the host asks the server to start; the guest plays the versus animation and changes
		// stage two seconds later without a request.
		if (m_CurrentPhase == PhaseList.MatchRoom) {
			
			if (m_SocketNetManager.IsGameHost) {
				m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);
				Invoke("RequestStartGameTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
				m_SocketNetManager.RequestStartGame(RequestStartGameReaction);

			} else {
				Invoke("GoToVersusStage", 2f);
				
				m_UIChangePageAnimator.SetTrigger("Out");
				
				// 閃電
				m_LobbySceneRoot.m_VersusPanel.m_PanelAnimator.SetTrigger("Play");
				MonoSingleton<AudioManager>.Instance.BGMBattleVolumeSub();
			}
		}
	}

	private void RequestStartGameReaction(Packet.GameStartRes _RespPak)
	{
		if (IsInvoking("RequestStartGameTimeoutAction")) {
			
			CancelInvoke("RequestStartGameTimeoutAction");
			m_UILoading.HideSmallLoading();
			
			if (_RespPak.status_code == 1) {
				
				m_UIChangePageAnimator.SetTrigger("Out");
				
				// 閃電
				m_LobbySceneRoot.m_VersusPanel.m_PanelAnimator.SetTrigger("Play");
				MonoSingleton<AudioManager>.Instance.BGMBattleVolumeSub();
				// The host's start order comes from the server's random_value, not from the fixed
				// 1 or 0 used in quick battle.
				m_SocketNetManager.m_StartOrder = _RespPak.random_value;
				Invoke("GoToVersusStage", 2f);
				
			} else {
				m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
				m_NextPhase = PhaseList.SelectMatchMode;
				ChangePhase(PhaseList.MatchRoomEnd, true, false);
			}
			
		}
	}
	
	private void GoToVersusStage()
	{
		m_NextStage = StageManager.StageList.VersusStage;
		ChangePhase(PhaseList.WaitFadeIn, false, false);
	}
	
	private void RequestStartGameTimeoutAction()
	{
		m_UILoading.HideSmallLoading();
		m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
		
		// A start timeout disconnects and sends the player back to SelectMatchMode.
		m_SocketNetManager.DisconnectFromServer();
		
		m_NextPhase = PhaseList.SelectMatchMode;
		ChangePhase(PhaseList.MatchRoomEnd, true, false);
	}

	public void ChangePhaseToSelectMatchModeFromMatchRoom()
	{
		// The server is told about the leave before the phase change, on both the match-mode and
		// main-menu exits.
		m_SocketNetManager.RequestLeaveGame();
		
		m_NextPhase = PhaseList.SelectMatchMode;
		ChangePhase(PhaseList.MatchRoomEnd, true, false);
	}

	public void ChangePhaseToMainMenuFromMatchRoom()
	{
		m_SocketNetManager.RequestLeaveGame();
		m_NextPhase = PhaseList.MainMenuLoad;
		ChangePhase(PhaseList.MatchRoomEnd, true, true);
	}
	
	/// <summary>
	/// 從主選單轉到Mail, 先判斷是否有新的Mail, 沒有則Loading畫面進下一個UI
	/// </summary>
	public void ChangePhaseToMailFromMainMenu()
	{
		// 排除重複進入主選單，造成mail 帶回來為null的狀況
		if (m_CurrentPhase != PhaseList.MainMenu) return;
		
		m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);
		Invoke("RequestMailListTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
		m_SocketNetManager.RequestMailList(RequestMailListReaction);
	}
	
	private void RequestMailListReaction(Packet.MessageListRes _RespPak)
	{
		if (IsInvoking("RequestMailListTimeoutAction")) {
			
			CancelInvoke("RequestMailListTimeoutAction");
			m_UILoading.HideSmallLoading();

			// Status -21 means an empty mailbox and is treated as success. Any other status still
			// opens the mail screen, without replacing the mail list, and then shows an error. The
			// sound plays in every case that got past the guard.
			if (_RespPak.status_code == 1 || _RespPak.status_code == -21) { // -21: mes empty
				m_DataCenter.m_Data.m_MailDataList = _RespPak.message;
				
				m_NextPhase = PhaseList.MailLoad;
				ChangePhase(PhaseList.MainMenuEnd, false, false);
				
			} else {
				m_NextPhase = PhaseList.MailLoad;
				ChangePhase(PhaseList.MainMenuEnd, false, false);
				m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
			}

			m_AudioManager.PlayFlowSE(FlowSEList.SE_F_016);
		}
	}
	#endregion
}
