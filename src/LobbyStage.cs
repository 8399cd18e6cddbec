/*
 * Runs the lobby as a per-frame phase machine. Awake caches the singleton managers and leaves the
 * phase at None, and Update then calls one handler for the PhaseList value in m_CurrentPhase. Each
 * handler uses the self-clearing IsFirstTime flag to do its setup once on entry, then polls
 * loaders, animators and input every frame until it calls ChangePhase. The usual path is Load,
 * Initial, WaitFadeOut, MainMenuLoad, MainMenu; escape prompts lead from MainMenu through
 * MainMenuEnd with m_NextPhase set to Release. Tutorial steps run as coroutines started on the
 * first MainMenu frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Packet;

#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable CS0162
#pragma warning disable CS0168

public partial class LobbyStage : MonoBehaviour
{
    /// <summary>
    /// Manager references, all replaced in Awake by the MonoSingleton instances, so any values set
    /// in the inspector are overwritten at startup.
    /// </summary>
    [Header("Runtime Ref.")]
    public Player m_Player;
    public UIManager m_UIManager;
    public SceneManager m_SceneManager;
    public AudioManager m_AudioManager;
    public StageManager m_StageManager;
    public ModelManager m_ModelManager;
    public DataCenter m_DataCenter;
    public SocketNetManager m_SocketNetManager;

    /// <summary>
    /// Lobby UI, scene root and page animators, assigned on the first Initial frame; phases that
    /// read them must run after Initial.
    /// </summary>
    [Space(10.0f)]
    public UILobby m_UILobby;
    public UILoading m_UILoading;
    public LobbySceneRoot m_LobbySceneRoot;
    public Animator m_SceneChangePageAnimator;
    public Animator m_UIChangePageAnimator;

    [Header("Runtime Param.")]
    public PhaseList m_PrePhase;

    /// <summary>
    /// Phase that Update dispatches on. Awake sets it to None, which has no case in Update, so
    /// nothing runs until a phase is set.
    /// </summary>
    private PhaseList m_CurrentPhaseCache;        //  表示目前階段
    public PhaseList m_CurrentPhase { get { return m_CurrentPhaseCache; } set { m_CurrentPhaseCache = value; } }
    /// <summary>
    /// Target read by TitleEndPhaseUpdate. GoToStartPage, CheckYesAction and ForcedToStartPage set
    /// it to Release before leaving the current phase.
    /// </summary>
    private PhaseList m_NextPhaseCache;            //  下一步進入哪個階段     
    public PhaseList m_NextPhase { get { return m_NextPhaseCache; } set { m_NextPhaseCache = value; } }

    /// <summary>
    /// Stage the lobby was entered from. InitialPhaseUpdate and WaitFadeOutPhaseUpdate choose their
    /// next phase from it, with None treated as the first entry.
    /// </summary>
    public StageManager.StageList m_PreStage = StageManager.StageList.None;
    public StageManager.StageList m_NextStage = StageManager.StageList.None;
    /// <summary>
    /// Cleared by ForcedToStartPage when it acts on the request.
    /// </summary>
    public bool isForcedToStartPage = false;

    [Header("Editor Param.")]
    public bool m_SkipLoginCheck = false;
   
    [HideInInspector]
    public bool m_isFormEditor = false;                 // 是不是從Unity編輯器切換過來的
    [HideInInspector]
    public bool m_isBattleToLobby = false;              // 是否是從戰鬥關卡回來
    
    //錨定大廳的stage流程行為(且把正在開始的錨定起來)
    private PhaseList m_TeamEditPrePhase = PhaseList.Release;   // 單機版玩法 記錄進入戰鬥或編輯隊伍前的Stage階段，戰鬥完成時才知道回到哪裡
    
    /// <summary>
    /// Exit-route flags, all reset on the first MainMenuLoad frame; the start-page actions set
    /// m_isGoToStartPage.
    /// </summary>
    bool m_isGoToStartPage = false;
    bool m_isGoToTeamEdit = false;
    bool m_isGoToSingleLobby = false;
    bool m_isGoToVersusLobby = false;

    long m_SingleEndTime = -1;

    private bool _IsFirstTime = false;
    /// <summary>
    /// One-shot flag: a read while it is true clears it and still returns true, so only the first
    /// read after it is set sees true. Each phase handler reads it once at its top; a second read
    /// in the same frame would get false.
    /// </summary>
    private bool IsFirstTime    // 注意，每次首次進入Phase的時候呼叫
    {
        get {
            if (_IsFirstTime) {
                _IsFirstTime = false;
                return !(_IsFirstTime);
            }
            return _IsFirstTime;
        }
        set { _IsFirstTime = value; }
    }

    /// <summary>
    /// Whether the next menu phase should animate the UI page (m_ChangeUI) and the scene page
    /// (m_ChangeScene). Start sets both, and the first MainMenu frame clears both after firing its
    /// triggers.
    /// </summary>
    private bool m_ChangeUI = false;
    private bool m_ChangeScene = false;
    /// <summary>
    /// Polled by the tutorial coroutines to learn that RotCoroutine has finished.
    /// </summary>
    private bool m_isTutorialRotateFinish = false;
    private bool m_isWaitLoad = false;          //  檢查是不是足夠
    private bool m_isWaitFade = false;

    // Setup Flow
    private bool m_isLoadResource = false;
    private bool m_isTeamInitial = false;

    /// <summary>
    /// Polled by GetCoinTreeTutorial after ReguestTutorialProgress, to wait until the progress
    /// request is done.
    /// </summary>
    private bool m_isSendTutorialProgressEnd = false;

    public GashaponMachine m_GachaData;
    public int m_GachaCount;

    private List<MapStage> waitSyncMapData = new List<MapStage>();
    private TutorialProgress m_SendTutorialProgress = TutorialProgress.TutorialProgressComplete;

    /// <summary>
    /// Caches every manager singleton and parks the phase at None, before Start runs.
    /// </summary>
    void Awake()
    {
        m_Player = MonoSingleton<Player>.Instance;
        m_UIManager = MonoSingleton<UIManager>.Instance;
        m_SceneManager = MonoSingleton<SceneManager>.Instance;
        m_AudioManager = MonoSingleton<AudioManager>.Instance;
        m_StageManager = MonoSingleton<StageManager>.Instance;
        m_ModelManager = MonoSingleton<ModelManager>.Instance;
        m_DataCenter = MonoSingleton<DataCenter>.Instance;
        m_SocketNetManager = MonoSingleton<SocketNetManager>.Instance;

        m_CurrentPhase = PhaseList.None;
    }

    // Use this for initialization
    void Start ()
    {
        // Arms the first-entry flag and requests both UI and scene page changes for the first menu
        // entry.
        IsFirstTime = true;

        m_ChangeUI = true;
        m_ChangeScene = true;
    }

    // Update is called once per frame
    void Update ()
    {
         // One handler runs per frame. Phases with no case, such as None, do nothing, and
         // QuickBattle only checks for a forced return to the start page.
         switch(m_CurrentPhase)
        {
            case (PhaseList.Load): LoadPhaseUpdate (); break;
            
            case (PhaseList.Initial): InitialPhaseUpdate (); break;
            case (PhaseList.WaitFadeOut): WaitFadeOutPhaseUpdate(); break;

            case (PhaseList.TitleLoad): TitleLoadPhaseUpdate(); break;
            case (PhaseList.Title): TitlePhaseUpdate(); break;
            case (PhaseList.TitleEnd): TitleEndPhaseUpdate(); break;
            
            case (PhaseList.MainMenuLoad): MainMenuLoadPhaseUpdate(); break;
            case (PhaseList.MainMenu): MainMenuPhaseUpdate (); break;
            case (PhaseList.MainMenuEnd): MainMenuEndPhaseUpdate(); break;

            case (PhaseList.TeamEditLoad): TeamEditLoadPhaseUpdate (); break;
            case (PhaseList.TeamEdit): TeamEditPhaseUpdate (); break;
            case (PhaseList.TeamEditEnd): TeamEditEndPhaseUpdate (); break;

            case (PhaseList.BrowseMapLoad): BrowseMapLoadUpdate (); break;
            case (PhaseList.BrowseMap): BrowseMapUpdate (); break;
            case (PhaseList.BrowseMapEnd): BrowseMapEndUpdate (); break;

            case (PhaseList.SelectMatchMode): SelectMatchModePhaseUpdate (); break;
            case (PhaseList.SelectMatchModeEnd): SelectMatchModeEndPhaseUpdate (); break;

            case (PhaseList.BrowseGameList): BrowseGameListPhaseUpdate (); break;
            case (PhaseList.BrowseGameListEnd): BrowseGameListEndPhaseUpdate (); break;

            case (PhaseList.MatchRoom): MatchRoomPhaseUpdate (); break;
            case (PhaseList.MatchRoomEnd): MatchRoomEndPhaseUpdate (); break;

            case (PhaseList.WaitFadeIn): WaitFadeInPhaseUpdate(); break;

            case (PhaseList.Release): ReleasePhaseUpdate (); break;

            case (PhaseList.SelectTeamLoad): SelectTeamLoadUpdate(); break;
            case (PhaseList.SelectTeam): SelectTeamUpdate(); break;
            case (PhaseList.SelectTeamEnd): SelectTeamEndUpdate(); break;

            case (PhaseList.SelectTeamStoryLoad): SelectTeamStoryLoadUpdate (); break;
            case (PhaseList.SelectTeamStory): SelectTeamStoryPhaseUpdate (); break;
            case (PhaseList.SelectTeamStoryEnd): SelectTeamStoryEndUpdate (); break;

            case (PhaseList.OptionLoad): OptionLoadPhaseUpdate(); break;
            case (PhaseList.Option): OptionPhaseUpdate(); break;
            case (PhaseList.OptionEnd): OptionEndPhaseUpdate(); break;

            case (PhaseList.CommunityLoad): CommunityLoadPhaseUpdate(); break;
            case (PhaseList.Community): CommunityPhaseUpdate(); break;
            case (PhaseList.CommunityEnd): CommunityEndPhaseUpdate(); break;

            case (PhaseList.BrowseStageDetail): BrowseStageDetailPhaseUpdate (); break;
            case (PhaseList.BrowseStageDetailEnd): BrowseStageDetailEndPhaseUpdate (); break;

            case (PhaseList.ShopLoad): ShopLoadPhaseUpdate(); break;
            case (PhaseList.Shop): ShopPhaseUpdate(); break;
            case (PhaseList.ShopEnd): ShopEndPhaseUpdate(); break;
            
            case (PhaseList.GachaLoad): GachaLoadPhaseUpdate(); break;
            case (PhaseList.Gacha): GachaPhaseUpdate(); break;
            case (PhaseList.GachaEnd): GachaEndPhaseUpdate(); break;

            case (PhaseList.GachaShowLoad): GachaShowLoadPhaseUpdate(); break;
            case (PhaseList.GachaShowA): GachaShowAPhaseUpdate(); break;
            case (PhaseList.GachaShowB): GachaShowBPhaseUpdate(); break;
            case (PhaseList.GachaShowEndA): GachaShowEndAPhaseUpdate(); break;
            case (PhaseList.GachaShowEndB): GachaShowEndBPhaseUpdate(); break;

            case (PhaseList.RankLoad): RankLoadPhaseUpdate(); break;
            case (PhaseList.Rank): RankPhaseUpdate(); break;
            case (PhaseList.RankEnd): RankEndPhaseUpdate(); break;

            case (PhaseList.MailLoad): MailLoadPhaseUpdate(); break;
            case (PhaseList.Mail): MailPhaseUpdate(); break;
            case (PhaseList.MailEnd): MailEndPhaseUpdate(); break;

            case (PhaseList.QuickBattle): CheckIsForcedToStartPage (); break;
            case (PhaseList.QuickBattleEnd): QuickBattleEndPhaseUpdate (); break;
        }
    }

    void LoadPhaseUpdate()
    {
        // Starts loading the lobby UI once; later frames only poll.
        if (IsFirstTime) {
            m_UIManager.LoadUI(UIManager.UIList.UILobby);
        }

        // Waits until UI, audio and model loading all report done.
        if (m_UIManager.IsUILoadComplete() && m_AudioManager.IsLoadFlowComplete() && m_ModelManager.IsModelLoadComplate()) {
            ChangePhase(PhaseList.Initial);
        }
    }

    void InitialPhaseUpdate ()
    {
        // Wires the loading and lobby UI and the UI page animator. The scene root comes from the
        // lobby UI and is also stored on the SceneManager, and the scene page animator is taken
        // from it.
        if (IsFirstTime)
        {
            m_UILoading = m_UIManager.m_UILoading;
            m_UILobby = m_UIManager.m_UILobby;
            m_UIChangePageAnimator = m_UILobby.m_PageControlAnimator;

            m_SceneManager.m_LobbySceneRoot = m_UILobby.m_LobbySceneRoot;
            m_LobbySceneRoot = m_SceneManager.m_LobbySceneRoot;
            m_SceneChangePageAnimator = m_LobbySceneRoot.m_ChangePageAnimator;

            if (m_PreStage == StageManager.StageList.TeachStage) {
                ChangePhase(PhaseList.WaitFadeOut);
            }
        }

        // Every m_PreStage value ends in WaitFadeOut. TeachStage goes through the first-entry
        // branch above; None and every other stage go through these checks.
        if (m_PreStage == StageManager.StageList.None) {   // 第一次進入Lobby
            ChangePhase(PhaseList.WaitFadeOut);
        } else if (m_PreStage != StageManager.StageList.TeachStage) {
            ChangePhase(PhaseList.WaitFadeOut);
        }
    }

    void TryLoginAction(Packet.UserLoginRes _LoginResPak)
    {
        // Status code 1 continues to the fade-out. Any other code drops the connection and shows a
        // failure message whose confirm callback is GoToStartPage.
        if(_LoginResPak.status_code == 1)
        {
            ChangePhase(PhaseList.WaitFadeOut);
        }
        else
        {
            m_SocketNetManager.DisconnectFromServer();
            m_UILoading.HideSmallLoading();
            m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"),false,GoToStartPage,null);
        }
    }

    void WaitFadeOutPhaseUpdate ()
    {
        // Starts the black-screen and loading-screen fade-outs once and hides the small loading
        // indicator.
        if (IsFirstTime)
        {
            m_UIManager.m_UILoading.BlackScreenFadeOut();
            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
            MonoSingleton<UIManager>.Instance.m_UILoading.LoadingScreenFadeOut();
        }
        // After the black-screen fade-out, a return from SingleStage with current stage "0002"
        // goes to SelectMatchMode. Every other case goes to MainMenuLoad with both page flags.
        if (m_UIManager.m_UILoading.IsBlackScreenFadeOutComplete())
        {
            if (m_PreStage == StageManager.StageList.SingleStage && m_Player.m_CurrentPlayingStage == "0002")
            {
                ChangePhase(PhaseList.SelectMatchMode, true, true);
            }
            else if (m_PreStage == StageManager.StageList.VersusStage)
            {
                ChangePhase(PhaseList.MainMenuLoad, true, true);
            }
            else if (m_PreStage == StageManager.StageList.TeachStage)
            {
                ChangePhase(PhaseList.MainMenuLoad, true, true);
            }
            else
            {
                ChangePhase(PhaseList.MainMenuLoad, true, true);    // 從戰鬥關卡回來
            }
        }
    }

    /// <summary>
    /// Moves to Title only when both page-change flags are set; otherwise it stays in TitleLoad
    /// every frame.
    /// </summary>
    void TitleLoadPhaseUpdate ()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI) {
            }
            if (m_ChangeScene) {
            }
        }

        // 各種狀態改變完成時
        if (m_ChangeUI && m_ChangeScene) 
            ChangePhase(PhaseList.Title, true, true);
    }

    /// <summary>
    /// Nothing here calls ChangePhase, so this phase lasts until another method changes it.
    /// </summary>
    void TitlePhaseUpdate ()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI) {
            }
            if (m_ChangeScene) {

            }
        }
    }

    void TitleEndPhaseUpdate ()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI) {
            }
            if (m_ChangeScene) {
            }
        }

        // Hands off to whatever m_NextPhase holds, once both flags are set.
        if (m_ChangeUI && m_ChangeScene) 
            ChangePhase(m_NextPhase, true, true);
    }
    
    /// <summary>
    /// Always enters MainMenu on the first frame. The four-way branch passes the current m_ChangeUI
    /// and m_ChangeScene values through, e.g. UI true and scene false gives ChangePhase(MainMenu,
    /// true, false).
    /// </summary>
    void MainMenuLoadPhaseUpdate ()
    {
        // Resets the exit-route flags and initializes only the panels whose page is going to
        // change.
        if (IsFirstTime)
        {
            m_isGoToStartPage = false;
            m_isGoToTeamEdit = false;
            m_isGoToSingleLobby = false;
            m_isGoToVersusLobby = false;

            if (m_ChangeUI) {
                m_UILobby.m_UIMainPanel.Initial();
            }
            if (m_ChangeScene) {
                m_LobbySceneRoot.m_MainPanel.Initial();
            }
        }
        
        // 各種狀態改變完成時
        if (m_ChangeUI && m_ChangeScene)
            ChangePhase(PhaseList.MainMenu, true, true);

        else if (m_ChangeUI && !m_ChangeScene)
            ChangePhase(PhaseList.MainMenu, true, false);

        else if (!m_ChangeUI && m_ChangeScene)
            ChangePhase(PhaseList.MainMenu, false, true);

        else
            ChangePhase(PhaseList.MainMenu, false, false);
    }

    /// <summary>
    /// Yes on the escape prompt: same route as GoToStartPage, plus saving the local player data.
    /// The phase change comes before the black-screen fade-in starts.
    /// </summary>
    void CheckYesAction()
    {
        m_isGoToStartPage = true;
        m_NextPhase = PhaseList.Release;

        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        ChangePhase(PhaseList.MainMenuEnd, true, true);
        MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeIn();
        m_Player.SavePlayerLocalSaveData();
    }



    /// <summary>
    /// Leaves through MainMenuEnd with m_NextPhase set to Release and starts the black-screen
    /// fade-in, whatever the current phase is.
    /// </summary>
    public void GoToStartPage()
    {
        m_isGoToStartPage = true;
        m_NextPhase = PhaseList.Release;
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        ChangePhase(PhaseList.MainMenuEnd, true, true);
        MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeIn();
    }

    /// <summary>
    /// Drops the server connection first, then clears the request flag and marks the start-page
    /// route.
    /// </summary>
    void ForcedToStartPage()
    {
        m_SocketNetManager.DisconnectFromServer();
        isForcedToStartPage = false;
        m_isGoToStartPage = true;
        m_NextPhase = PhaseList.Release;
        // Moves to the PhaseList value numerically after the current one, so the enum's
        // declaration order decides which phase is entered.
        ChangePhase(m_CurrentPhase + 1, true, true);

        MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeIn();
    }

    /// <summary>
    /// No on the escape prompt only hides the check message and stays in the current phase.
    /// </summary>
    void CheckNoAction()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
    }

    void CheckCloseAction()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
    }

    /// <summary>
    /// Creates the tutorial panel on first use from the loading UI's template, under the lobby UI
    /// at z -1000 with unit scale.
    /// </summary>
    void CheckTeachObject()
    {
        if (m_UILobby.m_UITeachPanel == null)
        {
            m_UILobby.m_UITeachPanel = Instantiate<UITeach>(m_UILoading.m_TeachObj);
            m_UILobby.m_UITeachPanel.transform.SetParent(m_UILobby.transform);
            m_UILobby.m_UITeachPanel.transform.localPosition = new Vector3(0.0f, 0.0f, -1000.0f);
            m_UILobby.m_UITeachPanel.transform.localScale = Vector3.one;
            Transform RootCoverHole = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0);
            // Each pass takes child 0, because each move removes that child from RootCoverHole.
            // The loop lifts its first four children one level up to sit beside it, and needs at
            // least four. RootCoverHole stays child 0, which the tutorials later fetch as their
            // button.
            for (int i = 0; i < 4; ++i) {
                RootCoverHole.GetChild(0).SetParent(m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0));
            }
        }
    }

    /// <summary>
    /// Fires an animator trigger on the key man after the given delay. It runs as its own
    /// coroutine, so the caller does not wait for it.
    /// </summary>
    IEnumerator WaitShowKeyManAction(string action, float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
        m_UILobby.m_UITeachPanel.m_KeyManAnimator.SetTrigger(action);
    }

    void MainMenuPhaseUpdate ()
    {        
        // On entry, fires In_Lobby on whichever page animators the flags request and clears both
        // flags. The lobby music starts only when both pages change, and no trigger fires if
        // neither flag is set.
        if (IsFirstTime)
        {
            if (m_ChangeUI && m_ChangeScene) {
                m_AudioManager.PlayFlowMusic(FlowMusicList.BGM_F_02);
                m_SceneChangePageAnimator.SetTrigger("In_Lobby");
                m_UIChangePageAnimator.SetTrigger("In_Lobby");
                m_ChangeUI = false;
                m_ChangeScene = false;
            }
            else if (m_ChangeUI && !m_ChangeScene) {
                m_UIChangePageAnimator.SetTrigger("In_Lobby");
                m_ChangeUI = false;
                m_ChangeScene = false;
            }
            else if (!m_ChangeUI && m_ChangeScene) {
                m_SceneChangePageAnimator.SetTrigger("In_Lobby");
                m_ChangeUI = false;
                m_ChangeScene = false;
            }
            //__ 新手教學 __
            if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressGachaStart)
            {
                StartCoroutine(GachaTutorial_1());
            }
            else if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressTeamEdit)
            {
                StartCoroutine(TeamEditTutorial_1());
            }
            else if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressCoinTree)
            {
                StartCoroutine(GetCoinTreeTutorial());
            }
            else if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressVersus)
            {
                StartCoroutine(MultiPlayTutorial());
            }
        }
        // Escape is handled only after the page change is complete and the scene page animation
        // has finished, meaning layer 0 normalizedTime is above 1 with no transition running.
        if (MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete())
        {
            if (m_SceneChangePageAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !m_SceneChangePageAnimator.IsInTransition(0)) {

                // 個人資料與公告
                if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIPlayerDataWindow.IsShowWindow()) {
                    if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIPlayerDataWindow.IsAnimatorStateReady()) {
                        if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape()) {
                            MonoSingleton<UIManager>.Instance.m_UILobby.m_UIPlayerDataWindow.HideWindow();
                        }
                    }
                }
                // 回開始
                else
                {
                    if (!GameObject.Find("WD_Announcement(Clone)") && m_UILoading.IsLoadingScreenFadeOutComplete())
                    {
                        if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())  {
                            MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("StatusCode-19"), false, CheckYesAction, CheckNoAction, null, null, true, "Yes", "No");
                        }
                    }
                }
            }
        }
        // Runs every frame, regardless of the checks above.
        CheckIsForcedToStartPage();
    }
    
    //_@_新手教學_@_
    // 取得金幣遊戲教學
    IEnumerator GetCoinTreeTutorial()
    {
        // Coin-tree tutorial: a full-screen message, then a highlighted coin-tree button the
        // player must press, the progress report, a closing message, and finally
        // MultiPlayTutorial. Each message waits for a mouse click before going on.
        CheckTeachObject();
        m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        m_UILobby.m_UITeachPanel.m_KeyManInOutObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(300, -100);
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = Vector3.zero;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", true);
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage12");
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
        StartCoroutine(WaitShowKeyManAction("Rouse", 0.1f));
        yield return new WaitForSeconds(1.0f);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);

        // 等待點擊
        var isSkip = false;
        // Polls once per frame for a left-button press; a click anywhere on screen advances.
        while (!isSkip)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isSkip = true;
            }
            yield return null;
        }
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
        // 取消鎖定
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", false);
        // Child 0 of child 0 of the cover is RootCoverHole from CheckTeachObject. Its listeners
        // are cleared so it does nothing during the messages.
        var Btn = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Button>();
        Btn.onClick.RemoveAllListeners();
        // Waits on m_isTutorialRotateFinish, which this coroutine only reads.
        StartCoroutine(RotCoroutine(new Vector2(300, -360)));
        while (!m_isTutorialRotateFinish)
        {
            yield return null;
        }

        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage13");
        m_UILobby.m_UITeachPanel.m_KeyManInOutObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(300, -100);
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
        StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));

        // Moves the cover onto the first coin-tree button and stretches it to 1.77 times its
        // height for the side cover.
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UIMainPanel.m_CoinTree1BtnTrans.position;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.77f, 1.0f);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);
        yield return new WaitForSeconds(1.0f);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);

        // 等待點擊
        isSkip = false;
        while (!isSkip)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isSkip = true;
            }
            yield return null;
        }
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);
        // Places the arrow on the button, then 170 units higher in local space, pointing down.
        m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = m_UILobby.m_UIMainPanel.m_CoinTree1BtnTrans.position;
        m_UILobby.m_UITeachPanel.m_ArrowObject.transform.localPosition += new Vector3(0.0f, 170.0f, 0.0f);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", true);
        yield return new WaitForSeconds(0.3f);
        var isPress = false;
        Btn.onClick.RemoveAllListeners();
        // The cover button now both ends the wait and forwards the press to the first coin tree's
        // tutorial handler.
        Btn.onClick.AddListener(() => { isPress = true; });
        Btn.onClick.AddListener(() => m_LobbySceneRoot.coinTreeAry[0].OnPointUpTutorial());
        while (!isPress)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);
        // Reports the coin-tree step and waits for m_isSendTutorialProgressEnd to be true before
        // sending the flow event and saving.
        ReguestTutorialProgress(TutorialProgress.TutorialProgressCoinTree);
        while (!m_isSendTutorialProgressEnd)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);
		// スタンプを送信
		MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.Tutorial_016);
        m_Player.SavePlayerLocalSaveData();
        yield return new WaitForSeconds(1.0f);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", false);
        yield return new WaitForSeconds(0.2f);
        // Restores a full-screen cover at unit scale, centered, for the closing message.
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", true);
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage14");
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
        m_AudioManager.PlayFlowSE(43);
        StartCoroutine(WaitShowKeyManAction("Happy", 0.1f));

        // Clears the button's listeners so the coin tree can no longer be pressed through the
        // cover.
        Btn.onClick.RemoveAllListeners();

        yield return new WaitForSeconds(1.0f);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);

        // 等待點擊
        isSkip = false;
        while (!isSkip)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isSkip = true;
            }
            yield return null;
        }
        // 取消鎖定
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", false);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);
        // Rotates back to (0, -360), waits for it, then chains the multiplayer tutorial.
        StartCoroutine(RotCoroutine(new Vector2(0, -360)));
        while (!m_isTutorialRotateFinish)
        {
            yield return null;
        }

        StartCoroutine(MultiPlayTutorial());
    }
}
