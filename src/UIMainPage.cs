/*
 * Drives the lobby's main menu panel. It fills in the player's name, portrait, rank, gold and
 * emerald texts and the mail, team and free-gacha badges, and it turns taps on the menu buttons
 * into lobby phase changes. Awake pulls the player, the audio manager, the lobby stage and the
 * main panel's button animators from singletons. Initial and OnEnable then refresh what is shown.
 * Button handlers come in pairs: press-down sets the animator's Btn_Pressed flag, and press-up
 * clears it, ignores the release if the pointer moved further than m_DragFactorValue, and
 * otherwise asks m_LobbyStage for the matching phase.
 */
using UnityEngine;
using UnityEngine.UI;
using Packet;

public class UIMainPage : MonoBehaviour
{
    //Local Ref.
    [Header("Runtime Ref.")]
    public Player m_Player;

    public LobbyStage m_LobbyStage;
    public AudioManager m_AudioManager;

    public Animator m_StoryButtonAnimator;
    public Animator m_VersusButtonAnimator;
    public Animator m_TeamButtonAnimator;
    public Animator m_MailButtonAnimator;
    public Animator m_RankButtonAnimator;
    public Animator m_CommunityButtonAnimator;
    public Animator m_GachaButtonAnimator;
    public Animator m_ShopButtonAnimator;
    public Animator m_OptionButtonAnimator;

    public SceneLobbyMainPanel m_SceneLobbyMainPanel;
    [Header("Editor Ref")]
    public Transform m_MainPanelBtnRotTransform;
    public Text m_PlayerName;
    public Image m_PlayerImage;

    public Text m_PlayerRankTextComponent;

    public Text m_StaminaRemainTimeText;
    
    public Text m_StaminaRemainText;
    
    public Text m_GoldTextComponent;
    public Text m_EmeraldTextComponent;

    public GameObject mailStateGameObject;
    public Text mailStateTextComponent;

    public GameObject teamStateGameObject;
    public Text teamStateTextComponent;

    public Text newMessageCount;

    public GameObject m_GachaFreeMessageObj;
    public Text m_GachaFreeMessageText;

    public UINoticeWindow uINoticeWindowPrefab;

    public ScrollRect m_ScrollRect;
    public PageMain m_PageMain;

    /// <summary>
    /// Every PressUp handler compares this against the screen distance between press and release.
    /// With 6, a press at (100,100) released at (104,103) has moved 5 pixels and counts as a tap,
    /// while a 7-pixel move counts as a drag and opens nothing.
    /// </summary>
    [Header("Editor Param.")]
    [Tooltip("判斷拖拉的最小值, 越小越容易判定為拖動, 越大越容易判定為點擊 Default = 6.0")]
    public float m_DragFactorValue;

    [Tooltip("是否要跟DPI連動? 勾選的話移動距離會再乘上DPI(功能未實作)")]
    public bool m_IsDragAssociateWithDPI;

    [Space(10)]
    public RectTransform m_SingleStageBtnTrans;
    public RectTransform m_TeamBuildBtnTrans;
    public RectTransform m_GachaBtnTrans;
    public RectTransform m_ShopBtnTrans;
    public RectTransform m_CoinTreeBtnTrans;
    public RectTransform m_CoinTree1BtnTrans;
    public RectTransform m_VersusBtnTrans;
    
    /// <summary>
    /// Write-only. It sets the count text and shows the parent badge only for positive values, so 0
    /// or a negative count hides it. Nothing happens while the text or its parent is missing.
    /// </summary>
    public int newMsgCount
    {
        set
        {
            if (newMessageCount == null || newMessageCount.gameObject.transform.parent == null) return; 

            newMessageCount.text = value.ToString();
            newMessageCount.gameObject.transform.parent.gameObject.SetActive(value > 0);
        }
    }

    /// <summary>
    /// Overwrites any inspector values for the runtime refs before Initial and OnEnable use them.
    /// StageManager and the UIManager lobby hierarchy must already exist, because it reads straight
    /// through them.
    /// </summary>
    void Awake()
    {
        m_Player = Player.Instance;
        m_AudioManager = AudioManager.Instance;

        //Initial Ref.
        m_LobbyStage = StageManager.Instance.m_LobbyStage;
        m_SceneLobbyMainPanel = MonoSingleton<UIManager>.Instance.m_UILobby.m_LobbySceneRoot.m_MainPanel;

        m_StoryButtonAnimator = m_SceneLobbyMainPanel.m_StoryUIAnimator;
        m_VersusButtonAnimator = m_SceneLobbyMainPanel.m_VersusUIAnimator;
        m_TeamButtonAnimator = m_SceneLobbyMainPanel.m_TeamUIAnimator;
        m_MailButtonAnimator = m_SceneLobbyMainPanel.m_MailUIAnimator;
        m_RankButtonAnimator = m_SceneLobbyMainPanel.m_RankUIAnimator;
        m_CommunityButtonAnimator = m_SceneLobbyMainPanel.m_CommunityUIAnimator;
        m_GachaButtonAnimator = m_SceneLobbyMainPanel.m_GachaUIAnimator;
        m_ShopButtonAnimator = m_SceneLobbyMainPanel.m_ShopUIAnimator;
        m_OptionButtonAnimator = m_SceneLobbyMainPanel.m_OptionUIAnimator;
    }

