/*
 * Drives the lobby's team-selection carousel: it builds one UITeam bar per owned team inside a
 * horizontal grid, caches dice, card and orb sprites keyed by item code, and slides the grid so
 * the player's current team sits at the origin. Initial builds or refreshes the bars, and
 * PanelDataInitial then positions the grid and fills the indicator dots, the item button and the
 * stage labels. Update eases the grid toward the current team every frame and handles the escape
 * key. Arrow and scroll team changes go through SetCurrentTeam, which flags m_isGoing so
 * UpdateTeamGridPos animates the slide. Leaving to another lobby phase sets m_isLeaving, after
 * which scroll events no longer change the team.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;


public class UISelectTeamPanel : MonoBehaviour
{
    [Header("Runtime Ref.")]
    public Player m_Player;
    public LobbyStage m_LobbyStage;

    [Header("Runtime Param.")]
    public bool m_isLeaving;
    /// <summary>
    /// Distance from the grid's position to the current team's slot, recomputed every frame by
    /// UpdateTeamGridPos.
    /// </summary>
    public float m_DistancePosition;
    /// <summary>
    /// Step used for the last animated frame: m_CutoverSpeed scaled by that frame's delta time.
    /// </summary>
    public float m_MoveSpeed;
    /// <summary>
    /// True while the grid should slide toward the current team; UpdateTeamGridPos clears it once
    /// the grid sits exactly on the slot.
    /// </summary>
    public bool m_isGoing;
    /// <summary>
    /// True between the scroll view's begin-drag and end-drag callbacks; it keeps UpdateTeamGridPos
    /// from re-enabling the ScrollRect mid-drag.
    /// </summary>
    public bool m_isDraging;

    [Header("Editor Ref")]
    public GridLayoutGroup m_TeamPanelGrid;
    public RectTransform m_TeamPanelGridRecTransform;

    [Space(10)]
    public UITeam m_TeamBarPrefab;
    public GameObject m_BackBtnObject;
    public UITeamIndicator m_UITeamIndicator;
    public Animator m_ItemButtonAnimator;
    public Image m_ItemButtonImageComponent;
    public Button m_ItemButtonComponent;
    public UISelectItemWindow m_UISelectItemWindow;
    public GameObject m_AddItemIconGameObject;
    public Text m_ItemCountTextComponent;
    public Text m_ChapterText;
    public Text m_StageKindText;

    public UISelectMap m_UISelectMap;
    public GameObject m_UIItemLoadingObj;

    public ScrollRect m_UIScrollRect;

    public GameObject m_ItemDisableObj;
    public Text m_ItemDisableText;

    [Header("Editor Param.")]
    [Tooltip("使用箭頭切換的速度( Default = 3000.0 )")]
    public float m_CutoverSpeed;
    [Tooltip("拖動結束後定位的速度( Default = 500.0 )")]
    public float m_RelocationSpeed;


    /// <summary>
    /// One bar per owned team, in the same order as m_OwnedTeam, so an index into that list also
    /// indexes this one.
    /// </summary>
    private List<UITeam> m_UITeamList = new List<UITeam>();
    /// <summary>
    /// Starts true so escape does nothing until PanelDataInitial arms it; the back actions set it
    /// again so further escape presses are ignored after leaving.
    /// </summary>
    private bool m_isBackToPrePhase = true;
    /// <summary>
    /// False only while LoadItemResource runs; IsLoadingComplete reports not ready while it is
    /// false.
    /// </summary>
    private bool m_isLoadItemImageComplete = true;
    /// <summary>
    /// Sprites for each owned dice, card and orb, keyed by item code, plus key 0 for the empty
    /// slot; UITeam and the Refresh methods index it directly and throw if a code is absent.
    /// </summary>
    public SortedDictionary<int, Sprite> m_ItemSpriteDic = new SortedDictionary<int, Sprite>();

    /// =========================================================================================
    void Awake()
    {
        m_Player = MonoSingleton<Player>.Instance;
        m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
        m_isGoing = false;
    }


    void Update()
    {
        // 移動到對應的隊伍位置
        UpdateTeamGridPos();

        // Escape is handled only after the lobby page transition has finished and while a
        // selection phase is active. Open windows take priority: the item preview closes first,
        // then the item selection window, and only with both closed does escape leave the phase.
        if (MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete())
        {
            if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeam ||
                m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeamStory)
            {
                // 道具圖鑑開啟時
                if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow && 
                    MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow.IsShowWindow())
                {
                    // Waiting for the animator keeps escape from closing a window that is still
                    // animating.
                    if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow.IsAnimatorStateReady() && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    {
                        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow.HideWindow();
                        return;
                    }
                }
                // 道具設置視窗開啟時
                else if (m_UISelectItemWindow.IsShowWindow())
                {
                    if (m_UISelectItemWindow.IsAnimatorStateReady() && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    {
                        m_UISelectItemWindow.HideWindow();
                    }
                }
                else
                {
                    // This guard blocks repeats, because GoToMainMenu and BackToMapDetail set the
                    // flag and only PanelDataInitial clears it.
                    if (!m_isBackToPrePhase && 
                        MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    {
                        // Normal selection returns to the main menu, and story selection returns
                        // to the stage detail page.
                        if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeam)
                        {
                            GoToMainMenu();
                        }
                        else if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeamStory)
                        {
                            BackToMapDetail();
                        }
                    }
                }
            }
        }
    }

    void OnDisable()
    {
    }

    // 美術資源下載
    private void LoadItemResource()
    {
        // Builds the sprite cache and the team bars from scratch, so the caller must clear both
        // first (ReleasePanel does this); SortedDictionary.Add throws on a repeated key.
        m_isLoadItemImageComplete = false;
        m_ItemSpriteDic.Clear();

        // 排序
        List<Packet.UserItem> _DescendingUserItem = new List<Packet.UserItem>();
        // Items are taken in ascending item_code order.
        _DescendingUserItem = m_Player.m_RemoteData.user_item.OrderBy(x => x.item_code).ToList();

        GameObject _Obj = null;
        foreach(Packet.UserItem item in _DescendingUserItem)
        {
            // The hundred-thousands digit picks the category and the asset folder, so 312345 /
            // 100000 = 3 loads from UI/Dice. Codes outside 3, 4 and 5 get no sprite.
            if (item.item_code / 100000 == 3)// 骰子
            {
                _Obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Dice/Icon_" + IDConverter.GetStringID(item.item_code)) as GameObject;
                m_ItemSpriteDic.Add(item.item_code, _Obj.GetComponent<Image>().sprite);
            }
            if (item.item_code / 100000 == 4)// 卡片
            {
                _Obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Item/Icon_" + IDConverter.GetStringID(item.item_code)) as GameObject;
                m_ItemSpriteDic.Add(item.item_code, _Obj.GetComponent<Image>().sprite);
            }
            if (item.item_code / 100000 == 5)// 寶珠
            {
                _Obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Orb/Icon_" + IDConverter.GetStringID(item.item_code)) as GameObject;
                m_ItemSpriteDic.Add(item.item_code, _Obj.GetComponent<Image>().sprite);
            }
        }
        // Key 0 is the empty entry that RefreshItemImage shows when a team carries no item.
        _Obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Item/Icon_Null") as GameObject;
        m_ItemSpriteDic.Add(0, _Obj.GetComponent<Image>().sprite);

        // Bars are created only after the dictionary is filled, because UITeam.Initial reads the
        // orb and dice sprites from it.
        foreach (Packet.team team in m_Player.m_LocalData.m_OwnedTeam)
        {
            // 美術資源初始讀取
            UITeam _UITeamPrefab = (UITeam)Instantiate(m_TeamBarPrefab);
            // SetParent keeps the world transform by default, so local position and scale are
            // reset afterwards and the grid layout can place the bar.
            _UITeamPrefab.transform.SetParent(m_TeamPanelGridRecTransform);
            _UITeamPrefab.transform.localPosition = Vector3.zero;
            _UITeamPrefab.transform.localScale = Vector3.one;
            _UITeamPrefab.m_UISelectTeamPanel = this;
            _UITeamPrefab.m_PresentTeam = team;
            _UITeamPrefab.Initial();

            m_UITeamList.Add(_UITeamPrefab);
        }

        // Called only after the sprite cache is complete.
        m_UISelectItemWindow.Initial();
        m_isLoadItemImageComplete = true;
    }

    /// <summary>
    /// Must run before PanelDataInitial; it makes sure there is one bar per owned team and that the
    /// sprite cache exists.
    /// </summary>
    public void Initial()
    {
        // 重置參考
        if (m_Player == null)
        {
            m_Player = MonoSingleton<Player>.Instance;
        }
        if (m_LobbyStage == null)
        {
            m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
        }

        // 檢查是否有足夠數量的隊伍元件
        if (m_TeamPanelGrid.transform.childCount != m_Player.m_LocalData.m_OwnedTeam.Count)
        {
            ReleasePanel();
            LoadItemResource();
        }
        else
        {
            // 刷新隊伍元件資訊
            int _UITeamIndex = 0;
            foreach (Packet.team _Team in m_Player.m_LocalData.m_OwnedTeam)
            {
                m_UITeamList[_UITeamIndex].m_PresentTeam = _Team;
                m_UITeamList[_UITeamIndex].Initial();
                _UITeamIndex++;
            }
        }

        // With no owned teams and an empty grid the counts match and nothing is rebuilt above, so
        // this check is what still fills the sprite cache and the item window.
        if (m_TeamPanelGrid.transform.childCount == 0)
        {
            LoadItemResource();
        }
    }


    /// <summary>
    /// Resets per-visit state each time the panel opens: it re-arms escape, snaps the grid to the
    /// current team without sliding, and fills the indicator, item button and stage labels.
    /// </summary>
    public void PanelDataInitial(bool isShowBackBtn = true)
    {
        m_isLeaving = false;
        m_isBackToPrePhase = false;

        m_BackBtnObject.SetActive(isShowBackBtn);

        // 關閉捲動
        m_UIScrollRect.StopMovement();
        // The ScrollRect stays disabled until UpdateTeamGridPos sees the grid resting on the
        // current slot.
        m_UIScrollRect.enabled = false;

        // 取得索引值
        int _CurrentIndex = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_Player.m_LocalData.m_CurrentTeam);

        // 重新定位
        float _PosX = (_CurrentIndex * (m_TeamPanelGrid.cellSize.x + m_TeamPanelGrid.spacing.x)) * -1;
        // Slot i sits at x = -i × (cell width + spacing); for example, index 2 with a 600-wide
        // cell and 40 spacing gives -1280. Setting anchoredPosition directly means the first frame
        // is already aligned.
        m_TeamPanelGridRecTransform.anchoredPosition = new Vector2(_PosX, m_TeamPanelGridRecTransform.anchoredPosition.y);

        // 圓點初始化
        m_UITeamIndicator.Initial(m_Player.m_LocalData.m_OwnedTeam.Count, _CurrentIndex);
        m_UITeamIndicator.SetOn(m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_Player.m_LocalData.m_CurrentTeam));

        // 道具圖片
        RefreshItemImage();

        // 關卡資訊
        if (MonoSingleton<Player>.Instance.m_CurrentPlayingStage != string.Empty && MonoSingleton<Player>.Instance.m_CurrentPlayingStage != null)
        {
            // Stage labels are filled only when a stage is being played and the map has both a
            // stage setting and a world ID; otherwise they keep their previous text.
            if (m_UISelectMap.m_StageSetting && m_UISelectMap.m_WorldID != string.Empty && m_UISelectMap.m_WorldID != null)
            {
                // 章節編號
                string _Chapter = MonoSingleton<Player>.Instance.m_CurrentPlayingStage.Substring(2, 2);
                // The chapter label is the two characters at offsets 2 and 3 of the stage ID.
                m_ChapterText.text = _Chapter;

                // 關卡玩法類型
                int _StageNo = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
                // The last two digits of the stage ID give the 1-based stage number, so an ID
                // ending in 07 gives 7 and reads StageList[6]. int.Parse throws if the ID is not
                // numeric.
                StagePlayKind _StageKindInfo = m_UISelectMap.m_StageSetting.StageList[_StageNo - 1].PlayKind;
                LanguageParser.GetCurrentFont(m_StageKindText);
                if (_StageKindInfo == StagePlayKind.SuperArmor)
                {
                    m_StageKindText.text = LanguageParser.GetText("PlayKindSuperArmorTitle");
                }
                else if (_StageKindInfo == StagePlayKind.HellFire)
                {
                    m_StageKindText.text = LanguageParser.GetText("PlayKindHellFireTitle");
                }
                else if (_StageKindInfo == StagePlayKind.Blind)
                {
                    m_StageKindText.text = LanguageParser.GetText("PlayKindBlindTitle");
                }
                else if (_StageKindInfo == StagePlayKind.ExtremePower)
                {
                    m_StageKindText.text = LanguageParser.GetText("PlayKindExtremePowerTitle");
                }
                else if (_StageKindInfo == StagePlayKind.TimeLimit)
                {
                    m_StageKindText.text = LanguageParser.GetText("PlayKindTimeLimitTitle");
                }
                else if (_StageKindInfo == StagePlayKind.SeeThrough)
                {
                    m_StageKindText.text = LanguageParser.GetText("PlayKindSeeThroughTitle");
                }
                else if (_StageKindInfo == StagePlayKind.LowClass)
                {
                    m_StageKindText.text = LanguageParser.GetText("PlayKindLowClassTitle");
                }
                else if (_StageKindInfo == StagePlayKind.Poison)
                {
                    m_StageKindText.text = LanguageParser.GetText("PlayKindPoisonTitle");
                }
                else if (_StageKindInfo == StagePlayKind.Disorder)
                {
                    m_StageKindText.text = LanguageParser.GetText("PlayKindDisorderTitle");
                }
                else if (_StageKindInfo == StagePlayKind.Bonus1)
                {
                    m_StageKindText.text = LanguageParser.GetText("PlayKindBonusStage1Title");
                }
                else
                {
                    // Any play kind not listed above shows the normal title.
                    m_StageKindText.text = LanguageParser.GetText("PlayKindNormalTitle");
                }
            }
        }
    }


    /// <summary>
    /// Called every frame from Update. The grid moves only while m_isGoing is set, and it moves at
    /// a constant speed rather than easing.
    /// </summary>
    private void UpdateTeamGridPos()
    {
        // 取得目前索引值
        int _CurrentIndex = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_Player.m_LocalData.m_CurrentTeam);

        // 該定位的目標位置
        float _PosX = (_CurrentIndex * (m_TeamPanelGrid.cellSize.x + m_TeamPanelGrid.spacing.x)) * -1;
        Vector2 _DestinationPos = new Vector2(_PosX, m_TeamPanelGridRecTransform.anchoredPosition.y);

        // 兩者距離
        m_DistancePosition = Vector2.Distance(m_TeamPanelGridRecTransform.anchoredPosition, _DestinationPos);

        Vector2 _nowPosition = m_TeamPanelGridRecTransform.anchoredPosition;
        // Exact float equality can succeed because Vector2.MoveTowards returns the target itself
        // on the final step instead of overshooting.
        if (_nowPosition.x != ((_CurrentIndex * (m_TeamPanelGrid.cellSize.x + m_TeamPanelGrid.spacing.x)) * -1))
        {
            if (m_isGoing)
            {
                // The speed is in units per second: with m_CutoverSpeed at 3000 and 60 fps, each
                // frame moves 50 units.
                m_MoveSpeed = m_CutoverSpeed * Time.deltaTime;
                m_TeamPanelGridRecTransform.anchoredPosition = Vector2.MoveTowards(m_TeamPanelGridRecTransform.anchoredPosition, _DestinationPos, m_MoveSpeed);
            }
        }
        else
        {
            // Once aligned, the slide is over and scrolling is handed back to the user, unless a
            // drag is in progress.
            m_isGoing = false;

            if (!m_isDraging)
            {
                m_UIScrollRect.enabled = true;
            }
        }
    }


    /// <summary>
    /// Changing team updates the indicator and the item button, then starts the slide; choosing the
    /// team that is already current does nothing.
    /// </summary>
    private void SetCurrentTeam(Packet.team _Team)
    {
        if (Equals(_Team, m_Player.m_LocalData.m_CurrentTeam) == false)
        {
            m_Player.m_LocalData.m_CurrentTeam = _Team;
            m_UITeamIndicator.SetOn(m_Player.m_LocalData.m_OwnedTeam.IndexOf(_Team));

            // 道具圖片
            RefreshItemImage();

            m_isGoing = true;
            // Disabling the ScrollRect stops its own inertia from moving the grid during the
            // animated slide.
            m_UIScrollRect.enabled = false;
        }
    }

    /// <summary>
    /// Reloads the dice sprite on the current team's bar; the bar index is the team's position in
    /// m_OwnedTeam.
    /// </summary>
    public void RefreshDiceImage()
    {
        int _UITeamIndex = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_Player.m_LocalData.m_CurrentTeam);
        m_UITeamList[_UITeamIndex].m_DiceImageComponent.sprite = m_ItemSpriteDic[m_Player.m_LocalData.m_CurrentTeam.dice_code];
    }

    public void RefreshOrbImage()
    {
        int _UITeamIndex = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_Player.m_LocalData.m_CurrentTeam);
        m_UITeamList[_UITeamIndex].m_OrbImageComponent.sprite = m_ItemSpriteDic[m_Player.m_LocalData.m_CurrentTeam.bead_code];
    }

    /// <summary>
    /// Updates the shared item button for the current team; code 0 shows the empty-slot sprite.
    /// </summary>
    public void RefreshItemImage()
    {
        m_ItemButtonImageComponent.sprite = m_ItemSpriteDic[m_Player.m_LocalData.m_CurrentTeam.item_code];

        // 預設隱藏道具停用遮罩
        m_ItemDisableObj.SetActive(false);

        // With code 0, only the mask is reset, and the count badge keeps whatever state it had
        // before.
        if (m_Player.m_LocalData.m_CurrentTeam.item_code != 0) // 玩家可以不使用道具
        {
            // The amount comes from the server item list entry with the same code.
            int _ItemAmount = m_Player.m_RemoteData.user_item.Find(x => x.item_code == m_Player.m_LocalData.m_CurrentTeam.item_code).item_amount;

            // A team holding an item the player has run out of shows the disable mask with no
            // text, and the count badge is hidden.
            if (_ItemAmount <= 0)
            {
                m_ItemDisableText.text = string.Empty;
                m_ItemDisableObj.SetActive(true);
            }
            m_ItemCountTextComponent.text = _ItemAmount.ToString();
            m_ItemCountTextComponent.transform.parent.gameObject.SetActive(_ItemAmount > 0);
        }
    }

    /// <summary>
    /// Tears down everything LoadItemResource built so that a later Initial rebuilds it. Unity
    /// destroys the bar objects at the end of the frame, not immediately.
    /// </summary>
    private void ReleasePanel()
    {
        m_UITeamIndicator.Reset();
        m_UIScrollRect.enabled = false;
        foreach (Transform _Trans in m_TeamPanelGrid.transform)
        {
            Destroy(_Trans.gameObject);
        }
        m_UITeamList.Clear();

        m_UISelectItemWindow.ReleaseAllItemButton();
        m_ItemSpriteDic.Clear();
    }


    // =========================================================================================
    // Event
    // =========================================================================================
    public void OnScrollMove(Vector2 _Position)
    {
        // Scroll events are ignored while the grid is sliding on its own, so the slide cannot pick
        // a different team, and they are also ignored after the phase is left.
        if (m_isGoing)
        {
            return;
        }
        if (m_isLeaving)
        {
            return;
        }

        // The normalized horizontal position (0 to 1) maps onto team indices; with 4 bars, 0.4 × 3
        // = 1.2 rounds to index 1.
        int _Temp = Mathf.RoundToInt(_Position.x * (m_TeamPanelGrid.transform.childCount - 1));

        if (_Temp >= 0 && _Temp < m_Player.m_LocalData.m_OwnedTeam.Count)
        {
            SetCurrentTeam(m_Player.m_LocalData.m_OwnedTeam[_Temp]);
        }
    }

    /// <summary>
    /// Opens team editing from whichever selection phase is active, then releases the bars so they
    /// are rebuilt when the panel is shown again.
    /// </summary>
    public void GoToTeamEdit()
    {
        if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeam)
        {
            m_LobbyStage.ChangePhaseToTeamEditFromSelectTeam();
        }
        else if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeamStory)
        {
            m_LobbyStage.ChangePhaseToTeamEditFromSelectTeamStory();
        }

        MonoSingleton<AudioManager>.Instance.PlayFlowSE(24);
        m_isLeaving = true;
        ReleasePanel();
    }

    /// <summary>
    /// Advances to match-mode selection or starts the single story stage; unlike GoToTeamEdit, the
    /// bars are kept.
    /// </summary>
    public void LobbyChangeToNextPhase()
    {
        if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeam)
        {
            m_LobbyStage.ChangePhaseToSelectMatchModeFromSelectTeam();
        }
        else if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeamStory)
        {
            // 單人單關
            m_LobbyStage.ChangeStageToSingleStage();
        }
        
        m_isLeaving = true;
    }

    /// <summary>
    /// Both back actions set m_isBackToPrePhase, so Update ignores further escape presses until
    /// PanelDataInitial runs again.
    /// </summary>
    public void BackToMapDetail()
    {
        m_isBackToPrePhase = true;
        m_isLeaving = true;
        if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeamStory)
        {
            m_LobbyStage.ChangePhaseToStageDetailFromSelectTeamStory();
        }
    }

    /// <summary>
    /// Leaves for the main menu from either selection phase and plays the same sound effect as
    /// GoToTeamEdit.
    /// </summary>
    public void GoToMainMenu()
    {
        m_isBackToPrePhase = true;
        m_isLeaving = true;
        if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeam)
        {
            m_LobbyStage.ChangePhaseToMainMenuFromSelectTeam();
        }
        else if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeamStory)
        {
            m_LobbyStage.ChangePhaseToMainMenuFromSelectTeamStory();
        }

        MonoSingleton<AudioManager>.Instance.PlayFlowSE(24);
    }

    /// <summary>
    /// ChangeItem, ChangeDice and ChangeOrb only open the shared item window in item, dice or orb
    /// mode; UITeam bars call ChangeDice and ChangeOrb.
    /// </summary>
    public void ChangeItem()
    {
        m_UISelectItemWindow.ShowItemWindow();
    }

    public void ChangeDice()
    {
        m_UISelectItemWindow.ShowDiceWindow();
    }

    public void ChangeOrb()
    {
        m_UISelectItemWindow.ShowOrbWindow();
    }

    public void ScrollRectBeginDrag()
    {
        m_isDraging = true;
    }

    public void ScrollRectEndDrag()
    {
        // Setting m_isGoing after a drag makes UpdateTeamGridPos settle the grid on the current
        // team's slot, which OnScrollMove may have changed during the drag.
        m_isGoing = true;
        m_isDraging = false;
    }

    public void GoToNextTeam()
    {
        // m_isGoing is set even at the last team, so an arrow press also re-aligns a grid left
        // between slots.
        m_isGoing = true;

        // 取得目前索引值
        int _CurrentIndex = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_Player.m_LocalData.m_CurrentTeam);
        
        // 判斷有沒有下一個隊伍
        if (_CurrentIndex + 1 < m_Player.m_LocalData.m_OwnedTeam.Count)
        {
            SetCurrentTeam(m_Player.m_LocalData.m_OwnedTeam[_CurrentIndex + 1]);
        }
    }

    public void GoToPreviousTeam()
    {
        m_isGoing = true;

        // 取得目前索引值
        int _CurrentIndex = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_Player.m_LocalData.m_CurrentTeam);

        // 判斷有沒有上一個隊伍
        if (_CurrentIndex - 1 >= 0)
        {
            SetCurrentTeam(m_Player.m_LocalData.m_OwnedTeam[_CurrentIndex - 1]);
        }
    }

    /// <summary>
    /// Reports ready only after the sprite cache is built and every team bar reports its icons
    /// loaded.
    /// </summary>
    public bool IsLoadingComplete()
    {
        if (m_isLoadItemImageComplete == false)
        {
            return false;
        }

        for (int i = 0; i < m_UITeamList.Count; i++)
        {
            if (m_UITeamList[i].IsLoadingComplete() == false)
            {
                return false;
            }
        }

        return true;
    }
}
