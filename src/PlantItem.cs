/*
 * Links one farm tree with its save entry and its planting UI. Dragged list items become the
 * tree's seed or pet through Plant, PlantPet or PlantSeed, which hide the list entry until
 * RemoveSeed or RemovePet show it again; the button animation turns on once both are chosen.
 * EnableLock(true) writes the pair and a 60-second end time into the save and starts growth.
 * OnEnable rebuilds that planting from the save, and the harvest clears it through
 * EnableLock(false). While a planting exists, InvokeUpdate keeps this UI over the tree's seed
 * seat, at a rate chosen from the saved time span.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static DataCenter;
/// <summary>
/// For planting
/// especially for 3d space points to ui 2d space to show the numbers of planting
/// </summary>
public class PlantItem : MonoBehaviour {

    #region property
    [SerializeField] FarmStage.TreeID _id;

    private FarmTreeData.TreeData _treeSaveDataCache;

    /// <summary>
    /// This tree's saved planting: the store's data of the tree once a pet has been planted on it.
    /// </summary>
    private FarmTreeData.TreeData _treeSaveData {
        get {
            // The cache is filled only when the save has an entry for this tree with a pet ID. It
            // stays null for an empty tree, is filled on the first read after planting, and
            // EnableLock(false) clears it.
            if (_treeSaveDataCache == null && _farmSaveData[(UICoinTree.TreeID)_id] != null && _farmSaveData[(UICoinTree.TreeID)_id].petID != null) {
                _treeSaveDataCache = _farmSaveData[(UICoinTree.TreeID)_id];
            }
            return _treeSaveDataCache;
        }
    }

    private FarmTreeData _farmSaveDataCache;

    private FarmTreeData _farmSaveData {
        get {
            if (_farmSaveDataCache == null) {
                _farmSaveDataCache = MonoSingleton<DataCenter>.Instance.m_Data.m_FarmData;
            }
            return _farmSaveDataCache;
        }
    }
    [SerializeField] FarmTree _targetTree;

    [SerializeField] Camera _camera;
    [SerializeField] Camera _UICamera;
    [SerializeField] GameObject _seedSeat;
    [SerializeField] Button _btnOK;
    [SerializeField] Button _btnCancel;

    private bool _lockOperationCache = false;
    /// <summary>
    /// A tree that is not unlocked always reads as locked, whatever value was stored.
    /// </summary>
    private bool _lockOperation {
        get {
            if (!isUnlocked) {
                return true;
            }
            return _lockOperationCache;
        }
        set {
            _lockOperationCache = value;
        }
    }
    private ItemData _seedData;
    private ItemData _petData;
    GameObject _petInList;
    GameObject _seedInList;
    [SerializeField] private UnityEngine.Animator _harvestEggShow;
    [SerializeField] private Animator _btnAnimator;
    [SerializeField] private FarmTreeTimer _treeTimer;
    [SerializeField] private Text _timeCutText;
    [SerializeField] private GameObject _petSeatIcon;

    private float _updateRate = 1;

    private bool isUnlocked {
        get {
            return _farmSaveData.unlockedTreeID.Contains((UICoinTree.TreeID)_id);
        }
    }

    private new Transform transform;
    #endregion

    void Start() {
        transform = base.transform;
        CheckBtnStat();
    }

    void OnEnable() {
        _targetTree.id = _id;
        if (_treeSaveData != null) {
            _lockOperation = true;

            // A throwaway ItemData lets the saved IDs go through FarmTree.Plant, which reads the
            // ID at once, so the object can be destroyed right after.
            GameObject temp = new GameObject();
            ItemData data = temp.AddComponent<ItemData>();
            data.isSeed = true;
            data.id = _treeSaveData.seedID;
            _targetTree.Plant(data);
            data.isSeed = false;
            data.id = _treeSaveData.petID;
            _targetTree.Plant(data);
            Destroy(temp);

            // The tree is set to the saved ratio first, so the growth tween resumes from there up
            // to 1 over the saved time span.
            _targetTree.SetGrowRatio(_treeSaveData.timeRatio);
            _targetTree.AssignGrowUpTime(_treeSaveData.timeSpan, 1, true);
            _treeTimer.targetTime = _treeSaveData.targetDate;
            ResetInvokeUpdate();
        }
        _targetTree.imageLock.SetActive(!isUnlocked);
        CheckBtnStat();
        // Removing before adding keeps a single subscription however often the object is enabled.
        _targetTree.harvestFinishEvent -= HarveshFinish;
        _targetTree.harvestFinishEvent += HarveshFinish;
    }
    void HarveshFinish() {
        // EnableLock(false) puts the tree back to State.None, which the guards in RemovePet and
        // RemoveSeed require before they return the items to the list.
        _lockOperation = false;
        EnableLock(false);
        RemovePet();
        RemoveSeed();
    }
    /// <summary>
    /// Hands a restored planting the list entry of its pet (made after OnEnable), which
    /// RemovePet shows again after the harvest.
    /// </summary>
    public void RestorePetInList(GameObject entry) {
        // The entry is matched by its GameObject name against the saved pet ID.
        if (_treeSaveData != null && _treeSaveData.petID == entry.name) {
            _petInList = entry;
        }
    }
    /// <summary>
    /// Remove seed back
    /// </summary>
    public void RemoveSeed() {
        // Items can change only while the tree is idle and unlocked; otherwise nothing is removed.
        if (_targetTree.state != FarmTree.State.None || !isUnlocked) {
            return;
        }
        _targetTree.RemoveSeed();
        _seedData = null;
        if (_seedInList != null) {
            _seedInList.SetActive(true);
        }
        _seedInList = null;
        CheckBtnStat();
    }
    /// <summary>
    /// Remove pet back
    /// </summary>
    public void RemovePet() {
        if (_targetTree.state != FarmTree.State.None || !isUnlocked) {
            return;
        }
        _targetTree.RemovePet();
        _petData = null;
        if (_petInList != null) {
            _petInList.SetActive(true);
        }
        _petInList = null;
        CheckBtnStat();

        // The seat icon is made fully opaque again, since PlantPet makes it transparent while a
        // pet sits there.
        Image img = _petSeatIcon.GetComponent<Image>();
        if (img != null) {
            img.color = new Color(img.color.r, img.color.g, img.color.b, 1f);
        }
    }
    public void CheckBtnStat() {
        if (_targetTree.state != FarmTree.State.None || !isUnlocked) {
            _btnAnimator.SetBool("Btn", false);
            return;
        }
        if (_petData != null && _seedData != null) {
            _btnAnimator.SetBool("Btn", true);
        }
        else {
            _btnAnimator.SetBool("Btn", false);
        }
    }
    /// <summary>
    /// planting
    /// </summary>
    public void Plant(UIDragAndDrop dragItem) {
        if (_targetTree.state != FarmTree.State.None || !isUnlocked) {
            return;
        }
        ItemData data = dragItem.GetComponent<ItemData>();
        if (data == null) {
            Debug.LogWarning("ItemData is null !");
            return;
        }
        if (_targetTree == null) {
            Debug.LogWarning("_targetTree is null !");
            return;
        }
        // The previous item of the same kind goes back to the list before the new one replaces it.
        if (data.isSeed) {
            RemoveSeed();
            _seedInList = dragItem.gameObject;
            _seedData = data;
        }
        else {
            RemovePet();
            _petInList = dragItem.gameObject;
            _petData = data;
        }
        data.gameObject.SetActive(false);
        _targetTree.Plant(data);
        CheckBtnStat();
    }

    /// <summary>
    /// planting
    /// </summary>
    public void PlantPet(UIDragAndDrop dragItem) {
        if (_targetTree.state != FarmTree.State.None || !isUnlocked) {
            return;
        }
        ItemData data = dragItem.GetComponent<ItemData>();
        if (data == null) {
            Debug.LogWarning("ItemData is null !");
            return;
        }
        if (_targetTree == null) {
            Debug.LogWarning("_targetTree is null !");
            return;
        }
        // Only pets are taken here; PlantSeed takes only seeds.
        if (data.isSeed) {
            return;
        }
        RemovePet();
        _petInList = dragItem.gameObject;
        _petData = data;
        data.gameObject.SetActive(false);
        _targetTree.Plant(data);
        Image img = _petSeatIcon.GetComponent<Image>();
        if (img != null) {
            img.color = new Color(img.color.r, img.color.g, img.color.b, 0f);
        }
        CheckBtnStat();
    }
    /// <summary>
    /// planting
    /// </summary>
    public void PlantSeed(UIDragAndDrop dragItem) {
        if (_targetTree.state != FarmTree.State.None || !isUnlocked) {
            return;
        }
        ItemData data = dragItem.GetComponent<ItemData>();
        if (data == null) {
            Debug.LogWarning("ItemData is null !");
            return;
        }
        if (!data.isSeed) {
            return;
        }
        if (_targetTree == null) {
            Debug.LogWarning("_targetTree is null !");
            return;
        }
        RemoveSeed();
        _seedInList = dragItem.gameObject;
        _seedData = data;
        data.gameObject.SetActive(false);
        _targetTree.Plant(data);
        CheckBtnStat();
    }
    /// <summary>
    /// cut time
    /// </summary>
    public void PlayCutTime(float second) {
        if (_treeSaveData == null) {
            return;
        }
        _btnAnimator.SetTrigger("TimeCut");
        DateTime date;
        TimeSpan timer;
        // Going through DateTime turns the seconds into a TimeSpan: 3725 gives 1:2:5. A negative
        // value would go below DateTime.MinValue, which throws.
        date = DateTime.MinValue.AddSeconds(second);
        timer = date - DateTime.MinValue;
        _timeCutText.text = string.Format("{0}:{1}:{2}", timer.Hours, timer.Minutes, timer.Seconds);
        CutGrowTime((float)timer.TotalSeconds);
    }
    /// <summary>
    /// cut the growing time
    /// </summary>
    void CutGrowTime(float second) {
        // The save, the on-screen timer and the tree's own end time all move back by the same
        // amount, so they stay in step.
        _treeSaveData.targetDate = _treeSaveData.targetDate.AddSeconds(-second);
        _treeTimer.targetTime = _treeSaveData.targetDate;
        _targetTree.SubTargetDate(second);
    }
    /// <summary>
    /// for test
    /// </summary>
    public void EnableLock(bool enable) {
        _lockOperation = enable;
        // Committing needs both a pet and a seed chosen, because both IDs are read below.
        if (enable) {
            // The pet and the seed are saved as this tree's planting.
            _farmSaveData[(UICoinTree.TreeID)_id].petID = _petData.id;
            _farmSaveData[(UICoinTree.TreeID)_id].seedID = _seedData.id;
            float secondTest = 1f * 60;
            // The tree's end time is set here, before it is copied into the save and the timer
            // below.
            _targetTree.AssignGrowUpTime(secondTest, 1, true);
            // Its start and end are saved too, as OnEnable restores them.
            _farmSaveData[(UICoinTree.TreeID)_id].plantDate = DateTime.UtcNow;
            _treeTimer.targetTime = _farmSaveData[(UICoinTree.TreeID)_id].targetDate = _targetTree.targetDateTime;
            ResetInvokeUpdate();
        }
        else {
            if (_treeSaveData != null) {
                // Clearing the IDs and the cache makes _treeSaveData read as null from now on,
                // which OnEnable and PlayCutTime treat as no planting.
                _treeSaveData.petID = _treeSaveData.seedID = null;
                _treeSaveDataCache = null;
            }
            // A tree with no planting has nothing to update.
            CancelInvoke("InvokeUpdate");
            // The tree eases back to ratio 0 over one second with its state at None, and a timer
            // target in the past hides the timer.
            _targetTree.AssignGrowUpTime(1, 0, false);
            _treeTimer.targetTime = DateTime.MinValue;
            RemovePet();
            RemoveSeed();
        }
        CheckBtnStat();
    }
    /// <summary>
    /// invoke this method
    /// </summary>
    void ResetInvokeUpdate(float updateRate = 1) {
        // Cancelling first keeps a single repeat running when the rate changes.
        CancelInvoke("InvokeUpdate");
        InvokeRepeating("InvokeUpdate", 0, updateRate);
    }
    /// <summary>
    /// refresh
    /// </summary>
    public void Refresh() {
        _targetTree.imageLock.SetActive(!isUnlocked);
    }

    public void OnClick() {
    }

    void InvokeUpdate() {
        // The rate follows the saved time span: above 300 s it runs every 10 s, above 60 s every
        // second, and otherwise every 0.05 s, so a span of 120 picks 1 s. The rate is compared
        // first so the repeat restarts only on a change.
        if (_treeSaveData.timeSpan > 300) {
            if (_updateRate != 10) {
                _updateRate = 10;
                ResetInvokeUpdate(_updateRate);
            }
        }
        else if (_treeSaveData.timeSpan > 60) {
            if (_updateRate != 1) {
                _updateRate = 1;
                ResetInvokeUpdate(_updateRate);
            }
        }
        else {
            if (_updateRate != 0.05f) {
                _updateRate = 0.05f;
                ResetInvokeUpdate(_updateRate);
            }
        }
        RefreshPos(Vector2.zero);
    }

    public void RefreshPos(Vector2 pos) {
        // The point is taken into screen space, then back into world space through the UI camera;
        // the parent's Z keeps it on the UI layer.
        Vector3 screenPos = _camera.WorldToScreenPoint(_targetTree.seedSeat.gameObject.transform.position);
        Vector3 rPos = _UICamera.ScreenToWorldPoint(screenPos);
        transform.position = new Vector3(rPos.x, rPos.y, transform.parent.position.z);
    }

    public void HarvestFinish() {
    }
}
