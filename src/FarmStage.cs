/*
 * Drives the farm scene: on enable it fades the loading screen after a second and, if friends
 * watered the farm, shows a message and cuts growing time. Harvesting runs in two steps guarded by
 * one coroutine slot: TriggerHarvestProcess scrolls the scene and shows the harvest button, then
 * OnHarvestEvent sends one request per harvested tree, applies the server's dates and rewards, and
 * either resets every tree or plays the harvest animation sequence.
 */
using Packet;
using System;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// FarmStage，載種菜場景的Instance.
/// </summary>
public class FarmStage : MonoBehaviour
{
    [SerializeField]
    private Farm _farmInstance;
    [SerializeField]
    private UIFarm _UIFarmInstance;
    [SerializeField]
    private GameObject _monsterIconPrefab;
    [SerializeField]
    private GameObject _seedIconPrefab;
    [SerializeField]
    private GameObject gridMonsterRoot;
    [SerializeField]
    private GameObject gridSeedRoot;
    [SerializeField]
    private GameObject _harvestBtn;
    
    /// <summary>
    /// Set by the constructor, so Instance returns the most recently constructed FarmStage.
    /// </summary>
    private static FarmStage _instance;
    /// <summary>
    /// Non-null while a scroll or harvest sequence runs; TriggerHarvestProcess and OnHarvestEvent
    /// return early while it is set, and each sequence clears it at its end.
    /// </summary>
    private Coroutine _currentCoroutine;
    /// <summary>
    /// Holds the watering-message coroutine until it finishes, so CheckShower never starts a second
    /// one.
    /// </summary>
    private Coroutine _showCoroutine;

    /// <summary>
    /// 種菜樹的TreeID
    /// </summary>
    public enum TreeID
    {
        none = 0,
        one = 1,
        two = 2,
        three = 4,
        four = 8,
        five = 16
    }

    /// <summary>
    /// 沒結果而被收掉的TreeID List
    /// </summary>
    private List<string> _rewardItemList = new List<string>();

    private FarmStage()
    {
        _instance = this;
    }

    public static FarmStage Instance
    {
        get { return _instance; }
    }

    private void Start()
    {
        _UIFarmInstance.SetupBtns(_monsterIconPrefab, _seedIconPrefab, gridMonsterRoot, gridSeedRoot);
        MonoSingleton<AudioManager>.Instance.PlayFlowMusic(FlowMusicList.BGM_F_05);

        // The harvest button stays hidden until SceneScollUpProcess finishes scrolling.
        OnEnableHarvestBtn(false);
    }

    private void OnEnable()
    {
        this.Invoke("Invokefun", 1);
        CheckShower();
    }

    private IEnumerator ShowerProcess(int num)
    {
        // Polls every 0.1 s until the loading UI exists, since the message is shown through it.
        while(MonoSingleton<UIManager>.Instance.m_UILoading == null)
        {
            yield return new WaitForSeconds(0.1f);
        }
        var waiting = true;
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(string.Format("你有{0}個好友幫你澆花了!", num), false, () =>
        {
            waiting = false;
        }, null);
        while (waiting)
        {
            yield return null;
        }
        // Runs only after the message's callback fires; with three friends, 3 * 10 gives
        // PlayerTimeCut(30).
        _UIFarmInstance.PlayerTimeCut(num * 10f);
        // Clearing this lets SceneScollUpProcess stop waiting and lets CheckShower start again.
        _showCoroutine = null;
    }