    /// <summary>
    /// Refreshes the currency and rank texts and always sets the name, whereas OnEnable sets the
    /// name only for a bound account.
    /// </summary>
    public void Initial()
    {
        m_Player = Player.Instance;
        RefreshPlayerAttStatus();
        m_PlayerName.text = m_Player.GetPlayerName();
    }

    /// <summary>
    /// Creates a new window on each call and parents it under the lobby's window container. It
    /// resets the scale to 1 after reparenting, then loads the notice URL from the game settings
    /// with the flag false; OnEnable opens the same window with true.
    /// </summary>
    public void OpenNoticeWindow()
    {
        UINoticeWindow _windowInstance = Instantiate(uINoticeWindowPrefab);
        _windowInstance.windowRectTransform.SetParent(MonoSingleton<UIManager>.Instance.m_UILobby.windowTransform);
        _windowInstance.windowRectTransform.localScale = Vector3.one;
        _windowInstance.Initial(DataTable.Instance.GetOZGameSetting().noticeWindowUrl, false);
    }

    void RefreshPlayerAttStatus()
    {
        m_GoldTextComponent.text = Player.Instance.m_RemoteAttData.account_gold.ToString();
        // The shown emerald total adds both balances, so 30 account plus 20 official shows 50.
        m_EmeraldTextComponent.text = (Player.Instance.m_RemoteAttData.account_emerald + Player.Instance.m_RemoteAttData.official_emerald).ToString();
        m_PlayerRankTextComponent.text = Player.Instance.m_RemoteAttData.battle_rank.ToString();
    }

