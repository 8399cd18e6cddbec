/*
 * Shows a lobby window with the player's name, image, rank, play record and a list of mission
 * bars. OnEnable subscribes RefreshMission to the DataCenter mission event and loads the mission
 * bar prefab on the first enable. It then redraws the list and sends a MissionList request.
 * RefreshMission sorts missions with completed ones first, reuses grid children by index and hides
 * any leftover children. ShowWindow and HideWindow drive the animator's "InOut" bool, and
 * SwitchGrid toggles which of the three pages is active. _missionDict is filled by AddNewItem,
 * pruned by MissionExcResponse and cleared by DestroyMissionList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;



public class UIPlayerDataWindow : MonoBehaviour
{
    #region ================ Define ================
    #region enumList
    /// <summary>
    /// The order matters: SwitchGrid casts its int argument to this enum, so 0 is Achievement, 1 is
    /// Item and 2 is Record.
    /// </summary>
    public enum DataEnumList
    {
        Achievement,
        Item,
        Record,
    }
    #endregion
    #endregion
    #region ========== UIPlayerDataWindow.SerializeField ==========
    #region Runtime Ref.
    [Header("Runtime Ref.")]
    public Sprite playerSprite;
    #endregion
    #region Runtime Param.
    [Header("Runtime Param.")]
    public DataEnumList currentDisplayData;
    #endregion
    #region Editor Ref.
    [Header("Editor Ref.")]
    public UILobby m_UILobby;
    public Animator m_WindowAnimator;
    public GameObject m_MissionGrid;
    #region Detail
    [Space(10)]
    #region Player Info
    public Text m_PlayerNameTextComponent;
    public Image m_PlayerImageComponent;
    public Text m_PlayerRankTextComponent;
    #endregion
    //--------------------------------------------------
    [Space(10)]
    #region Pages
    public GameObject achievementPageGameObject;
    public GameObject itemPageGameObject;
    public GameObject recordPageGameObject;
    #endregion
    #region Achievement
    /// <summary>
    /// Passed to every bar as rewardEffectCache in RefreshMission.
    /// </summary>
    [SerializeField] Animator _missionGetEff;
    #endregion
    //--------------------------------------------------
    [Space(10)]
    #region Record

    public Text playedDaysTextComponent;
    public Text battleTimesTextComponent;
    public Text winTimesTextComponent;
    public Text winRateTextComponent;
    public Slider winRateSliderComponent;
    #endregion




    #endregion
    #endregion
    #endregion
    #region ========== UIPlayerDataWindow.Temp ==========
    #region Achievement
    /// <summary>
    /// Filled once by the async load in OnEnable and reused on later enables; RefreshMission
    /// instantiates new bars from it.
    /// </summary>
    Object _missionBatPrefab = null;
    /// <summary>
    /// Keyed by mission_id. AddNewItem adds entries, MissionExcResponse removes the entry for a
    /// collected reward, and DestroyMissionList clears it.
    /// </summary>
    Dictionary<int, UIMissionBar> _missionDict = new Dictionary<int, UIMissionBar>();
    #endregion
    #region Coroutine
    Coroutine addNewItemCoroutine;
    #endregion
    #endregion

    #region==========UIPlayerDataWindow.Function==========
    #region UnityMessage
    void Awake()
    {
    }
    void Start()
    {
    }
    void OnEnable()
    {
        // Removing before adding keeps exactly one subscription however often the window is
        // re-enabled.
        MonoSingleton<DataCenter>.Instance.refreshMissionListEvent -= RefreshMission;
        MonoSingleton<DataCenter>.Instance.refreshMissionListEvent += RefreshMission;

        // Redraws at once from the cached DataCenter list, then sends a MissionList request with
        // mission_type 1.
        System.Action refreshMission = () =>
        {
            RefreshMission();

            Packet.MissionList sendMissionList = new Packet.MissionList();
            sendMissionList.mission_type = 1;
            sendMissionList.Send(null, null, false);
        };

        // The first enable waits for the load callback before refreshing, so RefreshMission has a
        // prefab when it needs to create bars.
        if (_missionBatPrefab == null)
        {
            MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc(
                                "Prefab/UI/Lobby/PlayerData_MissionBar/PlayerData_MissionBar",
                            (prefab) =>
                            {
                                _missionBatPrefab = prefab;
                                refreshMission();
                            });
        }
        else
        {
            refreshMission();
        }

    }
    void OnDisable()
    {
        if (MonoSingleton<DataCenter>.Instance != null)
        {
            MonoSingleton<DataCenter>.Instance.refreshMissionListEvent -= RefreshMission;
        }
    }
    void OnDestroy()
    {
        // Destroys every bar under the grid along with the window.
        DestroyMissionList();
    }
    #endregion

    /// <summary>
    /// The sprite is copied from the lobby main panel's player image rather than from playerSprite.
    /// </summary>
    public void ShowWindow()
    {
        m_PlayerImageComponent.sprite = m_UILobby.m_UIMainPanel.m_PlayerImage.sprite;
        m_PlayerNameTextComponent.text = MonoSingleton<Player>.Instance.GetPlayerName();
        m_PlayerRankTextComponent.text = MonoSingleton<Player>.Instance.m_RemoteAttData.battle_rank.ToString();

        m_WindowAnimator.SetBool("InOut", true);

        RefreshRecord();
        MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.SelectPlayerTask);
    }

    public void HideWindow()
    {
        m_WindowAnimator.SetBool("InOut", false);
    }

    #region Record
    /// <summary>
    /// create_date is parsed with the pattern yyyyMMddHHmmss. If parsing fails, the start date
    /// becomes DateTime.MaxValue, so the day count comes out negative rather than throwing.
    /// </summary>
    void RefreshRecord()
    {
        //Player oppenned days
        System.DateTime shootBirthday = System.DateTime.MaxValue;
        if (System.DateTime.TryParseExact(
                MonoSingleton<Player>.Instance.m_RemoteAttData.create_date.ToString(),
            "yyyyMMddHHmmss",
            null,
            System.Globalization.DateTimeStyles.None,
            out shootBirthday))
        {
            shootBirthday = System.DateTime.SpecifyKind(shootBirthday, System.DateTimeKind.Utc);
        }
        else
        {
            shootBirthday = System.DateTime.MaxValue;
        }

        System.DateTime today = System.DateTime.UtcNow;
        today = System.DateTime.SpecifyKind(today, System.DateTimeKind.Utc);

        // Only the .Date parts are compared, so the result counts calendar days crossed, ignoring
        // time of day. With the +1 below, an account created yesterday shows 2 and one created
        // today shows 1.
        double playDays = (today.Date - shootBirthday.Date).TotalDays;

        //playedDays
        playedDaysTextComponent.text = (playDays + 1).ToString();

        //---------------------------------------------------------------------
        //battleTimes

        double battleTimes = MonoSingleton<Player>.Instance.m_RemoteData.standing_data.total_timers;
        double winTimes = MonoSingleton<Player>.Instance.m_RemoteData.standing_data.win_timers;

        battleTimesTextComponent.text = MonoSingleton<Player>.Instance.m_RemoteData.standing_data.total_timers.ToString();
        winTimesTextComponent.text = MonoSingleton<Player>.Instance.m_RemoteData.standing_data.win_timers.ToString();
        // Double division: 0 wins in 0 battles gives NaN, shown as 0; wins with 0 battles gives
        // Infinity, shown as 1. For example, 7 wins of 20 battles gives 0.35, which prints as
        // "35.0%" and sets the slider to 0.35.
        double winRate = winTimes / battleTimes;
        float winRateF = (float)winRate;
        winRateF = !float.IsNaN(winRateF) ? winRateF : 0f;
        winRateF = !float.IsInfinity(winRateF) ? winRateF : 1f;
        winRateTextComponent.text = winRateF.ToString("#0.0%");
        winRateSliderComponent.value = winRateF;
    }
    #endregion

    #region List Control

    /// <summary>
    /// Returns null for a null or empty list, otherwise a new list. Completed missions (reach_times
    /// &gt;= mission_times) come first, then open ones, each group in ascending sequence.
    /// </summary>
    List<Packet.mission> SortMissionList(List<Packet.mission> missionList)
    {
        if (missionList == null || missionList.Count <= 0)
        {
            return null;
        }

        List<Packet.mission> closedMissionList = new List<Packet.mission>();
        List<Packet.mission> openedMissionList = new List<Packet.mission>();

        foreach (var mission in missionList)
        {
            // For example, 3 of 5 reached is open, while 5 of 5 is completed and moves to the
            // front.
            if (mission.reach_times < mission.mission_times)
            {
                openedMissionList.Add(mission);
            }
            else
            {
                closedMissionList.Add(mission);
            }
        }

        closedMissionList.Sort((a, b) => { return a.sequence >= b.sequence ? 1 : -1; });
        openedMissionList.Sort((a, b) => { return a.sequence >= b.sequence ? 1 : -1; });

        List<Packet.mission> missionListAfterSorted = new List<Packet.mission>();
        missionListAfterSorted.AddRange(closedMissionList);
        missionListAfterSorted.AddRange(openedMissionList);
        
        return missionListAfterSorted;
    }

    #region Mission
    /// <summary>
    /// With no argument it falls back to DataCenter.m_MissionList. The i-th sorted mission is drawn
    /// on the i-th grid child, so bars are reused in place instead of being rebuilt. Errors inside
    /// are routed through DebugTool.TryCatch.
    /// </summary>
    void RefreshMission(List<Packet.mission> missionList = null)
    {
        DebugTool.TryCatch(() =>
        {
            //RefreshMissionData
            RefreshNewNumber();

            if (missionList == null)
            {
                missionList = MonoSingleton<DataCenter>.Instance.m_MissionList;
            }

            missionList = SortMissionList(missionList);

            // Reached for a null or empty list; the return leaves the existing bars as they are
            // rather than hiding them.
            if (missionList == null)
            {
                return;
            }

            //RefreshMissionList 
            for (int i = 0; i < missionList.Count; ++i)
            {
                Packet.mission mission = missionList[i];

                Transform missionTransform = null;
                // For example, with 5 missions and 3 existing children, children 0–2 are reused
                // and 2 new bars are instantiated.
                if (i < m_MissionGrid.transform.childCount)
                {
                    missionTransform = m_MissionGrid.transform.GetChild(i);
                }

                GameObject barObj = null;
                UIMissionBar missionBar = null;
                if (missionTransform == null)
                {
                    barObj = Instantiate(_missionBatPrefab) as GameObject;
                    barObj.transform.localScale = Vector3.one;
                    barObj.transform.SetParent(m_MissionGrid.transform);
                    // Set again after SetParent, because keeping world position by default can
                    // change the local scale to match the parent.
                    barObj.transform.localScale = Vector3.one;
                }
                else
                {
                    barObj = missionTransform.gameObject;
                }

                barObj.SetActive(true);
                missionBar = barObj.GetComponent<UIMissionBar>();
                // Reused bars still hold the handler from an earlier refresh; removing it first
                // keeps one handler per bar.
                missionBar.getRewardEvent -= MissionExcResponse;
                missionBar.getRewardEvent += MissionExcResponse;
                missionBar.rewardEffectCache = _missionGetEff;
                missionBar.Setup(mission.mission_id,
                    mission.mission_code,
                    MonoSingleton<Player>.Instance.m_RemoteData.account_level,
                    mission.reach_times,
                    mission.mission_times,
                    mission.mission_reward.reward_type,
                    mission.mission_reward.reward_code,
                    mission.mission_reward.reward_amount,
                    mission.mission_type,
                    mission.termination_time);
            }

            // For example, with 3 missions and 5 children, children 3 and 4 are deactivated but
            // kept for later reuse.
            for (int i = missionList.Count; i < m_MissionGrid.transform.childCount; ++i)
            {
                m_MissionGrid.transform.GetChild(i).gameObject.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Uses the same completed rule as SortMissionList and writes the count to the lobby's
    /// newMsgCount only when the UIManager has a lobby.
    /// </summary>
    public void RefreshNewNumber()
    {
        int newCount = 0;

        foreach (var mission in MonoSingleton<DataCenter>.Instance.m_MissionList)
        {
            if (mission.reach_times >= mission.mission_times)
            {
                ++newCount;
            }
        }

        if (MonoSingleton<UIManager>.Instance.m_UILobby != null)
        {
            MonoSingleton<UIManager>.Instance.m_UILobby.newMsgCount = newCount;
        }
    }

    /// <summary>
    /// Loads the prefab on every call and yields on the loader. It then creates one bar per
    /// mission_id not yet in _missionDict and re-runs Setup on bars already tracked.
    /// </summary>
    IEnumerator AddNewItem(List<Packet.mission> missionList)
    {
        if (missionList == null)
        {
            yield break;
        }

        Object missionPrefab = null;

        yield return MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc(
                                "Prefab/UI/Lobby/PlayerData_MissionBar/PlayerData_MissionBar",
                                (prefab) =>
                                {
                                    missionPrefab = prefab;
                                });

        // If the load fails, no bar is created or updated.
        if (missionPrefab == null)
        {
            UnityEngine.Debug.Log("無法讀取成就prefab! => 無法新增成就欄位");
            yield break;
        }

        foreach (var mission in missionList)
        {
            // A mission_id repeated within the same list takes the else branch the second time and
            // re-runs Setup on the same bar.
            if (!_missionDict.ContainsKey(mission.mission_id))
            {
                GameObject barObj = null;
                UIMissionBar missionBar = null;
                barObj = Instantiate(missionPrefab) as GameObject;
                barObj.transform.localScale = Vector3.one;
                barObj.transform.SetParent(m_MissionGrid.transform);
                barObj.transform.localScale = Vector3.one;

                _missionDict.Add(mission.mission_id, barObj.GetComponent<UIMissionBar>());
                missionBar = barObj.GetComponent<UIMissionBar>();
                missionBar.getRewardEvent += MissionExcResponse;
                missionBar.Setup(mission.mission_id,
                    mission.mission_code,
                    MonoSingleton<Player>.Instance.m_RemoteData.account_level,
                    mission.reach_times,
                    mission.mission_times,
                    mission.mission_reward.reward_type,
                    mission.mission_reward.reward_code,
                    mission.mission_reward.reward_amount,
                    mission.mission_type,
                    mission.termination_time);
            }
            else
            {
                _missionDict[mission.mission_id].Setup(mission.mission_id,
                    mission.mission_code,
                    MonoSingleton<Player>.Instance.m_RemoteData.account_level,
                    mission.reach_times,
                    mission.mission_times,
                    mission.mission_reward.reward_type,
                    mission.mission_reward.reward_code,
                    mission.mission_reward.reward_amount,
                    mission.mission_type,
                    mission.termination_time);
            }
        }
    }

    /// <summary>
    /// Ignores a null response or one for another mission. It only drops the dictionary entry, so
    /// the bar stays in the grid, and then recounts the badge.
    /// </summary>
    void MissionExcResponse(int id, Packet.MissionExecutionRes res)
    {
        if (res == null || id != res.mission_id)
        {
            return;
        }

        if (_missionDict.ContainsKey(id))
        {
            _missionDict.Remove(id);
        }

        RefreshNewNumber();
    }

    void DestroyMissionList()
    {
        // Destroy takes effect after the current frame, so childCount stays the same during the
        // loop and every child is reached.
        DebugTool.TryCatch(() =>
        {
            _missionDict.Clear();
            Transform itemGrid = m_MissionGrid.transform;
            for (int i = 0; i < itemGrid.childCount; ++i)
            {
                Destroy(itemGrid.GetChild(i).gameObject);
            }
        });
    }
    #endregion

    #endregion

    #region Windows Desplay Control

    /// <summary>
    /// Values outside 0–2 match no case and change nothing. Selecting the page already shown plays
    /// no sound and sends no flow event.
    /// </summary>
    public void SwitchGrid(int _GridIndex)
    {
        DataEnumList index = (DataEnumList)_GridIndex;
        if (currentDisplayData != index)
        {
            switch (index)
            {
                case DataEnumList.Achievement:
                    SwitchToAchievement();
                    break;
                case DataEnumList.Item:
                    SwitchToItem();
                    break;
                case DataEnumList.Record:
                    SwitchToRecord();
                    break;
            }
        }
    }


    /// <summary>
    /// Each switch plays flow sound 17, records the page, hides the other two pages, shows its own
    /// and sends its flow event.
    /// </summary>
    void SwitchToAchievement()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);
        currentDisplayData = DataEnumList.Achievement;
        itemPageGameObject.SetActive(false);
        recordPageGameObject.SetActive(false);

        achievementPageGameObject.SetActive(true);
        MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.SelectPlayerTask);
    }

    void SwitchToItem()
    {

        MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);
        currentDisplayData = DataEnumList.Item;
        achievementPageGameObject.SetActive(false);
        recordPageGameObject.SetActive(false);

        itemPageGameObject.SetActive(true);
        MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.SelectPlayerItemBag);
    }

    void SwitchToRecord()
    {

        MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);
        currentDisplayData = DataEnumList.Record;
        achievementPageGameObject.SetActive(false);
        itemPageGameObject.SetActive(false);

        recordPageGameObject.SetActive(true);
        MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.SelectPlayerRecoed);
    }
    #endregion

    #region UI Control

    /// <summary>
    /// True only when the layer-0 state's normalizedTime has passed 1 (one full play) and no
    /// transition is running.
    /// </summary>
    public bool IsAnimatorStateReady()
    {
        var state = m_WindowAnimator.GetCurrentAnimatorStateInfo(0);
        if (state.normalizedTime > 1 && m_WindowAnimator.IsInTransition(0) == false)
        {
            return true;
        }

        return false;
    }

    public bool IsShowWindow()
    {
        // Reflects the last Show/Hide request, not whether the animation has finished; use
        // IsAnimatorStateReady for that.
        if (m_WindowAnimator.GetBool("InOut") == true)
        {
            return true;
        }

        return false;
    }

    #endregion
    #endregion
}
