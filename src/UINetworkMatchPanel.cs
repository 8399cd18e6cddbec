/*
 * Lobby panel for choosing a match mode. Each time it is enabled it fills in rank, ticket cost,
 * bonus-stage progress and gold, then switches between the bonus-play and multiplayer layouts. Its
 * button handlers forward to LobbyStage phase changes out of SelectMatchMode, using the
 * m_LobbyStage reference taken in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINetworkMatchPanel : MonoBehaviour {
    [Header("Runtime Ref.")]
    public LobbyStage m_LobbyStage;
    [Header("Editor Ref.")]
    public Text m_PlayerRankTextComponent;
    public Text m_BetCountTextComponent;
    public Text m_BounsStageCurrentCountTextComponent;
    public Text m_BounsStageTargetCountTextComponent;
    public Text m_QuickGameAndBonusGameButtonTextComponent;
    public Text m_PlayerRemainGoldTextComponent;
    public Text m_TitleText;
    public GameObject m_ModeLogoObj;
    public GameObject m_PayCoinObj;
    public GameObject m_QucikMatchButtonObj;
    public GameObject m_BonusButtonObj;
    public GameObject m_WinStatusPanelObj;
    public Text m_WinTimesText;
    public Text m_BonusBaseTimesText;
    [Space(10)]
    public GameObject facebookVersusLock;
    public Text facebookVersusTextComponent;
    public Button facebookVersusButtonComponent;

    private void Awake() {
        m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
    }
    private void OnEnable() {
        // The rank is 1-based when indexing m_RankDataList. Rank 1 reads element 0, and a rank of
        // 0 or above the list count would index out of range.
        int m_RankNumber = MonoSingleton<Player>.Instance.m_RemoteAttData.battle_rank;
        m_PlayerRankTextComponent.text = (m_RankNumber).ToString();
        m_BetCountTextComponent.text = MonoSingleton<DataCenter>.Instance.m_RankDataList[m_RankNumber - 1].tickets.ToString();
        int m_BounsStageCurrentCount = MonoSingleton<Player>.Instance.m_RemoteData.standing_data.bonus_count;
        // The bonus-stage target is fixed at 6 and shown as "/6".
        int m_BounsStageMaxCount = 6;
        m_BounsStageCurrentCountTextComponent.text = m_BounsStageCurrentCount.ToString();
        m_BounsStageTargetCountTextComponent.text = "/" + m_BounsStageMaxCount;
        m_PlayerRemainGoldTextComponent.text = MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold.ToString();
		// The bonus branch hides the mode logo, coin cost, quick match button and win status, and
		// shows the bonus button. The multiplayer branch only sets texts and changes no object's
		// active state.
		if (MonoSingleton<Player>.Instance.m_isOpenBonusStage) {			
			m_TitleText.text = LanguageParser.GetText("BonusPlay");
			m_ModeLogoObj.SetActive(false);
			m_PayCoinObj.SetActive(false);
			m_QucikMatchButtonObj.SetActive(false);
			m_BonusButtonObj.SetActive(true);
			m_WinStatusPanelObj.SetActive(false);
		} else {
			m_TitleText.text = LanguageParser.GetText("Multiplayer");
			m_WinTimesText.text = MonoSingleton<Player>.Instance.m_VersusWinTimes.ToString();
			m_BonusBaseTimesText.text = "/" + MonoSingleton<Player>.Instance.m_BonusWinBaseTimes.ToString();
		}
    }
    private void Update() {
        // Escape returns to team selection only after the lobby page transition has finished and
        // the phase is SelectMatchMode, so Escape pressed during a transition is ignored.
        if (MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete()) {
            if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectMatchMode) {
                if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape()) {
                    BackToSelectTeam();
                }
            }
        }
    }
    public void BonusGame() {
        m_LobbyStage.ChangePhaseToBonusStageFromSelectMatchMode();
    }
    public void QuickGame() {
        m_LobbyStage.ChangePhaseToQuickBattleFromSelectMatchMode();
    }
    public void CreateGame() {
        m_LobbyStage.ChangePhaseToMatchRoomFromSelectMatchMode();
    }
    public void JoinGame() {
        m_LobbyStage.ChangePhaseToBrowseGameListFromSelectMatchMode();
    }
    public void GoToMainMenu() {
        // Sound effect 24 plays before the phase changes to the main menu.
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(24);
        m_LobbyStage.ChangePhaseToMainMenuFromSelectMatchMode();
    }
    public void BackToSelectTeam() {
        m_LobbyStage.ChangePhaseToSelectTeamFromSelectMatchMode();
    }
}