    /// <summary>
    /// Runs each time the panel becomes active, so the portrait, rank and badges are re-read from
    /// the current player data.
    /// </summary>
    void OnEnable()
    {
        if (Player.Instance.m_LocalData.m_IsBind)
        {
            m_PlayerName.text = Player.Instance.GetPlayerName();
        }

        RefreshPlayerImage();

        m_PlayerRankTextComponent.text = m_Player.m_RemoteAttData.battle_rank.ToString();

        RefeshPanelState();

        if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressComplete && Player.Instance.openNoticePageFlag == true)
        {
            // The flag is cleared before the date check, so the automatic notice is tried once per
            // setting of the flag, even when the date blocks it.
            Player.Instance.openNoticePageFlag = false;
            // Opens only when today's date differs from the stored date; on that exact day the
            // window stays closed.
            if (System.DateTime.Now.Date != Player.Instance.m_LocalData.nextOpenNoticePageDate.Date)
            {
                UINoticeWindow _windowInstance = Instantiate(uINoticeWindowPrefab);
                _windowInstance.Initial(DataTable.Instance.GetOZGameSetting().noticeWindowUrl, true);
                _windowInstance.windowRectTransform.SetParent(MonoSingleton<UIManager>.Instance.m_UILobby.windowTransform);
                _windowInstance.windowRectTransform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// A bound account fetches its Facebook picture asynchronously and receives it in
    /// RequestUserImageReaction. Any other account loads the current team captain's hero icon
    /// prefab and copies the sprite from its Image.
    /// </summary>
    void RefreshPlayerImage()
    {
        if (m_Player.m_LocalData.m_IsBind)
        {
            SocketNetManager.Instance.m_FacebookAgent.RequestFBUserImage(m_Player.m_LocalData.m_FacebookID, RequestUserImageReaction);
        }
        else
        {
            // Any failure while loading the icon or reading its Image leaves the current sprite
            // unchanged.
            try
            {
                
                Object image_ad = ResourceManager.Instance.LoadAsset("UI/Character/Icon/Hero/Icon_" + IDConverter.GetStringID(m_Player.m_LocalData.m_CurrentTeam.captain));

                m_PlayerImage.sprite = (image_ad as GameObject).GetComponent<Image>().sprite;
            }
            catch (System.Exception)
            {
            }
        }        
    }

    /// <summary>
    /// A null sprite is ignored and the previous picture stays. A valid sprite is also kept on the
    /// player as m_FacebookImage.
    /// </summary>
    void RequestUserImageReaction(Sprite _sprite)
    {
        if (_sprite != null)
        {
            m_PlayerImage.sprite = _sprite;
            m_Player.m_FacebookImage = _sprite;
        }
    }

    public void StoryButtonPressDown()
    {
        m_StoryButtonAnimator.SetBool("Btn_Pressed", true);
    }

    public void StoryButtonPressUp(Vector2 _StartPos, Vector2 _EndPos, bool changePahse)
    {
        m_StoryButtonAnimator.SetBool("Btn_Pressed", false);

        // After a drag, the release only resets the animator; every PressUp handler has the same
        // early return.
        if (Vector2.Distance(_StartPos, _EndPos) > m_DragFactorValue)
        {
            return;
        }

        // A zero is_open_story_mode shows the locked message instead of entering the map, whatever
        // changePahse is.
        if (m_Player.m_RemoteAttData.is_open_story_mode == 0)
        {
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("UnlockChallenge"), false, null, null);
        }
        else
        {
            // changePahse comes from the button's enabled field. A release while the lobby is in
            // any phase other than MainMenu is ignored.
            if (changePahse && m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.MainMenu)
            {
                m_LobbyStage.ChangePhaseToBrowseMapFromMainMenu();
            }
        }
    }

    public void VersusButtonPressDown()
    {
        m_VersusButtonAnimator.SetBool("Btn_Pressed", true);
    }

    public void VersusButtonPressUp(Vector2 _StartPos, Vector2 _EndPos, bool changePahse)
    {
        m_VersusButtonAnimator.SetBool("Btn_Pressed", false);

        if (Vector2.Distance(_StartPos, _EndPos) > m_DragFactorValue)
        {
            return;
        }

        if (changePahse && m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.MainMenu)
        {
            m_LobbyStage.ChangePhaseToSelectTeamFromMainMenu();
        }
    }

    public void TeamButtonPressDown()
    {
        m_TeamButtonAnimator.SetBool("Btn_Pressed", true);
    }

    public void TeamButtonPressUp(Vector2 _StartPos, Vector2 _EndPos, bool changePahse)
    {
        m_TeamButtonAnimator.SetBool("Btn_Pressed", false);

        if (Vector2.Distance(_StartPos, _EndPos) > m_DragFactorValue)
        {
            return;
        }

        if (changePahse && m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.MainMenu)
        {
            m_LobbyStage.ChangePhaseToTeamEditFromMainMenu();
        }
    }

    public void MailButtonPressDown()
    {
        m_MailButtonAnimator.SetBool("Btn_Pressed", true);
    }

    public void MailButtonPressUp(Vector2 _StartPos, Vector2 _EndPos, bool changePahse)
    {
        m_MailButtonAnimator.SetBool("Btn_Pressed", false);

        if (Vector2.Distance(_StartPos, _EndPos) > m_DragFactorValue)
        {
            return;
        }

        // Mail, Rank, Community and Option gate only on changePahse and do not check the current
        // phase.
        if (changePahse)
        {
            m_LobbyStage.ChangePhaseToMailFromMainMenu();
        }
    }

    public void RankButtonPressDown()
    {
        m_RankButtonAnimator.SetBool("Btn_Pressed", true);
    }

    public void RankButtonPressUp(Vector2 _StartPos, Vector2 _EndPos, bool changePahse)
    {
        m_RankButtonAnimator.SetBool("Btn_Pressed", false);

        if (Vector2.Distance(_StartPos, _EndPos) > m_DragFactorValue)
        {
            return;
        }

        if (changePahse)
        {
            m_LobbyStage.ChangePhaseToRankFromMainMenu();
        }
    }

    public void CommunityButtonPressDown()
    {
        m_CommunityButtonAnimator.SetBool("Btn_Pressed", true);
    }

    public void CommunityButtonPressUp(Vector2 _StartPos, Vector2 _EndPos, bool changePahse)
    {
        m_CommunityButtonAnimator.SetBool("Btn_Pressed", false);

        if (Vector2.Distance(_StartPos, _EndPos) > m_DragFactorValue)
        {
            return;
        }

        if (changePahse)
        {
            m_LobbyStage.ChangePhaseToCommunityFromMainMenu();
        }
    }

    public void GachaButtonPressDown()
    {
        m_GachaButtonAnimator.SetBool("Btn_Pressed", true);
    }

    public void GachaButtonPressUp(Vector2 _StartPos, Vector2 _EndPos, bool changePahse)
    {
        m_GachaButtonAnimator.SetBool("Btn_Pressed", false);

        if (Vector2.Distance(_StartPos, _EndPos) > m_DragFactorValue)
        {
            return;
        }

        if (changePahse && m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.MainMenu)
        {
            m_LobbyStage.ChangePhaseToGachaFromMainMenu();
        }
    }

    public void ShopButtonPressDown()
    {
        m_ShopButtonAnimator.SetBool("Btn_Pressed", true);
    }

    public void ShopButtonPressUp(Vector2 _StartPos, Vector2 _EndPos, bool changePahse)
    {
        m_ShopButtonAnimator.SetBool("Btn_Pressed", false);

        if (Vector2.Distance(_StartPos, _EndPos) > m_DragFactorValue)
        {
            return;
        }

        if (changePahse && m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.MainMenu)
        {
            m_LobbyStage.ChangePhaseToShopFromMainMenu();
        }
    }

    /// <summary>
    /// Acts only from MainMenu. pagetype 0 sets the shop index to 1 and pagetype 1 sets it to 4;
    /// any other value keeps the previous index before opening the shop.
    /// </summary>
    public void GoToShop(int pagetype)
    {
        if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.MainMenu)
        {
            if (pagetype == 0)
            {
                StageManager.Instance.m_ShopIndex = 1;
            }
            else if (pagetype == 1)
            {
                StageManager.Instance.m_ShopIndex = 4;
            }

            m_LobbyStage.ChangePhaseToShopFromMainMenu();
        }
    }
    public void OptionButtonPressDown()
    {
        m_OptionButtonAnimator.SetBool("Btn_Pressed", true);

    }

