/*
 * Front end of the farm screen. It forwards refresh, unlock-reset and time-cut calls to every
 * plant panel, eases the scene's vertical scrollbar to a target ratio, builds draggable icons for
 * owned pets and crops, and shows the harvest result panel. SetupBtns must run before
 * EnableList(true) or RefreshPetList, because both read the monster grid it stores. A pet icon
 * stays hidden while the farm data reports that pet as working, and this is rechecked on each
 * refresh. TriggerRewardUI stores a callback that CloseRewardUIEvent runs after it hides the
 * result panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public class UIFarm : MonoBehaviour 
{

    [SerializeField] GameObject _root;
    [SerializeField] Camera _camera;

    [SerializeField] GameObject _monsterList;
    [SerializeField] GameObject _seedList;

    [SerializeField] Animator _harvestEggShow;

    // 農場
    [SerializeField] Animator _rewardAnimator;
    [SerializeField] List<GameObject> _rewardUIList = new List<GameObject>();
    // 農場捲軸捲動
    [SerializeField] ScrollRect _scrollScene;
    [SerializeField] float _scrollSpeed = 0.25f;
    // 農場捲軸完成後觸發事件
    System.Action _rewardUIFinishEvent;

    // 農場作物顯示板
    [SerializeField] List<PlantItem> _plantItemList = new List<PlantItem>();
    [SerializeField] FarmResultPanel _resultPanel;
    [SerializeField] Text _listCountText;

    /// <summary>
    /// Last requested ratio. -1 lies outside the scrollbar's 0..1 range, so the first request
    /// always scrolls.
    /// </summary>
    float _ratioCache = -1f;

    GameObject _monsterGrid;
    GameObject _seedGrid;

    /// <summary>
    /// The scroll coroutine now running. A new ratio stops it, so two coroutines never drive the
    /// scrollbar at once.
    /// </summary>
    Coroutine _currentCoroutine;

	void Start () 
    {
	}

    /// <summary>
    /// 刷新作物顯示板(時刷版怪顯示板)
    /// </summary>
    public void RefreshPlantPanels()
    {
        foreach (var plantItem in _plantItemList)
            plantItem.Refresh();
    }

    /// <summary>
    /// 清空解鎖暫存資訊
    /// </summary>
    public void ResetPlantItem()
    {
        foreach (var plantItem in _plantItemList)
            plantItem.EnableLock(false);
    }

    /// <summary>
    /// 玩家時間增益，將作物生長時間提早
    /// </summary>
    /// <param name="time"></param>
    public void PlayerTimeCut(float time)
    {
        foreach (var plantItem in _plantItemList)
            plantItem.PlayCutTime(time);
    }

    public void EnableList( bool isMonsterList )
    {
        _monsterList.SetActive(isMonsterList);
        _seedList.SetActive(!isMonsterList);

        if (isMonsterList)
            RefreshPetList();
        else
            RefreshSeedList();
    }

    public void PlayBreakEgg()
    {
        _harvestEggShow.SetTrigger("InOut");
    }

    /// <summary>
    /// 設定捲軸比例
    /// </summary>
    /// <param name="ratio"></param>
    public void SetScrollSceneRatio( float ratio, System.Action finishEvent )
    {
        // A repeat of the last ratio finishes at once without scrolling. When a new ratio stops an
        // earlier coroutine instead, that coroutine's finishEvent is never called.
        if (_ratioCache == ratio)
        {
            if (finishEvent != null)
                finishEvent();

            return;
        }

        _ratioCache = ratio;

        if (_currentCoroutine != null)
            StopCoroutine(_currentCoroutine);

        _currentCoroutine = StartCoroutine( ScrollSceneProcess(ratio, _scrollSpeed, finishEvent) );
    }

    /// <summary>
    /// 捲動過程
    /// </summary>
    /// <param name="targetRatio"></param>
    /// <param name="speed"></param>
    /// <returns></returns>
    IEnumerator ScrollSceneProcess( float targetRatio, float speed, System.Action finishEvent )
    {
        // Linear interpolation from the scrollbar's current value. The counter grows by speed
        // times deltaTime, so at the default 0.25 every scroll takes about 4 s, whatever the
        // distance. Going from 0.2 to 0.8, the value is 0.5 when the counter reaches 0.5.
        float startRatio = _scrollScene.verticalScrollbar.value;
        float offset = targetRatio - startRatio;

        float counter = 0;
        while (counter < 1f)
        {
            _scrollScene.verticalScrollbar.value = startRatio + (((counter))*offset);
            counter += (speed *Time.deltaTime);
            yield return null;
        }

        // The counter stops at or past 1 without the last value being written, so the target is
        // set exactly here.
        _scrollScene.verticalScrollbar.value = targetRatio;

        if (finishEvent != null)
            finishEvent();
    }

    // Update is called once per frame
    void Update () 
    {
	}

    /// <summary>
    /// 新增怪可拖拉按鈕至農場按鈕區
    /// </summary>
    public void SetupBtns( 
                          GameObject monsterIconPrefab, GameObject seedIconPrefab,
                          GameObject monsterGrid, GameObject seedGrid)
    {
        // Both grids are stored even when a prefab is null; RefreshPetList always reads
        // _monsterGrid.
        _monsterGrid = monsterGrid;
        _seedGrid = seedGrid;

        if ((monsterIconPrefab != null) && (monsterGrid != null))
        {
            // The player's pets, by their string ids.
            var petList = Player.Instance.m_RemoteData.user_pet.Select(pet => IDConverter.GetStringID(pet.pet_code)).ToList();

            foreach( string id in petList )
            {
                // Create UI
                GameObject iconObj = Instantiate(monsterIconPrefab) as GameObject;
                // The name and ItemData.id both hold the string id, and RefreshPetList looks up
                // the working state by this id.
                iconObj.name = id;

                ItemData itemData = iconObj.GetComponent<ItemData>();
                // The ItemData and UIDragAndDrop components are added when the prefab lacks them,
                // so every icon is draggable and carries its id.
                if (itemData == null)
                    itemData = iconObj.AddComponent<ItemData>();

                itemData.id = id;

                UIDragAndDrop dragAndDrop = iconObj.GetComponent<UIDragAndDrop>();
                if (dragAndDrop == null)
                    dragAndDrop = iconObj.AddComponent<UIDragAndDrop>();

                // The sprite path is built from the string id, so each pet needs a matching icon
                // asset.
                dragAndDrop.image.sprite = MonoSingleton<ResourceManager>.Instance.LoadAsset<Sprite>( "UI/Character/Icon/Monster/Icon_" + id  );
                dragAndDrop.root = _root;
                dragAndDrop.camera = _camera;

                iconObj.gameObject.transform.SetParent(monsterGrid.transform);
                iconObj.gameObject.transform.localScale= Vector3.one;

                // A pet that is already working starts hidden.
                iconObj.SetActive(
                !MonoSingleton<DataCenter>.Instance.m_Data.m_FarmData.PetIsWorking(id)
                    );
                // A working pet's entry goes to the restored planting it works on.
                foreach (var plantItem in _plantItemList)
                    plantItem.RestorePetInList(iconObj);
            }

            // RefreshPetList rechecks every child of the monster grid, including icons added by
            // earlier calls.
            RefreshPetList();
        }

        if ((seedIconPrefab != null) && (seedGrid != null))
        {
            // The player's crops (items of kind 8) and how many of each.
            var cropMap = Player.Instance.m_RemoteData.user_item.Where(item => item.item_code / 100000 == 8).ToDictionary(item => IDConverter.GetStringID(item.item_code), item => item.item_amount);
            // Kind 8 means item_code divided by 100000 equals 8, so 812345 is kept and 712345 is
            // skipped. ToDictionary throws if two items map to the same string id.
            foreach( KeyValuePair<string, int> kvp in cropMap )
            {
                var id = kvp.Key;
                var num = kvp.Value;

                // Crops with zero or negative amounts get no icon.
                if (num <= 0)
                    continue;

                // Create UI
                GameObject iconObj = Instantiate(seedIconPrefab) as GameObject;
                iconObj.name = id;

                ItemData itemData = iconObj.GetComponent<ItemData>();
                if (itemData == null)
                    itemData = iconObj.AddComponent<ItemData>();

                itemData.id = id;
                // isSeed marks the icon as a crop, unlike the pet icons built above.
                itemData.isSeed = true;

                UIDragAndDrop dragAndDrop = iconObj.GetComponent<UIDragAndDrop>();
                if (dragAndDrop == null)
                    dragAndDrop = iconObj.AddComponent<UIDragAndDrop>();

                dragAndDrop.image.sprite = MonoSingleton<ResourceManager>.Instance.LoadAsset<Sprite>( "UI/Crop/Icon_" + id );
                dragAndDrop.root = _root;
                dragAndDrop.camera = _camera;

                iconObj.gameObject.transform.SetParent(seedGrid.transform);
                iconObj.gameObject.transform.localScale= Vector3.one;
            }
        }
    }

    public void RefreshSeedList()
    {
        
    }

    /// <summary>
    /// 刷顯示怪
    /// </summary>
    public void RefreshPetList()
    {
        var petList = new List<string>();

        int numCounter = 0;

        // _monsterGrid must have been set by SetupBtns. Children without ItemData are skipped and
        // keep their current visibility.
        for( int i = 0 ; i < _monsterGrid.transform.childCount ; ++i )
        {
            var t = _monsterGrid.transform.GetChild(i);
            GameObject go = t.gameObject;

            var itemData = go.GetComponent<ItemData>();

            if (itemData == null)
                continue;

            var id = itemData.id;

            go.SetActive(
               !MonoSingleton<DataCenter>.Instance.m_Data.m_FarmData.PetIsWorking(id)
            );

            if (go.activeSelf)
                numCounter++;

        }
    }

    /// <summary>
    /// 新增農場可獲得道具至結算UI，參數為ID及數量
    /// </summary>
    /// <param name="id"></param>
    /// <param name="num"></param>
    public void AddRewardToResultUI( string id, int num )
    {
        _resultPanel.AddReward( id , num );
    }

    /// <summary>
    /// 刪除結算UI上的農場可獲得道具
    /// </summary>
    public void RemoveRewardResultUI( )
    {
        _resultPanel.ResetReward();
    }

    /// <summary>
    /// 觸發收成UI
    /// </summary>
    public void TriggerRewardUI( System.Action finishEvent )
    {
        // Kept for CloseRewardUIEvent, which runs it when the panel is closed.
        _rewardUIFinishEvent = finishEvent;
        // Plays "In" on layer 0 at once; the result panel is enabled 0.1 s later through
        // TriggerRewardCloseBtn.
        _rewardAnimator.Play("In", 0);

        Invoke("TriggerRewardCloseBtn",0.1f);
    }

    /// <summary>
    /// 觸發關閉按鈕動畫
    /// </summary>
    void TriggerRewardCloseBtn()
    {
        _resultPanel.EnablePanel(true);
    }

    /// <summary>
    /// 關閉收成UI的模擬事件，
    /// </summary>
    public void CloseRewardUIEvent()
    {
        _resultPanel.EnablePanel(false);

        // With no callback stored, closing only hides the panel.
        if (_rewardUIFinishEvent == null)
            return;

        // The callback is not cleared, so closing again runs it again until TriggerRewardUI
        // replaces it.
        _rewardUIFinishEvent();
    }
}