    private void Invokefun()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.LoadingScreenFadeOut();
        _UIFarmInstance.RefreshPlantPanels();
    }

    public void ScrollFarmScene(float pos)
    {
    }

    private void OnDestroy()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowMusic(FlowMusicList.BGM_F_02);
    }

    /// <summary>
    /// 有好友澆花時顯示提示並縮短成長時間。
    /// </summary>
    private Coroutine CheckShower()
    {
        if (_showCoroutine != null)
            return _showCoroutine;
        // The count is passed before being zeroed, so each watering total is shown once; later
        // calls find zero and start nothing.
        if (MonoSingleton<DataCenter>.Instance.m_Data.m_WateringCount > 0)
        {
            _showCoroutine = StartCoroutine(ShowerProcess(MonoSingleton<DataCenter>.Instance.m_Data.m_WateringCount));
            MonoSingleton<DataCenter>.Instance.m_Data.m_WateringCount = 0;
        }
        return _showCoroutine;
    }

    public void TriggerHarvestProcess()
    {
        if (_currentCoroutine != null)
            return;
        if (_farmInstance.harvestDataList.Count <= 0)
            return;
        _currentCoroutine = StartCoroutine("SceneScollUpProcess");
    }

    /// <summary>
    /// 觸發種菜專用
    /// </summary>
    private IEnumerator SceneScollUpProcess()
    {
        // A pending watering message is shown and finished before scrolling, polling every half
        // second.
        CheckShower();
        while(_showCoroutine != null)
        {
            yield return new WaitForSeconds(0.5f);
        }
        var waiting = true;
        _UIFarmInstance.SetScrollSceneRatio(1, () =>
        {
           waiting = false;
        });
        while(waiting)
        {
            yield return null;
        }
        _currentCoroutine = null;
        OnEnableHarvestBtn(true);
    }

    public void OnEnableHarvestBtn(bool enable)
    {
        _harvestBtn.SetActive(enable);
    }

    public void QuickHarvest()
    {

    }

    /// <summary>
    /// 領取事件
    /// </summary>
    public void OnHarvestEvent()
    {
        if (_currentCoroutine != null)
            return;
        if (_farmInstance.harvestDataList.Count <= 0)
            return;
        _UIFarmInstance.RemoveRewardResultUI();
        List<FarmingReq> sendReqDataList = new List<FarmingReq>();
        // Builds one request per tree in harvestTreeList, with the field code, the tree type from
        // DataCenter and the end time.
        foreach (var tree in _farmInstance.harvestTreeList)
        {
            FarmingReq req = new FarmingReq();
            req.field_code = (int)tree.id;
            req.fruit_status = (int)MonoSingleton<DataCenter>.Instance.m_Data.m_FarmData[(UICoinTree.TreeID)tree.id].treeType;
            // The end time is shifted to UTC+8 and its yyyyMMddHHmmss digits read as a number, so
            // 04:30:00 becomes a value ending in 123000.
            req.end_date = long.Parse(tree.targetDateTime.AddHours(8).ToString("yyyyMMddHHmmss"));
            sendReqDataList.Add(req);
        }
        if (sendReqDataList.Count <= 0)
            return;
        MonoSingleton<SocketNetManager>.Instance.RequestHarvestFarm(sendReqDataList, (Packet.FarmingHarvestResponses response) => {
            // Set if any field was refused, which resets the whole farm below instead of playing
            // the harvest.
            bool isReset = false;
            foreach (var data in response.farming_responses)
            {
                // Each field's next date, and the gold or emerald it gave, are taken in as the lobby's
                // coin tree takes them in (the server time is UTC+8); the next date even when refused.
                // The panel lists the gold (600000) or emerald (700000).
                DateTime next;
                DataCenter.FarmTreeData.TreeData tree = MonoSingleton<DataCenter>.Instance.m_Data.m_FarmData[(UICoinTree.TreeID)data.field_code];
                // A date that fails to parse becomes DateTime.MaxValue.
                tree.targetDate = DateTime.TryParseExact(data.next_end_date.ToString(), "yyyyMMddHHmmss", null, DateTimeStyles.None, out next) ? next.AddHours(-8) : DateTime.MaxValue;
                if (data.status_code != 1)
                {
                    isReset = true;
                    continue;
                }
                if (tree.treeType == UICoinTree.TreeType.Coin)
                {
                    // The reward is the difference before Player.gold is overwritten, so gold 1200
                    // rising to 1500 on the server lists 300; swapping these lines would list 0.
                    _UIFarmInstance.AddRewardToResultUI(IDConverter.GetStringID(600000), data.attribute_data.account_gold - MonoSingleton<Player>.Instance.gold);
                    MonoSingleton<Player>.Instance.gold = data.attribute_data.account_gold;
                }
                else if (tree.treeType == UICoinTree.TreeType.Diamond)
                {
                    // Emerald counts account plus official emerald: with 40 + 10 on the server and
                    // 30 held, 20 is listed.
                    _UIFarmInstance.AddRewardToResultUI(IDConverter.GetStringID(700000), data.attribute_data.account_emerald + data.attribute_data.official_emerald - MonoSingleton<Player>.Instance.emerald);
                    MonoSingleton<Player>.Instance.m_RemoteData.account_emerald = data.attribute_data.account_emerald;
                    MonoSingleton<Player>.Instance.m_RemoteAttData = data.attribute_data;
                    MonoSingleton<Player>.Instance.m_RemoteData.official_emerald = data.attribute_data.official_emerald;
                    MonoSingleton<Player>.Instance.emerald = data.attribute_data.account_emerald + data.attribute_data.official_emerald;
                }
            }
            if (isReset == true)
            {
                _farmInstance.ResetAllTree();
                _UIFarmInstance.ResetPlantItem();
            }
            else
            {
                // Growth is paused during the animation and resumed at the end of HarvestProcess.
                _farmInstance.SetTreeGrowingPause(true);
                _farmInstance.ResetAllSaveData();
                // Setting the slot here keeps other harvest calls out until HarvestProcess ends.
                _currentCoroutine = StartCoroutine("HarvestProcess");
            }
        });
    }

    /// <summary>
    /// 觸發領取專用
    /// </summary>
    private IEnumerator HarvestProcess()
    {
        // Each step waits for its callback through the same flag, which is reset to true before
        // the next step starts.
        var waiting = true;
        _UIFarmInstance.SetScrollSceneRatio(1, () =>
        {
            waiting = false;
        });
        while (waiting)
        {
            yield return null;
        }
        waiting = true;
        _farmInstance.PlayGooseEat(() =>
        {
            waiting = false;
        });
        while(waiting)
        {
            yield return null;
        }
        waiting = true;
		_UIFarmInstance.SetScrollSceneRatio(0, () =>
        {
            waiting = false;
        });
        while (waiting)
        {
            yield return null;
        }
        _UIFarmInstance.PlayBreakEgg();
        yield return new WaitForSeconds(0.5f);
        // Shows the reward panel half a second after the egg breaks, then holds one more second
        // before harvesting can start again.
        _UIFarmInstance.TriggerRewardUI(null);
        yield return new WaitForSeconds(1f);
        _currentCoroutine = null;
        _farmInstance.SetTreeGrowingPause(false);
    }
}