    public void OptionButtonPressUp(Vector2 _StartPos, Vector2 _EndPos, bool changePahse)
    {
        m_OptionButtonAnimator.SetBool("Btn_Pressed", false);

        if (Vector2.Distance(_StartPos, _EndPos) > m_DragFactorValue)
        {
            return;
        }

        if (changePahse)
        {
            m_LobbyStage.ChangePhaseToOptionFromMainMenu();
        }
    }

    /// <summary>
    /// The farm is a stage of its own: the lobby fades in its loading screen and changes to it, as
    /// it does for a battle.
    /// </summary>
    public void FarmButtonPressUp(Vector2 _StartPos, Vector2 _EndPos, bool changePahse)
    {
        if (Vector2.Distance(_StartPos, _EndPos) > m_DragFactorValue)
        {
            return;
        }

        if (changePahse && m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.MainMenu)
        {
            // The next stage is set before the phase changes to WaitFadeIn, so it is already in
            // place when the fade-in starts.
            m_LobbyStage.m_NextStage = StageManager.StageList.FarmStage;
            m_LobbyStage.ChangePhase(LobbyStage.PhaseList.WaitFadeIn, false, false);
        }
    }

    /// <summary>
    /// Maps the x component to opposite rotations around Z. The buttons get (x − 0.5) × 80 degrees
    /// and the camera root gets the negative: x = 0.5 gives 0 for both, x = 1 gives 40 and −40, and
    /// x = 0 gives −40 and 40. The y component is ignored.
    /// </summary>
    public void RotUI(Vector2 _Vec2Value)
    {
        Quaternion tempQuaternion = Quaternion.identity;

        tempQuaternion.eulerAngles = new Vector3(0, 0, (_Vec2Value.x - 0.5f) * 80);

        m_MainPanelBtnRotTransform.GetComponent<Transform>().rotation = tempQuaternion;

        tempQuaternion.eulerAngles = new Vector3(0, 0, (_Vec2Value.x - 0.5f) * -80);
        m_SceneLobbyMainPanel.m_CamRotRoot.rotation = tempQuaternion;
    }

    /// <summary>
    /// These write to m_PageMain, not to the Text fields that RefreshPlayerAttStatus fills.
    /// </summary>
    public void SetGold(int gold)
    {
        m_PageMain.gold = gold;
    }

    public void SetDiamond(int diamond)
    {
        m_PageMain.diamond = diamond;
    }
	
    /// <summary>
    /// Rebuilds the three badges from shared data. Mail counts entries with a non-zero message_sid,
    /// and team checks the new-character list. FREE appears after the tutorial only when both
    /// free-gacha status and remaining times are positive, so status 1 with 0 remaining hides it.
    /// </summary>
    public void RefeshPanelState()
	{
		int _messageCount = DataCenter.Instance.m_Data.m_MailDataList.FindAll(x => x.message_sid != 0L).Count;
		mailStateTextComponent.text = "NEW";
		mailStateGameObject.SetActive(_messageCount > 0);
		
		teamStateTextComponent.text = "NEW";		
		teamStateGameObject.SetActive(Player.Instance.m_LocalData.m_NewCharacterIDList.Count > 0);

        if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressComplete)
        {
            m_GachaFreeMessageText.text = "FREE";
            m_GachaFreeMessageObj.SetActive(Player.Instance.m_FreeGachaStatus > 0 && Player.Instance.m_FreeGachaRemainTimes > 0);
        }
        else
        {
            // Before the tutorial is complete, the free badge is always hidden.
            m_GachaFreeMessageObj.SetActive(false);
        }
	}
}
