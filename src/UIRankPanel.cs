/*
 * Runs the leaderboard screen. Three tab handlers choose among the world cycle, world integral and
 * friend controllers. The chosen controller's place-keyed dictionary becomes DataSource, and its
 * user index repositions the infinite scroll. A range toggle changes a range controller's data and
 * then re-reads the source of whichever tab flag is set. While enabled, the panel refreshes a
 * countdown to the next ranking update every second. Escape returns to the main menu once the
 * lobby UI change is complete. Awake calls init, which must run before any other member because it
 * sets currentController and DataSource.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;


public class UIRankPanel : MonoBehaviour
{
    enum rankType
    {
        worldCycle,
        worldIntegral,
        friend
    }

    enum rangeType
    {
        ranged,
        mine
    }

    [SerializeField]
    private Text _timer;

    [SerializeField]
    private Text _timerTitle;

    [SerializeField]
    private GameObject _time;

    /// <summary>
    /// prefabItem stays null until a tab is clicked, and getPrefabForItem then falls back to
    /// defaultPrefab.
    /// </summary>
    UIIconRank prefabItem;

    [SerializeField]
    private rankTypeController worldCycleController;

    [SerializeField]
    private rankTypeController worldIntegralController;

    [SerializeField]
    private rankTypeController friendController;

    public rangeTypeController defaultRangeTypeController;

    public GameObject infoBTN;

    public VerticalInfiniteScroll leaderboard;

    Dictionary<long,DataCenter.RankingData> DataSource;
    rankTypeController currentController;

    public UIIconRank defaultPrefab;

    [SerializeField]
    private double _updateDuration = 10;

    System.DateTime _lastWorldUpdateTime = DateTime.MinValue;
    System.DateTime _lastFriendUpdateTime = DateTime.MinValue;

    bool isFirstRefreshWorldIntegralRank = true;

    bool isFirstRefreshFriendlRank = true;

    /// <summary>
    /// Holds one flag per tab toggle. changeTheCurrentDataSource picks the first true flag, checked
    /// in the order world cycle, world integral, friend.
    /// </summary>
    Dictionary<rankType, bool> rankTypeToggleFlags = new Dictionary<rankType, bool>();

    bool m_isBackToLobby = true;

    // interface
    public DataCenter.RankingData getPlayerRankingData()
    {
        // A negative user index makes getRankingData return null.
        int userIndex = currentController.getUserIndex();
        return getRankingData(userIndex);
    }

    public DataCenter.RankingData getRankingData(int index)
    {
        if (index < 0)
        {
            return null;
        }
        // A row index maps to a place through the current controller, and that place is the
        // dictionary key. If index 0 maps to place 1, DataSource[1] is returned; a place missing
        // from the dictionary gives null.
        long Place = currentController.getPlace(index);
        if (DataSource.ContainsKey(Place))
        {
            return DataSource[Place];
        }
        return null;
    }

    public void Initial()
    {

    }

    void Awake()
    {
        init();
    }

    void OnEnable()
    {
        // Cancelling first keeps repeated enables from stacking a second repeating timer. The
        // first tick runs immediately.
        CancelInvoke("UpdateTimer");
        InvokeRepeating("UpdateTimer", 0, 1);
        updateTimerTitle();
    }

    public void init()
    {
        // Clearing the flag lets Update react to Escape again. World cycle is the default tab,
        // matching the only flag initToggleFlags sets to true.
        m_isBackToLobby = false;
        defaultRangeTypeController.changeDataSource();
        // default rank type
        currentController = this.worldCycleController;
        DataSource = currentController.getDataSource();
        initToggleFlags();
    }

    void initToggleFlags()
    {
        // Dictionary.Add throws on an existing key, so calling init a second time throws here.
        rankTypeToggleFlags.Add(rankType.worldCycle, true);
        rankTypeToggleFlags.Add(rankType.worldIntegral, false);
        rankTypeToggleFlags.Add(rankType.friend, false);
    }

    void Update()
    {
        // m_isBackToLobby stops repeated leave calls while Escape stays detected; only init clears
        // it again.
        if (MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete()
            && !m_isBackToLobby
            && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
        {
            leaveRankPanel();
        }
    }

    private void leaveRankPanel()
    {
        m_isBackToLobby = true;
        MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToMainMenuFromRank();
    }

    // button action
    public void clickOnWorkCycleRankTab(bool sw)
    {
        // Toggle callbacks fire for both tabs in a switch. The tab turning off clears its flag.
        // The tab turning on sets its flag, switches the controller and prefab, shows or hides the
        // countdown and resets the scroll to the user's row.
        if (sw == true)
        {
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);
            updateTimerTitle();
            currentController = this.worldCycleController;
            rankTypeToggleFlags[rankType.worldCycle] = true;
            changeDataSource(this.worldCycleController.getDataSource(), this.worldCycleController.getPrefabItem());
            activeTimerUI();
            leaderboard.resetAll(this.worldCycleController.getUserIndex());
        }
        else
        {
            rankTypeToggleFlags[rankType.worldCycle] = false;
        }
    }

    public void clickOnWorldIntegralRankTab(bool sw)
    {
        if (sw == true)
        {
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);
            updateTimerTitle();
            currentController = this.worldIntegralController;
            rankTypeToggleFlags[rankType.worldIntegral] = true;
            changeDataSource(this.worldIntegralController.getDataSource(), this.worldIntegralController.getPrefabItem());
            // World integral is the only tab that hides the countdown.
            deactiveTimerUI();
            leaderboard.resetAll(this.worldIntegralController.getUserIndex());
        }
        else
        {
            rankTypeToggleFlags[rankType.worldIntegral] = false;
        }
    }

    public void clickOnFriendRankTab(bool sw)
    {
        if (sw == true)
        {
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);
            updateTimerTitle();
            currentController = this.friendController;
            rankTypeToggleFlags[rankType.friend] = true;
            changeDataSource(this.friendController.getDataSource(), this.friendController.getPrefabItem());
            activeTimerUI();
            leaderboard.resetAll(this.friendController.getUserIndex());
        }
        else
        {
            rankTypeToggleFlags[rankType.friend] = false;
        }
    }

    void deactiveTimerUI()
    {
        // Hides the background image and deactivates every direct child; activeTimerUI reverses
        // both steps.
        _time.GetComponent<Image>().enabled = false;
        Transform subComponents = _time.GetComponent<Transform>();
        foreach (Transform subComponent in subComponents)
        {
            subComponent.gameObject.SetActive(false);
        }
    }

    void activeTimerUI()
    {
        _time.GetComponent<Image>().enabled = true;
        Transform subComponents = _time.GetComponent<Transform>();
        foreach (Transform subComponent in subComponents)
        {
            subComponent.gameObject.SetActive(true);
        }
    }

    void changeDataSource(Dictionary<long,DataCenter.RankingData> newDataSource, UIIconRank prefab)
    {
        DataSource = newDataSource;
        prefabItem = prefab;
    }

    int[] getTheRangeIndex(string range)
    {
        // Parses "a~b" into two ints; for example "11~20" gives {11, 20}. Input with fewer than
        // two parts, or with non-numeric parts, throws.
        string[] delimit = { "~" };
        string[] rangeArray = range.Split(delimit, System.StringSplitOptions.None);
        int[] index = { int.Parse(rangeArray[0]), int.Parse(rangeArray[1]) };
        return index;
    }


    // change Range type
    public void changeRangeType(GameObject toggleGameObject)
    {
        // Only the toggle turning on acts. Unlike the tab clicks, this path leaves prefabItem
        // unchanged.
        if (toggleGameObject.GetComponent<Toggle>().isOn)
        {
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);
            rangeTypeController ctrl = toggleGameObject.GetComponent<rangeTypeController>();
            ctrl.changeDataSource();
            changeTheCurrentDataSource();
        }
    }

    void changeTheCurrentDataSource()
    {
        // If no flag is set, DataSource and currentController keep their previous values and the
        // scroll still resets.
        long firstPlace = 1;
        if (rankTypeToggleFlags[rankType.worldCycle])
        {
            DataSource = this.worldCycleController.getDataSource();
            currentController = this.worldCycleController;
            firstPlace = this.worldCycleController.getFirstPlace();
        }
        else if (rankTypeToggleFlags[rankType.worldIntegral])
        {
            DataSource = this.worldIntegralController.getDataSource();
            currentController = this.worldIntegralController;
            firstPlace = this.worldIntegralController.getFirstPlace();
        }
        else if (rankTypeToggleFlags[rankType.friend])
        {
            DataSource = this.friendController.getDataSource();
            currentController = this.friendController;
            firstPlace = this.friendController.getFirstPlace();

        }
        leaderboard.resetAll(currentController.getUserIndex());
    }

    void updateTimerTitle()
    {
        _timerTitle.text = UITextMultiLanguageRepository.getLocalizeString("TimeLeft");
    }

    void UpdateTimer()
    {
        // Only the largest unit is shown. For example, 1 day 5 hours shows the day count, 3 hours
        // 20 minutes shows the hour count, and 45 minutes shows the minutes. After the update time
        // has passed, the components are zero or negative, giving "0" minutes or an empty label.
        TimeSpan LeftTime = MonoSingleton<DataCenter>.Instance.m_Data.m_NextRankingUpdateTime.Subtract(DateTime.Now);
        string timeString = string.Empty;
        if (LeftTime.Days > 0)
        {
            timeString = string.Format("{0}{1}", LeftTime.Days, UITextMultiLanguageRepository.getLocalizeString("Day"));
        }
        else if (LeftTime.Hours > 0)
        {
            timeString = string.Format("{0}{1}", LeftTime.Hours, UITextMultiLanguageRepository.getLocalizeString("Hour"));
        }
        else if (LeftTime.Minutes >= 0)
        {
            timeString = string.Format("{0}{1}", LeftTime.Minutes, UITextMultiLanguageRepository.getLocalizeString("Minute"));
        }
        _timer.text = timeString;
    }

    public void showBTNInfo()
    {
        Debug.Log("show rank(leaderboard) prize messagebox");
    }

    public GameObject getPrefabForItem()
    {
        // A tab's prefab takes priority, with defaultPrefab used before any tab is clicked.
        if (prefabItem != null)
        {
            return prefabItem.gameObject;
        }
        return defaultPrefab.gameObject;
    }

    public GameObject getUserPrefabForItem()
    {
        return getPrefabForItem();
    }

    public void GoToMainMenu()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(24);
        MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToMainMenuFromRank();
    }

    public void showPrize(int rankType)
    {
        string LBPrizes = string.Empty;
        // Builds one line per prize tier with its place range and three reward id and quantity
        // pairs, then shows them in a plain message box.
        foreach (var curPrize in MonoSingleton<DataCenter>.Instance.m_Data.leaderboardPrizes)
        {
            LBPrizes += string.Format("排行區間[{0}~{1}] 獎勵ID_1:{2},獎勵數量_1:{3},獎勵ID_2:{4},獎勵數量_2:{5},獎勵ID_3:{6},獎勵數量_3:{7}\n", 
                curPrize.rank_section_lower, curPrize.rank_section_upper, 
                curPrize.reward_1, curPrize.quantity_1, 
                curPrize.reward_2, curPrize.quantity_2, 
                curPrize.reward_3, curPrize.quantity_3);
        }
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(string.Format("類型的排行榜\n" + LBPrizes, rankType), false, null, null);
    }
}
