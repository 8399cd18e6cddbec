/*
 * Moves a tree object up and down on a timer and holds what is planted on it: a seed sprite and a
 * pet model. Plant places either item. AssignGrowUpTime and HarvestFalldown each set a start
 * ratio, a target ratio and a wall-clock end time, then start InvokeUpdate, which eases the tree's
 * local height between them each frame and runs a finish callback at the end. Both stop the
 * running coroutine before starting their own, so only one tween moves the tree. HarvestFinish
 * runs the callback stored by PlayGooseEat, then drops the tree to ratio 0 over one second, raises
 * harvestFinishEvent and returns the state to None.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// For the control FarmTree
/// </summary>
public class FarmTree : MonoBehaviour {

    /// <summary> Unique ID </summary>
    public FarmStage.TreeID id;

    /// <summary>
    /// Height added per unit of ratio: ratio 1 lifts the tree this many local units above its
    /// cached position.
    /// </summary>
    [SerializeField] private float _treeDist = 1;
    [SerializeField] private GameObject _growingTree;
    [SerializeField] private GameObject _duck;
    public GameObject petSeat;
    public SpriteRenderer seedSeat;

    private float _growingRatio = 0;
    private float _growingRatioOffset = 0;
    private float _totalGrowSecond;
    private float _startRatio;
    private string _petID; // pet model for planting
    private string _seedID; // seed image for planting

    /// <summary>
    /// Vector3.one marks the position as not yet cached; Start, SetGrowRatio and InvokeUpdate each
    /// read the tree's local position when they still see this value.
    /// </summary>
    private Vector3 _defaultTreePos = Vector3.one;
    private DateTime _startDateTime = DateTime.MaxValue;
    private DateTime _targetDateTime = DateTime.MaxValue;

    private GameObject _currentPet;
    private Sprite _currentSprite;
    private Coroutine _currentCoroutine;

    [SerializeField] private GameObject _imageLock;

    /// <summary>
    /// Growing means the tree is easing toward harvest and honours pause; GrowingFinish means it
    /// arrived and CanHarvest is true; None means idle or falling back.
    /// </summary>
    public enum State {
        None,
        Growing,
        GrowingFinish
    }

    private State _state;

    public bool pause;

    /// <summary>called when the harvest is finished</summary>
    public event Action harvestFinishEvent;
    /// <summary>pet ID</summary>
    public string petID { get { return _petID; } }
    /// <summary>seed ID</summary>
    public string seedID { get { return _seedID; } }
    /// <summary>time counter</summary>
    public DateTime targetDateTime { get { return _targetDateTime; } }
    /// <summary>lock image</summary>
    public GameObject imageLock { get { return _imageLock; } }
    /// <summary>state of tree</summary>
    public State state { get { return _state; } }
    /// <summary>is it ok to harvest</summary>
    public bool CanHarvest { get { return _state == State.GrowingFinish; } }
    [SerializeField] private UnityEvent onHarvestFallDownEvent = new UnityEvent();
    [SerializeField] private UnityEvent onReachHarvestEvent = new UnityEvent();
    /// <summary>
    /// cache the position when start
    /// </summary>
    void Start() {
        if (_defaultTreePos == Vector3.one) {
            _defaultTreePos = _growingTree.transform.localPosition;
        }
    }
    void OnEnable() {
    }
    void OnDisable() {
    }
    /// <summary>
    /// The seed sprite is an instantiated copy and the pet was moved under this tree, so both are
    /// destroyed with it.
    /// </summary>
    void OnDestroy() {
        RemoveSeed();
        RemovePet();
        if (seedSeat.sprite != null) {
            Destroy(seedSeat.sprite);
        }
    }

    /// <summary>
    /// destroy trash
    /// </summary>
    public void RemoveSeed() {
        if (seedSeat.sprite == null) {
            return;
        }
        Destroy(seedSeat.sprite);
        seedSeat.sprite = null;
    }
    /// <summary>
    /// destroy trash
    /// </summary>
    public void RemovePet() {
        if (_currentPet == null) {
            return;
        }
        Destroy(_currentPet);
        _currentPet = null;
    }

    public void SubTargetDate(float second) {
        // InvokeUpdate reads this end time each frame while the total stays fixed, so the tree
        // jumps ahead: with a total of 60 s and 40 s left, taking off 20 s leaves 20 s, moving it
        // from one third to two thirds of the way.
        _targetDateTime = _targetDateTime.AddSeconds(-second);
    }
    /// <summary>
    /// plant when first time
    /// </summary>
    public void Plant(ItemData data) {
        if (data.isSeed) {
            if (seedSeat == null) {
                Debug.LogWarning("_seedSeat is null !");
                return;
            }
            _seedID = data.id;
            // Instantiate makes a copy of the loaded sprite, so RemoveSeed can destroy it without
            // touching the loaded asset.
            _currentSprite = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset<Sprite>("Prefab/Farm/2.5D_" + data.id + ".png"));
            seedSeat.sprite = _currentSprite;
        }
        else {
            if (petSeat == null) {
                Debug.LogWarning("_petSeat is null !");
                return;
            }
            _petID = data.id;
            // The character prefab is read only for its model ID; LoadModel loads the model
            // itself.
            GameObject target = MonoSingleton<ResourceManager>.Instance.LoadAsset(string.Format("Character/{0}.prefab", data.id)) as GameObject;
            Character character = target.GetComponent<Character>();
            StartCoroutine(LoadModel(character.m_ModelID));
        }

    }

    /// <summary>
    /// Waits for the asynchronous level load to call back, then takes the scene object named after
    /// the model, replaces any previous pet with it and seats it at petSeat's origin at unit scale.
    /// The load must leave an object with exactly that name in the scene.
    /// </summary>
    IEnumerator LoadModel(string modelName) {
        bool waiting = true;
        MonoSingleton<ResourceManager>.Instance.LoadLevelAsync(modelName, true, () => {
            waiting = false;
        });
        while (waiting) { yield return null; }
        if (_currentPet != null) {
            Destroy(_currentPet);
        }
        _currentPet = GameObject.Find(modelName);
        _currentPet.transform.SetParent(petSeat.transform);
        _currentPet.transform.localPosition = Vector3.zero;
        _currentPet.transform.localScale = Vector3.one;
        _currentPet.GetComponentInChildren<Animator>().SetTrigger("Monster_In");
    }

    /// <summary>
    /// set the time of growing
    /// </summary>
    public void SetGrowRatio(float ratio) {
        if (_defaultTreePos == Vector3.one) {
            _defaultTreePos = _growingTree.transform.localPosition;
        }
        // Snaps the tree to the ratio with no tween; the next AssignGrowUpTime starts from this
        // value.
        _growingTree.transform.localPosition = new Vector3(_defaultTreePos.x, _defaultTreePos.y + ratio * _treeDist, _defaultTreePos.z);
        _growingRatio = ratio;
    }
    /// <summary>
    /// set time to start
    /// </summary>
    public void AssignGrowUpTime(float time, float ratio, bool growing) {
        _state = growing ? State.Growing : State.None;
        _totalGrowSecond = time;
        // The tween runs from the current ratio to the given one: from ratio 0.2 toward 1 the
        // offset is 0.8.
        _growingRatioOffset = ratio - _growingRatio;
        _startRatio = _growingRatio;
        _startDateTime = DateTime.UtcNow;
        _targetDateTime = DateTime.UtcNow.AddSeconds(time);
        if (_currentCoroutine != null) {
            StopCoroutine(_currentCoroutine);
        }
        if (_state == State.Growing) {
            // Only a growing run ends in GrowingFinish and onReachHarvestEvent; with growing false
            // the tree still eases to the ratio but the state stays None.
            _currentCoroutine = StartCoroutine(InvokeUpdate(delegate {
                _state = State.GrowingFinish;
                onReachHarvestEvent.Invoke();
            }));
        }
        else {
            _currentCoroutine = StartCoroutine(InvokeUpdate());
        }
    }

    /// <summary>
    /// Uses the same tween as AssignGrowUpTime but leaves the state alone until the end. The Unity
    /// event and finishEvent run first, so listeners still see the old state, and only then does it
    /// become None.
    /// </summary>
    public void HarvestFalldown(float time, float ratio, Action finishEvent = null) {
        _totalGrowSecond = time;
        _growingRatioOffset = ratio - _growingRatio;
        _startRatio = _growingRatio;
        _targetDateTime = DateTime.UtcNow.AddSeconds(time);
        if (_currentCoroutine != null) {
            StopCoroutine(_currentCoroutine);
        }
        _currentCoroutine = StartCoroutine(InvokeUpdate(delegate {
            onHarvestFallDownEvent.Invoke();
            if (finishEvent != null) {
                finishEvent();
            }
            _state = State.None;
        }));
    }
    /// <summary>
    /// Update tree position between second
    /// </summary>
    IEnumerator InvokeUpdate(Action finishEvent = null) {
        if (_defaultTreePos == Vector3.one) {
            _defaultTreePos = _growingTree.transform.localPosition;
        }
        // Each frame the remaining share of time is clamped to 0..1. Example: start 0.2, offset
        // 0.8, total 60 s, 15 s left: 1 − 0.25 = 0.75, so the ratio is 0.2 + 0.75 × 0.8 = 0.8. A
        // time of 0 or less skips the loop, so the tree snaps to the end and the callback runs at
        // once.
        while (_targetDateTime > DateTime.UtcNow) {
            // Pause holds only while Growing, and the clock keeps running, so after a pause the
            // ratio jumps to where the end time puts it.
            while (pause && _state == State.Growing) {
                yield return new WaitForSeconds(1);
            }
            _growingRatio = _startRatio + (1 - Mathf.Clamp(((float)(_targetDateTime - DateTime.UtcNow).TotalSeconds / _totalGrowSecond), 0, 1)) * _growingRatioOffset;
            _growingTree.transform.localPosition = new Vector3(_defaultTreePos.x, _defaultTreePos.y + _growingRatio * _treeDist, _defaultTreePos.z);
            yield return null;
        }
        // The end value is set exactly, since the last frame in the loop can stop short of it.
        _growingRatio = _startRatio + _growingRatioOffset;
        _growingTree.transform.localPosition = new Vector3(_defaultTreePos.x, _defaultTreePos.y + _growingRatio * _treeDist, _defaultTreePos.z);
        if (finishEvent != null) {
            finishEvent();
        }
        
    }

    private Action _treeFalldownEvent;

    /// <summary>
    /// Stores the callback that HarvestFinish later runs, then starts the goose animation.
    /// </summary>
    public void PlayGooseEat(Action finishEvent) {
        _treeFalldownEvent = finishEvent;
        var anim = _duck.GetComponentInChildren<Animator>();
        anim.Play("2.5D_Goose_Eat");
    }

    public void ChangeSeedToEgg() {
        if (seedSeat.sprite != null) {
            Destroy(seedSeat.sprite);
        }
        // The old sprite is destroyed first because each one is an instantiated copy. The egg is a
        // copy too, and the seat is shown again in case HideSeed hid it.
        seedSeat.sprite = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset<Sprite>("Prefab/Farm/2.5D_GoldEgg1.png"));
        seedSeat.gameObject.SetActive(true);
    }

    public void HarvestFinish() {
        if (_treeFalldownEvent != null) {
            _treeFalldownEvent();
        }
        HarvestFalldown(1f, 0, delegate {
            if (harvestFinishEvent != null) {
                harvestFinishEvent();
            }
        });
    }

    public void HideSeed() {
        if (seedSeat == null) {
            return;
        }
        seedSeat.gameObject.SetActive(false);
    }
}
