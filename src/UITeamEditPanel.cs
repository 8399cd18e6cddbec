/*
 * Runs the lobby's team edit screen. It builds a horizontally scrolling strip with one panel per
 * owned team and keeps a single "current edit team" in step with the player's local current team.
 * A team switch comes from a drag, the arrows or a scroll callback, and each one goes through
 * SetCurrentTeam. That call flags a pending refresh and starts the captain change. Update then
 * slides the grid to the chosen team's column and, once there, refreshes HP, icons, badge and
 * title and lets the new captain model load. The captain swap is coordinated by four flags and a
 * coroutine that waits on the scene animator's "CheckPoint" and "Idle" states. Update also sends
 * the escape input to the topmost open sub-window before quitting. Initial must run before the
 * refresh methods, because it fills the sprite dictionary and the panel list they read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Packet;

/// <summary>
/// Awake caches the singletons. Update then runs the grid slide and the escape handling every frame
/// while this component is enabled.
/// </summary>
public class UITeamEditPanel : MonoBehaviour
{
    [Header("Editor Ref.")]
    public UISelectItemWindow m_UISelectItemWindow;
    public UISelectBadgeWindow m_UISelectBadgeWindow;
    public UISelectMonsterWindow m_UISelectMonsterWindow;
    public SkillIconMapping m_SkillIconMapping;

    public Text m_TeamTotalHPText;
    public Text m_TeamTitleText;

    public Image m_DiceIconImage;
    public Image m_OrbIconImage;
    public Image m_ItemIconImage;
    public Image m_BadgeButtonImage;

    public Animator m_ItemInOutAnimator;
    public Animator m_ItemChangeAnimator;
    public Animator m_DiceChangeAnimator;
    public Animator m_OrbChangeAnimator;

    public GameObject m_DiceButtonObj;
    public GameObject m_OrbButtonObj;
    public GameObject m_ItemButtonObj;

    public GridLayoutGroup m_InfoPanelGrid;
    public RectTransform m_InfoPanelGridTransform;
    public ScrollRect m_UIScrollRect;

    public GameObject m_TeamMonsterPrefab;
    public GameObject m_LeftArrowObject;
    public GameObject m_RightArrowObject;
    public GameObject m_QuitButtonObject;

    public Sprite[] m_HeroIcon;

    [Header("Runtime Ref.")]
    public Player m_Player;
    public LobbyStage m_LobbyStage;
    /// <summary>
    /// Lobby phase that QuitEdit returns to. Only SelectTeam, SelectTeamStory and MainMenu trigger
    /// a phase change; any other value leaves the phase unchanged.
    /// </summary>
    public LobbyStage.PhaseList m_PrePhase;
    /// <summary>
    /// Read by ChangeMonsterAction, and the list below by SwapMonsterAction. This class never
    /// assigns either one, so both must be set before those actions run.
    /// </summary>
    public UITeamEditInfoPanel m_CurrentEditInfoPanel;
    public UITeamEditInfoPanelList m_CurrentEditInfoTeamList;

    /// <summary>
    /// Keyed by pet code. RefreshTotalHP indexes it for all four pets of the current team, so a
    /// missing code throws KeyNotFoundException. This class only clears and reads it.
    /// </summary>
    public SortedDictionary<int, UICharacterParam> m_CharacterParamDic = new SortedDictionary<int, UICharacterParam>();                                                   //角色屬性數據庫
    /// <summary>
    /// Maps an item code to its icon sprite, with key 0 holding the empty-slot icon. The refresh
    /// methods skip any slot whose code has no entry, which leaves the old sprite showing.
    /// </summary>
    public SortedDictionary<int, Sprite> m_ItemSpriteDic = new SortedDictionary<int, Sprite>();                                                                         //道具圖取數據庫
    /// <summary>
    /// Pet codes collected while editing. Initial clears the list, and QuitEdit removes each of
    /// these codes from the player's new-character list.
    /// </summary>
    public List<int> m_CheckPetList = new List<int>();                                  //確認角色列表
    /// <summary>
    /// The team centred in the grid. OnDisable nulls the backing field directly, so the next
    /// Initial falls back to the player's current team.
    /// </summary>
    public team m_CurrentEditTeam { 
        get
        {   
            return _CurrentEditTeam;
        }
        set
        {
            if(_CurrentEditTeam != value)
            {
                _CurrentEditTeam = value;
            }
        }
    }
    private team _CurrentEditTeam;
    private List<UITeamEditInfoPanelList> m_UITeamEditInfoList = new List<UITeamEditInfoPanelList>();                                                                  //角色資訊面版列表
    /// <summary>
    /// True until Initial runs and again after QuitEdit. This stops Update from quitting a second
    /// time on later escape presses.
    /// </summary>
    private bool m_isQuitTeamEdit = true;                                               //是否退出隊伍編輯頁

    [Header("Editor Param.")]
    [Tooltip("使用箭頭切換的速度(Default = 3000.0)")]
    public float m_CutoverSpeed;                                                        //箭頭切換速度
    [Tooltip("拖動結束後定位的速度(Default = 500.0)")]
    public float m_RelocationSpeed;                                                     //定位速度
    /// <summary>
    /// Straight-line distance from the grid's anchored position to the current team's column,
    /// recomputed each frame while they differ.
    /// </summary>
    public float m_DistancePosition;                                                    //距離移動中的位置
    public float m_MoveSpeed;                                                           //目前移動速度
    /// <summary>
    /// While true, UpdateTeamGridPos moves the grid at m_CutoverSpeed and OnScrollMove ignores
    /// scroll events, so the programmatic slide cannot select other teams on the way.
    /// </summary>
    public bool m_isGoing;                                                              //是否在移動
    public bool m_isDraging;                                                            //是否拖動中
    /// <summary>
    /// False after buttons are disabled. UpdateTeamGridPos re-enables the current team's buttons
    /// once, then sets this back to true.
    /// </summary>
    public bool m_isOpenCurrentTeamButton;                                              //是否開啟位在Top的TeamButton
    /// <summary>
    /// Set by SetCurrentTeam and consumed once the grid is within one unit of the target, so the
    /// HP, icon, title and model refresh happens once per team change.
    /// </summary>
    private bool m_isNeedRefreshItem;                                                   //是否需要刷新Item

    #region 負責換角動畫邏輯順序的參數
    /// <summary>
    /// False from the moment a new coroutine starts until the new model's "Monster_In" is set.
    /// While false, ChangeCaptain does not fire the "Change" trigger again.
    /// </summary>
    private bool m_isRoleInComplete = true;
    /// <summary>
    /// False until the coroutine passes its m_canLoadModel gate. While false, ChangeCaptain does
    /// not restart the coroutine, and the waiting one later loads whatever captain is current then.
    /// </summary>
    private bool m_isLoadModelComplete = true;                                          //使否讀取角色模型完成(才可以開始動畫)
    /// <summary>
    /// Set when "Change" is triggered. The coroutine clears it and only then waits for the
    /// "CheckPoint" state.
    /// </summary>
    private bool m_isPlayChangeAnimation;                                               //換角動畫是否開始
    /// <summary>
    /// Gate that ChangeCaptain closes and LoadCaptainModel opens. The coroutine destroys the old
    /// model but loads the new one only after the gate opens.
    /// </summary>
    private bool m_canLoadModel;                                                        //可不可以開始讀取角色模型
    #endregion

    void Awake()
    {
        m_Player = MonoSingleton<Player>.Instance;
        m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
        m_isGoing = false;
    }
    void Update()
    {
        // Runs every frame, even while sub-windows are open, so the grid keeps settling behind
        // them.
        UpdateTeamGridPos();
        // Escape is handled only after the lobby page transition completes. The else-if chain
        // closes just the first open window per press, in this order: hero info, monster info,
        // sort, badge, item preview, item select, monster select, and only then the edit screen
        // itself.
        if (MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete())
        {
            if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIHeroRoleDataPanel.IsOpenPage())
            {
                if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIHeroRoleDataPanel.IsAnimatorStateReady() && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    MonoSingleton<UIManager>.Instance.m_UILobby.m_UIHeroRoleDataPanel.ClosePage();
            }
            else if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.IsOpenPage())
            {
                if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.IsAnimatorStateReady() && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.ClosePage();
            }
            else if (m_UISelectMonsterWindow.IsOpenSortWindow())
            {
                // normalizedTime above 1 with no transition means the window's current animation
                // has played through. The close is not issued while the window is still animating
                // in.
                AnimatorStateInfo _SortInfo = m_UISelectMonsterWindow.m_SortWindowAnimator.GetCurrentAnimatorStateInfo(0);
                if (_SortInfo.normalizedTime > 1.0f && !m_UISelectMonsterWindow.m_SortWindowAnimator.IsInTransition(0) && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    m_UISelectMonsterWindow.CloseSortWindow();
            }
            else if (m_UISelectBadgeWindow.IsOpenWindow())
            {
                AnimatorStateInfo _BadgeInfo = m_UISelectBadgeWindow.m_WindowAnimator.GetCurrentAnimatorStateInfo(0);
                if (_BadgeInfo.normalizedTime > 1.0f && !m_UISelectBadgeWindow.m_WindowAnimator.IsInTransition(0) && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    m_UISelectBadgeWindow.CloseWindow();
            }
            else if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow != null && MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow.IsShowWindow())
            {
                if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow.IsAnimatorStateReady() && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow.HideWindow();
            }
            else if (m_UISelectItemWindow.IsShowWindow())
            {
                AnimatorStateInfo _ItemInfo = m_UISelectItemWindow.m_WindowAnimator.GetCurrentAnimatorStateInfo(0);
                if (_ItemInfo.normalizedTime > 1.0f && !m_UISelectItemWindow.m_WindowAnimator.IsInTransition(0) && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    m_UISelectItemWindow.HideWindow();
            }
            else if (m_UISelectMonsterWindow.IsOpenWindow())
            {
                if (m_UISelectMonsterWindow.m_WindowAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !m_UISelectMonsterWindow.m_WindowAnimator.IsInTransition(0) && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    m_UISelectMonsterWindow.QuitSelectMonster();
            }
            else if (!m_isQuitTeamEdit && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
            {
                QuitEdit();
            }
        }
    }
    public void Initial()
    {
        // Re-arms escape-to-quit for this session.
        m_isQuitTeamEdit = false;
        // Fetches the singletons again in case they are still null because Awake has not run.
        if (m_LobbyStage == null)
            m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
        if (m_Player == null)
            m_Player = MonoSingleton<Player>.Instance;
        //編輯教學關
        if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressTeamEdit)
        {
            PlayerInitialData _InitData = (PlayerInitialData)Resources.Load("PlayerData/000000003", typeof(PlayerInitialData));
            for (int i = 0; i < m_Player.m_LocalData.m_OwnedTeam.Count; i++)
            {
                if (i < _InitData.IniTeamList.Count)
                {
                    m_Player.m_LocalData.m_OwnedTeam[i].pet_list[0] = m_Player.m_RemoteData.user_pet.Find(x => (x.pet_code == IDConverter.GetNumericID(_InitData.IniTeamList[i].m_CharacterIDAry[1])));
                    m_Player.m_LocalData.m_OwnedTeam[i].pet_list[1] = m_Player.m_RemoteData.user_pet.Find(x => (x.pet_code == IDConverter.GetNumericID(_InitData.IniTeamList[i].m_CharacterIDAry[2])));
                    m_Player.m_LocalData.m_OwnedTeam[i].pet_list[2] = m_Player.m_RemoteData.user_pet.Find(x => (x.pet_code == IDConverter.GetNumericID(_InitData.IniTeamList[i].m_CharacterIDAry[3])));
                    m_Player.m_LocalData.m_OwnedTeam[i].pet_list[3] = m_Player.m_RemoteData.user_pet.Find(x => (x.pet_code == IDConverter.GetNumericID(_InitData.IniTeamList[i].m_CharacterIDAry[4])));
                    m_Player.m_LocalData.m_OwnedTeam[i].dice_code = IDConverter.GetNumericID(_InitData.IniTeamList[i].m_DiceID);
                    // An empty item ID becomes code 0, which LoadItemResource maps to the
                    // empty-slot icon.
                    m_Player.m_LocalData.m_OwnedTeam[i].item_code = string.IsNullOrEmpty(_InitData.IniTeamList[i].m_ItemID) ? 0 : IDConverter.GetNumericID(_InitData.IniTeamList[i].m_ItemID);
                    m_Player.m_LocalData.m_OwnedTeam[i].bead_code = IDConverter.GetNumericID(_InitData.IniTeamList[i].m_OrbID);
                }
            }
            // The tutorial always starts editing from the first owned team.
            m_Player.m_LocalData.m_CurrentTeam = m_Player.m_LocalData.m_OwnedTeam[0];
        }
        //讀取道具資源
        if (m_CurrentEditTeam == null)
            m_CurrentEditTeam = m_Player.m_LocalData.m_CurrentTeam;
        // Must run before LoadTeamInfoPanel, because that method's RefeshAllItemImage reads the
        // sprite dictionary.
        LoadItemResource();
       

        LoadTeamInfoPanel();
        m_UISelectBadgeWindow.Initial();
        RefreshBadgeImage();
        // Starts each session with no checked pets.
        m_CheckPetList.Clear();
    }
    /// <summary>
    /// 讀取道具資源
    /// </summary>
    void LoadItemResource()
    {
        // Rebuilt from scratch each time. SortedDictionary.Add throws if user_item lists the same
        // code twice, or if an item code is 0 and so clashes with the key added last.
        m_ItemSpriteDic.Clear();
        GameObject _tempObj = null;
        foreach (UserItem _userItem in m_Player.m_RemoteData.user_item)
        {
            //讀取外型素材
            if (_userItem.item_code / 100000 == 3)
            {
                _tempObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Dice/Icon_" + IDConverter.GetStringID(_userItem.item_code)) as GameObject;
                m_ItemSpriteDic.Add(_userItem.item_code, _tempObj.GetComponent<Image>().sprite);
            }
            if (_userItem.item_code / 100000 == 4)
            {
                _tempObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Item/Icon_" + IDConverter.GetStringID(_userItem.item_code)) as GameObject;
                m_ItemSpriteDic.Add(_userItem.item_code, _tempObj.GetComponent<Image>().sprite);
            }
            if (_userItem.item_code / 100000 == 5)
            {
                _tempObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Orb/Icon_" + IDConverter.GetStringID(_userItem.item_code)) as GameObject;
                m_ItemSpriteDic.Add(_userItem.item_code, _tempObj.GetComponent<Image>().sprite);
            }
        }
        // Key 0 is the empty-slot icon shown for a team with no item.
        _tempObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Item/Icon_Null") as GameObject;
        m_ItemSpriteDic.Add(0, _tempObj.GetComponent<Image>().sprite);
    }
    /// <summary>
    /// 載入角色資訊面版
    /// </summary> 
    void LoadTeamInfoPanel()
    {
        // Cleared but not refilled in this class.
        m_CharacterParamDic.Clear();
        GameObject _InfoPanel;
        UITeamEditInfoPanelList _InfoPanelLiteObj;
        foreach (team _team in m_Player.m_LocalData.m_OwnedTeam)
        {
            // One panel per owned team, appended in owned-team order, so a panel's list index
            // matches its team's index.
            _InfoPanel = Instantiate(m_TeamMonsterPrefab);
            _InfoPanelLiteObj = _InfoPanel.GetComponent<UITeamEditInfoPanelList>();
            // Parenting under the grid transform lets the GridLayoutGroup position the panel.
            // Local position and scale are then reset so the prefab lays out at unit scale.
            _InfoPanelLiteObj.transform.SetParent(m_InfoPanelGridTransform);
            _InfoPanelLiteObj.transform.localPosition = Vector3.zero;
            _InfoPanelLiteObj.transform.localScale = Vector3.one;
            // Back-reference and team are assigned before Initial, which may read them.
            _InfoPanelLiteObj.m_UITeamEditPanel = this;
            _InfoPanelLiteObj.m_PresentTeam = _team;
            _InfoPanelLiteObj.Initial();
            m_UITeamEditInfoList.Add(_InfoPanelLiteObj);
        }
        m_UISelectItemWindow.Initial();     //初始化Item表

        // Stops any leftover inertia and places the grid directly on the current team. Example: a
        // cell width of 600, a spacing of 40 and index 2 give x = -(2 × 640) = -1280.
        // UpdateTeamGridPos then finds it already aligned and does not slide. IndexOf returns -1
        // for a team not in the list, which shifts the grid one column to the right.
        m_UIScrollRect.StopMovement();
        m_UIScrollRect.enabled = true;
        int _Idx = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_CurrentEditTeam);
        float _correctX = (_Idx * (m_InfoPanelGrid.cellSize.x + m_InfoPanelGrid.spacing.x)) * -1;
        m_InfoPanelGridTransform.anchoredPosition = new Vector2(_correctX, m_InfoPanelGridTransform.anchoredPosition.y);

        RefreshTotalHP();           //刷新總體力
        RefeshAllItemImage();       //默認帶入當前隊伍的道具資訊
        RefeshTeamTitle();          //設定隊名
        // All buttons start disabled and the flag is cleared, so UpdateTeamGridPos re-enables only
        // the current team's buttons on its next frame.
        DisableAllTeamButton();     //禁用所有隊伍選取按鈕
        m_isOpenCurrentTeamButton = false;
    }
    /// <summary>
    /// 是否擁有隊伍資訊面版
    /// </summary>
    /// <returns>是或否</returns>
    public bool IsTeamEditInfoPanelReady()
    {
        // Reports readiness from whether the grid object is active in the hierarchy.
        if (m_InfoPanelGridTransform.gameObject.activeInHierarchy)
            return true;
        return false;
    }
    /// <summary>
    /// 播放隊伍資訊面版動畫
    /// </summary>
    public void PlayTeamInAnimation()
    {
        // Plays "In" on every team panel, then starts the captain change and opens the model gate
        // at once. The coroutine therefore loads the model without waiting for a grid slide.
        for (int i = 0; i < m_UITeamEditInfoList.Count; i++)
        {
            m_UITeamEditInfoList[i].m_PanelAnimator.SetTrigger("In");
        }
        ChangeCaptain();

        LoadCaptainModel();
    }
    /// <summary>
    /// 讀取隊長Model
    /// </summary>
    void LoadCaptainModel()
    {
        // Only opens the gate. ChangeCharacterCoroutine does the actual loading once it reaches
        // the gate.
        m_canLoadModel = true;
    }
    #region 換角動畫
    void ChangeCaptain()
    {
        // Closing the gate first means a coroutine started here removes the old model but holds
        // the new one back until LoadCaptainModel runs. After a team switch that happens when the
        // grid aligns.
        m_canLoadModel = false;

        // "Change" fires only if the previous model has finished entering and no earlier trigger
        // is still waiting to be consumed.
        if (m_isRoleInComplete)
            if(!m_isPlayChangeAnimation)
            {
                m_isPlayChangeAnimation = true;
                MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_TeamEditPanel.m_ChangeRoleAnimator.SetTrigger("Change");
            }
        // A new coroutine starts only if the previous one already passed the gate.
        // StopAllCoroutines stops every coroutine on this component, including the tutorial step
        // started from RefreshItemImage.
        if(m_isLoadModelComplete)
        {
            m_isRoleInComplete = false;
            m_isLoadModelComplete = false;
            StopAllCoroutines();
            StartCoroutine(ChangeCharacterCoroutine());
        }

    }
    /// <summary>
    /// 更換Model動畫邏輯
    /// </summary>
    IEnumerator ChangeCharacterCoroutine()
    {
        // Waits for the "CheckPoint" state only when this run owns a pending "Change" trigger, so
        // the old model is removed at that point of the transition.
        if (m_isPlayChangeAnimation)
        {
            m_isPlayChangeAnimation = false;
            while (!MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_TeamEditPanel.m_ChangeRoleAnimator.GetCurrentAnimatorStateInfo(0).IsName("CheckPoint"))
                yield return null;
        }
        // Removes every child under the captain anchor. Destroy takes effect at the end of the
        // frame.
        foreach (Transform _ChildTransform in MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_TeamEditPanel.m_CaptainTranform)
        {
            Destroy(_ChildTransform.gameObject);
        }
        // Holds here until LoadCaptainModel opens the gate.
        while (!m_canLoadModel)
            yield return null;
        // Marked complete before loading, so a later ChangeCaptain may restart the coroutine from
        // here. The captain is read now, so the latest current team's captain is used.
        m_isLoadModelComplete = true;
        // Loads the captain model under the anchor at unit scale with zero rotation.
        GameObject _ModelObj = MonoSingleton<ModelManager>.Instance.LoadModelAndSetPositionAndAndSetScaleAndRotate(IDConverter.GetStringID(m_CurrentEditTeam.captain), MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_TeamEditPanel.m_CaptainTranform, Vector3.one, new Vector3(0f, 0.0f, 0f));
        // Waits for the model to become active, then for the scene animator to return to "Idle",
        // before playing the model's entry.
        while (!_ModelObj.activeInHierarchy)
            yield return null;
        while (!MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_TeamEditPanel.m_ChangeRoleAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            yield return null;
        Animator _ModelAnimator = _ModelObj.GetComponentInChildren<Animator>();
        _ModelAnimator.SetBool("Monster_In", true);
        // Lets the next ChangeCaptain fire "Change" again.
        m_isRoleInComplete = true;
    }
    #endregion
    /// <summary>
    /// 刷新總體力
    /// </summary>
    public void RefreshTotalHP()
    {
        // The captain's HP plus a rank bonus of rank - rank / ADV_RANK_BASE, with integer
        // division. For example, a rank of 25 with a base of 10 gives 25 - 2 = 23. The HP of all
        // four pets is then added.
        int _root_rank = MonoSingleton<Player>.Instance.m_RemoteAttData.battle_rank;
        int _TotalHP = MonoSingleton<DataCenter>.Instance.GetCharacterParam(IDConverter.GetStringID(m_CurrentEditTeam.captain)).m_HealthPoint + (_root_rank - (_root_rank / GameSetting.ADV_RANK_BASE));
        UICharacterParam[] _tmepCharacterParamAry = new UICharacterParam[4];
        for (int i = 0; i < 4; i++)
        {
            // A null pet slot throws here, and so does a pet code missing from
            // m_CharacterParamDic.
            _TotalHP += m_CharacterParamDic[m_CurrentEditTeam.pet_list[i].pet_code].m_HealthPoint;
        }

        m_TeamTotalHPText.text = _TotalHP.ToString();
    }
    /// <summary>
    /// 刷新隊伍名字
    /// </summary>
    public void RefeshTeamTitle()
    {
        string _CaptainID = IDConverter.GetStringID(m_CurrentEditTeam.captain);
        // The title key is "TeamName" plus the two characters at positions 3 and 4 of the
        // captain's string ID. Substring throws if the ID is shorter than five characters.
        string _CurrentTitleID = "TeamName" + _CaptainID.Substring(3, 2);
        // Applies the current language's font before setting the text.
        LanguageParser.GetCurrentFont(m_TeamTitleText);
        m_TeamTitleText.text = LanguageParser.GetText(_CurrentTitleID);
    }
    /// <summary>
    /// 更新滑動列表位置
    /// </summary>
    void UpdateTeamGridPos()
    {
        // The target is the negated column offset of the current team, using the same formula as
        // LoadTeamInfoPanel.
        int _Idx = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_CurrentEditTeam);
        float _correctX = (_Idx * (m_InfoPanelGrid.cellSize.x + m_InfoPanelGrid.spacing.x)) * -1;
        Vector2 _TargetPosition = new Vector2(_correctX, m_InfoPanelGridTransform.anchoredPosition.y);
        // An exact float comparison. Any difference, however small, keeps this branch active until
        // MoveTowards lands exactly on the target.
        if (m_InfoPanelGridTransform.anchoredPosition.x != _correctX)
        {
            m_DistancePosition = Vector2.Distance(m_InfoPanelGridTransform.anchoredPosition, _TargetPosition);
            if (m_isGoing)
            {
                // Frame-rate independent. For example, a cutover speed of 3000 at a deltaTime of
                // 0.016 moves at most 48 units this frame, and MoveTowards never overshoots the
                // target.
                m_MoveSpeed = m_CutoverSpeed * Time.deltaTime;
                m_InfoPanelGridTransform.anchoredPosition = Vector2.MoveTowards(m_InfoPanelGridTransform.anchoredPosition, _TargetPosition, m_MoveSpeed);
            }
            // Within one unit counts as arrived for the refresh and for the button reopening, a
            // frame before exact alignment.
            if (Mathf.Abs(m_InfoPanelGridTransform.anchoredPosition.x - _correctX) <= 1.0f)
            {
                // LoadCaptainModel here releases the model held by the ChangeCaptain call that
                // SetCurrentTeam made.
                if (m_isNeedRefreshItem)
                {
                    m_isNeedRefreshItem = false;
                    //刷新體力
                    RefreshTotalHP();
                    //刷新道具圖
                    RefreshItemByChangeTeam();
                    RefreshBadgeImage();
                    //設定隊名
                    RefeshTeamTitle();
                    //讀取隊長Model
                    LoadCaptainModel();
                }
                if (!m_isOpenCurrentTeamButton)
                {
                    OpenCurrentTeamButton();
                    m_isOpenCurrentTeamButton = true;
                }
            }
        }
        else
        {
            // Aligned exactly, so the slide ends. Scrolling is re-enabled only when no drag is in
            // progress.
            m_isGoing = false;
            if (!m_isDraging)
                //拖移結束移到定位點後，再開放Scroll功能
                m_UIScrollRect.enabled = true;
            if (!m_isOpenCurrentTeamButton)
            {
                OpenCurrentTeamButton();
                m_isOpenCurrentTeamButton = true;
            }
        }
    }
    /// <summary>
    /// 由當前觀看的隊伍決定開閉TeamButton ( 此為給滑動用 )
    /// </summary>
    public void OpenCurrentTeamButton()
    {
        // Enables only the current team's panel buttons. All others stay disabled from
        // DisableAllTeamButton.
        for(int k = 0 ; k < m_UITeamEditInfoList.Count ; k++)
        {
            if (m_UITeamEditInfoList[k].m_PresentTeam == m_CurrentEditTeam)
            {
                for (int j = 0 ; j < m_UITeamEditInfoList[k].m_UITeamEditInfoPanelAry.Length ; j++)
                {
                    m_UITeamEditInfoList[k].m_UITeamEditInfoPanelAry[j].m_PanelButton.enabled = true;
                }
            }
        }
    }
    /// <summary>
    /// 禁用所有隊伍選取按鈕
    /// </summary>
    public void DisableAllTeamButton()
    {
        for (int k = 0; k < m_UITeamEditInfoList.Count; k++)
        {
            for (int j = 0; j < m_UITeamEditInfoList[k].m_UITeamEditInfoPanelAry.Length; j++)
            {
                m_UITeamEditInfoList[k].m_UITeamEditInfoPanelAry[j].m_PanelButton.enabled = false;
            }
        }
    }
    /// <summary>
    /// 捲動移動委派監聽事件 <StartGrid.ScrollRect>
    /// <para>只可拿來監聽 : InfoPanelGrid</para> 
    /// </summary> 
    /// <param name="_Position">移動當前座標</param>
    public void OnScrollMove(Vector2 _Position)
    {
        if (m_isGoing)
            return;
        // _Position.x is the ScrollRect's normalized position, 0 to 1. With 4 panels, x = 0.4
        // gives round(0.4 × 3) = 1. Elastic overscroll can push x outside 0 to 1, for example -0.2
        // gives round(-0.6) = -1, and such indices are ignored. The formula assumes the grid's
        // child count equals the owned-team count.
        int _CurrentIdx = Mathf.RoundToInt(_Position.x * (m_InfoPanelGrid.transform.childCount - 1));
        if (_CurrentIdx >= 0 && _CurrentIdx < m_Player.m_LocalData.m_OwnedTeam.Count)
            SetCurrentTeam(m_Player.m_LocalData.m_OwnedTeam[_CurrentIdx]);
    }
    /// <summary>
    /// 設定目前編輯隊伍
    /// </summary>
    /// <param name="_Team">欲設定的隊伍</param>
    public void SetCurrentTeam(team _Team)
    {
        // Equals is called on _Team, so a null argument throws. Reselecting the current team does
        // nothing.
        if (!_Team.Equals(m_CurrentEditTeam))
        {
            // Updates the player's current team as well, so the pet changes made by later edit
            // actions go to this team.
            m_Player.m_LocalData.m_CurrentTeam = _Team;
            m_CurrentEditTeam = _Team;
            //刷新道具欄
            m_isNeedRefreshItem = true;
            // Plays the item slots out. RefreshItemByChangeTeam sets this back to false once the
            // grid aligns.
            m_ItemInOutAnimator.SetBool("ItemChange_InOut", true);
            ChangeCaptain();
            //play teamflow se
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(24);
            //將所有按鈕先禁用後，再等待拖曳或點選後才開啟
            DisableAllTeamButton();
            // Buttons stay disabled and scrolling stays off until UpdateTeamGridPos brings the
            // grid to the new column.
            m_isOpenCurrentTeamButton = false;
            m_isGoing = true;
            m_UIScrollRect.enabled = false;
        }
    }
    #region 刷新Item影象
    /// <summary>
    /// 刷新道具圖
    /// </summary>
    void RefreshItemByChangeTeam()
    {
        // Updates all three slots silently, with no per-slot animation or sound, then plays the
        // slots back in. A code with no sprite leaves that slot's previous icon and code.
        if (m_ItemSpriteDic.Count > 0 && m_ItemSpriteDic.ContainsKey(m_CurrentEditTeam.item_code))
        {
            UISelectItemButton _ItemButtonLite = m_ItemButtonObj.GetComponent<UISelectItemButton>();
            _ItemButtonLite.m_ItemImageComponent.sprite = m_ItemSpriteDic[m_CurrentEditTeam.item_code];
            _ItemButtonLite.m_ItemCode = m_CurrentEditTeam.item_code;
        }
        if (m_ItemSpriteDic.Count > 0 && m_ItemSpriteDic.ContainsKey(m_CurrentEditTeam.dice_code))
        {
            UISelectItemButton _ItemButtonLite = m_DiceButtonObj.GetComponent<UISelectItemButton>();
            _ItemButtonLite.m_ItemImageComponent.sprite = m_ItemSpriteDic[m_CurrentEditTeam.dice_code];
            _ItemButtonLite.m_ItemCode = m_CurrentEditTeam.dice_code;
        }
        if (m_ItemSpriteDic.Count > 0 && m_ItemSpriteDic.ContainsKey(m_CurrentEditTeam.bead_code))
        {
            UISelectItemButton _ItemButtonLite = m_OrbButtonObj.GetComponent<UISelectItemButton>();
            _ItemButtonLite.m_ItemImageComponent.sprite = m_ItemSpriteDic[m_CurrentEditTeam.bead_code];
            _ItemButtonLite.m_ItemCode = m_CurrentEditTeam.bead_code;
        }
        m_ItemInOutAnimator.SetBool("ItemChange_InOut", false);
    }
    /// <summary>
    /// 刷新主骰圖
    /// </summary>
    public void RefreshDiceImage()
    {
        // Does nothing, not even the sound, if the dice code has no sprite.
        if (m_ItemSpriteDic.Count > 0 && m_ItemSpriteDic.ContainsKey(m_CurrentEditTeam.dice_code))
        {
            UISelectItemButton _ItemButtonLite = m_DiceButtonObj.GetComponent<UISelectItemButton>();
            _ItemButtonLite.m_ItemImageComponent.sprite = m_ItemSpriteDic[m_CurrentEditTeam.dice_code];
            _ItemButtonLite.m_ItemCode = m_CurrentEditTeam.dice_code;
            m_DiceChangeAnimator.SetTrigger("Btn_Change");
            //play 換主骰 se
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(14);
        }
    }
    /// <summary>
    /// 刷新寶珠圖
    /// </summary>
    public void RefreshOrbImage()
    {
        if (m_ItemSpriteDic.Count > 0 && m_ItemSpriteDic.ContainsKey(m_CurrentEditTeam.bead_code))
        {
            UISelectItemButton _ItemButtonLite = m_OrbButtonObj.GetComponent<UISelectItemButton>();
            _ItemButtonLite.m_ItemImageComponent.sprite = m_ItemSpriteDic[m_CurrentEditTeam.bead_code];
            _ItemButtonLite.m_ItemCode = m_CurrentEditTeam.bead_code;
            m_OrbChangeAnimator.SetTrigger("Btn_Change");
            //play 換寶珠 se
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(14);
        }
    }
    /// <summary>
    /// 刷新藥水圖
    /// </summary>
    public void RefreshItemImage()
    {
        if (m_ItemSpriteDic.Count > 0 && m_ItemSpriteDic.ContainsKey(m_CurrentEditTeam.item_code))
        {
            UISelectItemButton _ItemButtonLite = m_ItemButtonObj.GetComponent<UISelectItemButton>();
            _ItemButtonLite.m_ItemImageComponent.sprite = m_ItemSpriteDic[m_CurrentEditTeam.item_code];
            _ItemButtonLite.m_ItemCode = m_CurrentEditTeam.item_code;
            m_ItemChangeAnimator.SetTrigger("Btn_Change");
            //play 換道具 se
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(14);
            //選道具教學(教學關)
            if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressTeamEdit)
                StartCoroutine(m_LobbyStage.TeamEditTutorial_4());
        }
    }
    /// <summary>
    /// 刷新道全部圖
    /// </summary>
    void RefeshAllItemImage()
    {
        // Used at load time, so no change animations or sounds play.
        if (m_ItemSpriteDic.Count > 0 && m_ItemSpriteDic.ContainsKey(m_CurrentEditTeam.dice_code))
        {
            UISelectItemButton _ItemButtonLite = m_DiceButtonObj.GetComponent<UISelectItemButton>();
            _ItemButtonLite.m_ItemImageComponent.sprite = m_ItemSpriteDic[m_CurrentEditTeam.dice_code];
            _ItemButtonLite.m_ItemCode = m_CurrentEditTeam.dice_code;
        }
        if (m_ItemSpriteDic.Count > 0 && m_ItemSpriteDic.ContainsKey(m_CurrentEditTeam.bead_code))
        {
            UISelectItemButton _ItemButtonLite = m_OrbButtonObj.GetComponent<UISelectItemButton>();
            _ItemButtonLite.m_ItemImageComponent.sprite = m_ItemSpriteDic[m_CurrentEditTeam.bead_code];
            _ItemButtonLite.m_ItemCode = m_CurrentEditTeam.bead_code;
        }
        if (m_ItemSpriteDic.Count > 0 && m_ItemSpriteDic.ContainsKey(m_CurrentEditTeam.item_code))
        {
            UISelectItemButton _ItemButtonLite = m_ItemButtonObj.GetComponent<UISelectItemButton>();
            _ItemButtonLite.m_ItemImageComponent.sprite = m_ItemSpriteDic[m_CurrentEditTeam.item_code];
            _ItemButtonLite.m_ItemCode = m_CurrentEditTeam.item_code;
        }
    }
    #endregion
    /// <summary>
    /// 刷新隊長圖
    /// </summary>
    public void RefreshBadgeImage()
    {
        string _CaptainID = IDConverter.GetStringID(m_CurrentEditTeam.captain);
        // The badge index is the same two ID characters used for the title, parsed as an int.
        // int.Parse throws on non-digits, and the array access throws past the end of m_HeroIcon.
        m_BadgeButtonImage.sprite = m_HeroIcon[int.Parse(_CaptainID.Substring(3, 2))];
    }
    void OnDisable()
    {
        m_UISelectMonsterWindow.ReleasePanel();
        // Sets the backing field directly, so the next Initial starts from the player's current
        // team.
        _CurrentEditTeam = null;
    }
    public void ScrollRectBeginDrag()
    {
        m_isDraging = true;
    }
    public void ScrollRectEndDrag()
    {
        // Releasing a drag starts the slide to the current team's column.
        m_isGoing = true;
        m_isDraging = false;
    }
    /// <summary>
    /// 前一個隊伍(箭頭切換)
    /// </summary>
    public void GoToPreviousTeam()
    {
        // m_isGoing is set even at the first team, so a partial drag still snaps back. If the
        // current team is not found, IndexOf returns -1 and this method does nothing, while
        // GoToNextTeam goes to team 0.
        m_isGoing = true;
        int _Idx = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_CurrentEditTeam);
        if (_Idx - 1 >= 0)
            SetCurrentTeam(m_Player.m_LocalData.m_OwnedTeam[_Idx - 1]);
    }
    /// <summary>
    /// 後一個隊伍(箭頭切換)
    /// </summary>
    public void GoToNextTeam()
    {
        m_isGoing = true;
        int _Idx = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_CurrentEditTeam);
        if (_Idx + 1 < m_Player.m_LocalData.m_OwnedTeam.Count)
            SetCurrentTeam(m_Player.m_LocalData.m_OwnedTeam[_Idx + 1]);
    }
    /// <summary>
    /// 打開道具視窗
    /// </summary>
    public void OpenChangeItemWindow()
    {
        m_UISelectItemWindow.ShowItemWindow();
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
    }
    /// <summary>
    /// 打開骰子視窗
    /// </summary>
    public void OpenChangeDiceWindow()
    {
        m_UISelectItemWindow.ShowDiceWindow();
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
    }
    /// <summary>
    /// 打開寶珠視窗
    /// </summary>
    public void OpenChangeOrbWindow()
    {
        m_UISelectItemWindow.ShowOrbWindow();
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
    }
    /// <summary>
    /// 退出編輯
    /// </summary>
    public void QuitEdit()
    {
        //Back
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(24);
        // Ends the entry pose of each model under the captain anchor.
        foreach (Transform _ChildTransform in MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_TeamEditPanel.m_CaptainTranform)
        {
            _ChildTransform.gameObject.GetComponentInChildren<Animator>().SetBool("Hero_In", false);
        }
        for (int i = 0; i < m_UITeamEditInfoList.Count; i++)
        {
            m_UITeamEditInfoList[i].m_PanelAnimator.SetTrigger("Out");
        }
        m_isQuitTeamEdit = true;

        // Each checked pet code is removed from the new-character list. List.Remove drops only its
        // first occurrence.
        if(m_Player.m_LocalData.m_NewCharacterIDList != null)
        {
            for (int i = 0; i < m_CheckPetList.Count; i++)
            {
                if (m_Player.m_LocalData.m_NewCharacterIDList.Exists(x => (x == m_CheckPetList[i])))
                {
                    m_Player.m_LocalData.m_NewCharacterIDList.Remove(m_CheckPetList[i]);
                }
            }
        }

        switch (m_PrePhase)
        {
            case LobbyStage.PhaseList.SelectTeam:
                m_LobbyStage.ChangePhaseToSelectTeamFromTeamEdit();
                break;
            case LobbyStage.PhaseList.SelectTeamStory:
                m_LobbyStage.ChangePhaseToSelectTeamStoryFromTeamEdit();
                break;
            case LobbyStage.PhaseList.MainMenu:
                m_LobbyStage.ChangePhaseToMainMenuFromTeamEdit();
                break;
        }
    }
    /// <summary>
    /// 交換角色
    /// </summary>
    /// <param name="_PetIdx1">角色1idx</param>
    /// <param name="_PetIdx2">角色2idx</param>
    public void SwapMonsterAction(int _PetIdx1, int _PetIdx2)
    {
        // Both slots belong to the current team's panel list, so both pet codes are read from the
        // same team.
        UITeamEditInfoPanel _UITeamEditInfoPanelLite1 = m_CurrentEditInfoTeamList.m_UITeamEditInfoPanelAry[_PetIdx1];
        UITeamEditInfoPanel _UITeamEditInfoPanelLite2 = m_CurrentEditInfoTeamList.m_UITeamEditInfoPanelAry[_PetIdx2];
        int _PetCode1 = _UITeamEditInfoPanelLite1.m_PresentTeam.pet_list[_PetIdx1].pet_code;
        // Instantiate on an Image clones its whole GameObject. The copies hold each panel's old
        // picture, so both refreshes receive the swapped images. The copies are destroyed once the
        // player's team is updated.
        Image _PetImage1 = Instantiate(_UITeamEditInfoPanelLite1.m_RoleImage);
        int _PetCode2 = _UITeamEditInfoPanelLite1.m_PresentTeam.pet_list[_PetIdx2].pet_code;
        Image _PetImage2 = Instantiate(_UITeamEditInfoPanelLite2.m_RoleImage);
        _UITeamEditInfoPanelLite1.RefreshCharacterInfo(_UITeamEditInfoPanelLite2.m_PresentTeam.pet_list[_PetIdx2].pet_code, _PetImage2);
        _UITeamEditInfoPanelLite2.RefreshCharacterInfo(_UITeamEditInfoPanelLite1.m_PresentTeam.pet_list[_PetIdx1].pet_code, _PetImage1);

        //1.刷新
        m_Player.m_LocalData.m_CurrentTeam.pet_list[_PetIdx1] = m_Player.m_RemoteData.user_pet.Find(x => (x.pet_code == _PetCode2));
        m_Player.m_LocalData.m_CurrentTeam.pet_list[_PetIdx2] = m_Player.m_RemoteData.user_pet.Find(x => (x.pet_code == _PetCode1));
        
        RefreshTotalHP();
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(14);

        Destroy(_PetImage1.gameObject);
        Destroy(_PetImage2.gameObject);
    }
    /// <summary>
    /// 更換角色
    /// </summary>
    /// <param name="_PetCode">欲換上的角色Code</param>
    /// <param name="_Image">換上後的頭圖</param>
    /// <param name="_Idx">更換的索引值</param>
    public void ChangeMonsterAction(int _PetCode, Image _Image, int _Idx)
    {
        //更改隊伍圖片-------------------------------
        m_CurrentEditInfoPanel.RefreshCharacterInfo(_PetCode, _Image);
        // Stores the owned pet with this code in slot _Idx and recomputes the total HP.
        m_Player.m_LocalData.m_CurrentTeam.pet_list[_Idx] = m_Player.m_RemoteData.user_pet.Find(x => (x.pet_code == _PetCode));
        RefreshTotalHP();
        //play se
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(14);
    }
    /// <summary>
    /// 開啟隊長視窗
    /// </summary>
    public void OpenCaptainWindow()
    {
        m_UISelectBadgeWindow.ShowWindow();
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
    }
    /// <summary>
    /// 開啟角色圖鑑視窗
    /// </summary>
    /// <param name="_PetIdx">角色idx</param>
    public void OpenRoleBookWindow(int _PetIdx)
    {
        
        // Opens the monster picker for the given slot index.
        m_UISelectMonsterWindow.ShowWindow(_PetIdx);
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
    }
    /// <summary>
    /// 開啟隊長資訊視窗
    /// </summary>
    public void ShowHeroInfo()
    {
        // Opens the hero panel for the role whose code matches the captain. The callback replays
        // the captain change, opens the load gate at once and resets the anchor's rotation.
        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIHeroRoleDataPanel.OpenPage(m_Player.m_RemoteData.user_role.Find(x => (x.role_code == m_CurrentEditTeam.captain)), _role =>
        {
            ChangeCaptain();
            LoadCaptainModel();
            MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_TeamEditPanel.m_CaptainTranform.localRotation = Quaternion.identity;
        });
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
    }
}
