/*
 * Shows one mission or achievement row. Setup fills in the description, progress count, reward
 * amount, type tag, countdown and reward icon, and enables the claim button once progress reaches
 * the target. Pressing the button sends a MissionExecution packet and locks the button.
 * RewardResponse accepts only the reply for this row's mission id and removes the mission from
 * DataCenter's list. WaitingForSyncData then plays a reward animation, re-syncs the matching
 * player data, requests a fresh mission list and finally raises getRewardEvent. The response,
 * button and once-per-second timer listeners are attached in OnEnable and detached in OnDisable,
 * while the language-change handler lives from Awake to OnDestroy.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.Globalization;

public class UIMissionBar : MonoBehaviour
{
    /// <summary>
    /// Setup and RefreshText treat only Daily specially. Every other value, including both
    /// Achievement values, shows the Achievement label and tag.
    /// </summary>
    private enum MISSIONTYPE
    {
        None = 0,
        Daily = 1,
        Achievement = 2,
        Achievement2 = 3
    }
    /// <summary>
    /// Cast from the int reward type given to Setup. GetRewardName picks the icon path and
    /// WaitingForSyncData picks the animation and sync request from it.
    /// </summary>
    private enum REWARDTYPE
    {
        None = 0,//沒獎勵
        Role = 1,//獎勵角色
        Monster = 2,//獎勵怪物
        Dice = 3,//骰子
        Item = 4,//道具
        Orb = 5,//球
        Gold = 6,//金幣
        Emerald = 7,//寶石
        Crop = 8,//農作物
        Post = 9//貼圖
    }

    [SerializeField] Slider _processSlider = null;
    [SerializeField] Text _msg = null;
    [SerializeField] Text _amount = null;
    [SerializeField] Text _achieve = null;
    [SerializeField] Text _rank = null;
    [SerializeField] Text _timer = null;
    [SerializeField] Text _achieveType = null;

    Coroutine _coroutine = null;

    [SerializeField]
    private Button _btnForReward = null;
    [SerializeField]
    private Image rewardImg = null;
    [SerializeField]
    private GameObject _dailyTaskTag = null;
    [SerializeField]
    private GameObject _achievementTaskTag = null;

    // The effect
    [SerializeField]
    private Animator _rewardEffect = null;
    private Animator _rewardEffectCache;
    /// <summary>
    /// Assigning a different animator blanks the text of each direct child that has a Text
    /// component. Assigning the same one again does nothing.
    /// </summary>
    public Animator rewardEffectCache
    {
        get
        {
            return _rewardEffectCache;
        }
        set
        {
            if (_rewardEffectCache == value)
                return;

            _rewardEffectCache = value;
            if (_rewardEffectCache)
            {
                Text[] txts = _rewardEffectCache.GetComponentsInChildren<Text>();

                for (int i = 0; i < _rewardEffectCache.gameObject.transform.childCount; i++)
                {
                    Transform t = _rewardEffectCache.gameObject.transform.GetChild(i);
                    Text txt = t.GetComponent<Text>();

                    if (txt != null)
                        txt.text = string.Empty;
                }
            }
        }
    }
    GameObject _effectRoot;
    public GameObject effectRoot
    {
        get
        {
            return _effectRoot;
        }
        set
        {
            _effectRoot = value;
        }
    }

    private string _missionCode;
    private int _id;
    private int _currentProcess;
    private int _maxProcess;
    private int _missionType;
    private int _rewardType;
    /// <summary>
    /// Progress ratio clamped to 0..1 in Setup. OnEnable compares the slider against it to decide
    /// whether a refresh is needed.
    /// </summary>
    private float _targetRatio;
    /// <summary>
    /// End of the countdown, compared with DateTime.UtcNow. MaxValue, the start value and the
    /// result of a failed parse, keeps the timer shown, while MinValue hides it.
    /// </summary>
    private DateTime _targetTime = DateTime.MaxValue;
    /// <summary>
    /// Set while a claim request is in flight so that repeated clicks send nothing. It is cleared
    /// on the send's second callback or on a matching reply.
    /// </summary>
    private bool _reqForReward;
    event System.Action<int, Packet.MissionExecutionRes> onReward;

    public event System.Action<int, Packet.MissionExecutionRes> getRewardEvent
    {
        add
        {
            lock (this)
            {
                onReward += value;
            }
        }

        remove
        {
            lock (this)
            {
                onReward -= value;
            }
        }
    }

    void Awake()
    {
        // The button starts disabled and the slider empty until Setup supplies progress.
        _btnForReward.interactable = false;
        _processSlider.value = 0;

        LanguageParser.OnLanguageChanged += RefreshText;
    }

    void OnDestroy()
    {
        LanguageParser.OnLanguageChanged -= RefreshText;
    }

    void OnEnable()
    {
        // Removing before adding keeps a single subscription even if the handler is already
        // attached.
        Packet.MissionExecutionRes.resultEvent -= RewardResponse;
        Packet.MissionExecutionRes.resultEvent += RewardResponse;

        _btnForReward.onClick.RemoveListener(RequestForReward);
        _btnForReward.onClick.AddListener(RequestForReward);

        // RefreshTimer runs at once and then every second while the row is enabled.
        InvokeRepeating("RefreshTimer", 0, 1);

        // RefreshProcessbar returns early on inactive objects, so a Setup made while hidden is
        // applied here once the row becomes active. A ratio of 0 or less just empties the slider.
        if (!Mathf.Approximately(_processSlider.value, _targetRatio))
        {
            if (_targetRatio <= 0)
            {
                _processSlider.value = 0;
            }
            else
            {
                RefreshProcessbar();
            }
        }
    }

    void OnDisable()
    {
        CancelInvoke("RefreshTimer");
        _btnForReward.onClick.RemoveListener(RequestForReward);

        Packet.MissionExecutionRes.resultEvent -= RewardResponse;
    }

    public void RefreshProcessbar()
    {
        if (!gameObject.activeInHierarchy)
            return;

        if (_processSlider == null)
            return;

        // Writes current over max straight into the slider; for example, 3 of 5 gives 0.6.
        _processSlider.value = ((float)_currentProcess) / ((float)_maxProcess);
    }

    private void RefreshTimer()
    {
        // TimeSpan.Hours leaves out whole days, so 1 day 2 hours 5 minutes left shows as
        // Time:02:05.
        TimeSpan diff = _targetTime - DateTime.UtcNow;
        if (diff.TotalSeconds > 0)
        {
            if (!_timer.gameObject.activeSelf)
                _timer.gameObject.SetActive(true);

            _timer.text = string.Format("Time:{0:00}:{1:00}", diff.Hours, diff.Minutes);
        }
        else if (_timer.gameObject.activeSelf)
            _timer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Must run before the row is useful, because every field the button, timer, text refresh and
    /// reward claim rely on is filled here.
    /// </summary>
    public void Setup(int id, string missionCode, int rank, int currentProcess, int maxProcess, int rewardType, int rewardID, int amount, int missionType, long targetTime)
    {
        _id = id;
        _missionCode = missionCode;

        LanguageParser.GetCurrentFont(_msg);
        _msg.text = LanguageParser.GetText(string.Format("AchievementTask{0}", _missionCode));

        LanguageParser.GetCurrentFont(_amount);
        _amount.text = amount.ToString();

        LanguageParser.GetCurrentFont(_achieve);
        // The shown count is clamped to 0..maxProcess, so 7 with a max of 5 shows 5/5.
        // _currentProcess keeps the raw 7 for the button check.
        _achieve.text = string.Format("{0}/{1}", Mathf.Clamp(currentProcess, 0, maxProcess), maxProcess);

        _currentProcess = currentProcess;
        _maxProcess = maxProcess;
        _missionType = missionType;

        _rewardType = rewardType;

        DateTime targetServerTime;
        // Float division then clamping; for example, 7 of 5 gives 1.4, which clamps to 1.
        _targetRatio = Mathf.Clamp((float)currentProcess / maxProcess, 0f, 1f);

        // targetTime holds digits in yyyyMMddHHmmss form. A parsed value is moved back eight hours
        // before it is stored, an unparsable one gives MaxValue, and 0 or less gives MinValue.
        if (targetTime > 0)
        {
            if (DateTime.TryParseExact(targetTime.ToString(), "yyyyMMddHHmmss", null, DateTimeStyles.None, out targetServerTime))
            {
                _targetTime = targetServerTime.AddHours(-8);
            }
            else
                _targetTime = DateTime.MaxValue;
        }
        else
            _targetTime = DateTime.MinValue;

        // Sets the claim button from the new progress and hides the connection overlay if the row
        // is active.
        RefreshBtnStat();

        // Both tags are cleared first so that exactly one is turned on by the switch below.
        _dailyTaskTag.SetActive(false);
        _achievementTaskTag.SetActive(false);

        switch ((MISSIONTYPE)_missionType)
        {
            case MISSIONTYPE.Daily:
                {
                    LanguageParser.GetCurrentFont(_achieveType);
                    _achieveType.text = LanguageParser.GetText("DailyMissions");
                    _dailyTaskTag.SetActive(true);
                    break;
                }
            default:
                {
                    LanguageParser.GetCurrentFont(_achieveType);
                    _achieveType.text = LanguageParser.GetText("Achievement");
                    _achievementTaskTag.SetActive(true);
                    break;
                }
        }

        // icon by type & icon

        string path = GetRewardName(rewardType, rewardID);

        // An empty path, as for Post or an unlisted type, only logs. Otherwise the prefab is
        // loaded asynchronously and its Image sprite is copied to rewardImg when it arrives.
        if (string.IsNullOrEmpty(path))
        {
            Debug.Log(string.Format("設定成就icon錯誤:type={0},id:{1}", rewardType, rewardID));
        }
        else
        {
            MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc(path, (asset) =>
            {
                if (asset == null)
                {
                    Debug.LogWarning("無法讀取檔案:" + path);
                    return;
                }

                Image img = ((GameObject)asset).GetComponent<Image>();
                if (img == null)
                {
                    Debug.LogWarning("無法讀取檔案:" + path);
                    return;
                }

                rewardImg.sprite = img.sprite;
            }, null);
        }

        RefreshProcessbar();
    }

    /// <summary>
    /// Hero icons use the raw id padded to eight digits, so 42 gives Icon_H00000042. Monster, dice,
    /// item, orb and crop icons use IDConverter's string id, and gold and emerald have fixed paths.
    /// Post or any unlisted type returns an empty string.
    /// </summary>
    private string GetRewardName(int rewardType, int rewardID)
    {
        string name = string.Empty;

        REWARDTYPE type = (REWARDTYPE)rewardType;

        string path = string.Empty;
        string convertedID = IDConverter.GetStringID(rewardID);
        switch (type)
        {
            case REWARDTYPE.Role:
                path = string.Format("UI/Character/Icon/Hero/Icon_H{0:00000000}", rewardID);
                break;
            case REWARDTYPE.Monster:
                path = string.Format("UI/Character/Icon/Monster/Icon_{0}", convertedID);
                break;
            case REWARDTYPE.Dice:
                path = string.Format("UI/Dice/Icon_{0}", convertedID);
                break;
            case REWARDTYPE.Item:
                path = string.Format("UI/Item/Icon_{0}", convertedID);
                break;
            case REWARDTYPE.Orb:
                path = string.Format("UI/Orb/Icon_{0}", convertedID);
                break;
            case REWARDTYPE.Gold:
                path = string.Format("UI/Other/Icon_Other_Coin");
                break;
            case REWARDTYPE.Emerald:
                path = string.Format("UI/Other/Icon_Other_Emerald");
                break;
            case REWARDTYPE.Crop:
                path = string.Format("UI/Crop/Icon_{0}", convertedID);
                break;
            case REWARDTYPE.Post:
                Debug.LogWarning("目前尚未設定貼圖品項!");
                break;
        }

        return path;
    }

    private void RequestForReward()
    {
        if (_reqForReward)
            return;

        // The overlay stays up until RefreshBtnStat runs, on the second callback or a failed
        // reply, or until WaitingForSyncData hides it after a success.
        MonoSingleton<UIManager>.Instance.ShowConnectSmallLoading();
        _btnForReward.interactable = false;
        _reqForReward = true;

        Packet.MissionExecution package = new Packet.MissionExecution();
        package.account_sid = MonoSingleton<Player>.Instance.m_RemoteData.account_sid;
        package.mission_id = _id;

        package.Send(null, () =>
        {
            // The second callback passed to Send disconnects from the server, clears the request
            // flag and recomputes the button from progress.
            Debug.Log("領獎逾時,恢復按鈕狀態!");
            MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
            _reqForReward = false;
            RefreshBtnStat();
        });
    }

    private void RefreshBtnStat()
    {
        // The button is clickable only when the target is positive and progress has reached it:
        // 5/5 or 6/5 qualify, but 0/0 never does.
        _btnForReward.interactable = _maxProcess > 0 && (_currentProcess >= _maxProcess);
        if (gameObject.activeInHierarchy)
            MonoSingleton<UIManager>.Instance.HideConnectSmallLoading();
    }

    private void RewardResponse(Packet.MissionExecutionRes res)
    {
        /* 因為任務訊息採整批刷新, 所以在確保此次收到的訊息屬於該物件被生成時應有的任務編號
         * 請先確保收到的編號與此物件編號相同 */
        if (res == null || res.mission_id != _id)
        {
            if (res == null)
                Debug.LogFormat("成就領獎回應 : res = null , 接收任務物件編號:{0}", _id);
            else
                Debug.LogFormat("成就領獎回應 : res.mission_id = {0}, 接收任務物件編號:{1}", res.mission_id, _id);
            return;
        }

        _reqForReward = false;

        // Any status_code other than 1 counts as failure. The flag is cleared, the button and
        // overlay are restored, and the mission stays in the list.
        if (res.status_code != 1)
        {
            Debug.LogFormat("領取獎勵失敗! status_code:{0}", res.status_code);
            RefreshBtnStat();
            return;
        }

        Debug.Log("領取獎勵成功!");

        // remove first
        foreach (Packet.mission m in MonoSingleton<DataCenter>.Instance.m_MissionList.ToArray())
        {
            // Iterating over a ToArray copy lets entries be removed from m_MissionList during the
            // loop, and every entry with this id is removed, not only the first.
            if (m.mission_id != _id)
                continue;

            MonoSingleton<DataCenter>.Instance.m_MissionList.Remove(m);
        }

        StartCoroutine(WaitingForSyncData(res));
    }

    /// <summary>
    /// Each sync request is given 10 and eventTimeout, and either its data callback or eventTimeout
    /// ends the wait. Types with no sync, such as Crop, go straight to the mission-list refresh.
    /// </summary>
    private IEnumerator WaitingForSyncData(Packet.MissionExecutionRes res)
    {
        bool waiting = true;
        System.Action eventTimeout = () =>
        {
            waiting = false;
        };

        // rewardEffectCache must be assigned before a reward is claimed, since the effect is moved
        // to _rewardEffect's position here.
        rewardEffectCache.transform.position = _rewardEffect.transform.position;
        switch ((REWARDTYPE)_rewardType)
        {
            case REWARDTYPE.Role:
                rewardEffectCache.SetTrigger("Add_CapsuleBall-1");
                MonoSingleton<SocketNetManager>.Instance.RequestSyncPlayerHeroData((data) =>
                {
                    waiting = false;
                }, 10, eventTimeout);
                break;
            case REWARDTYPE.Monster:
                rewardEffectCache.SetTrigger("Add_CapsuleBall-2");
                MonoSingleton<SocketNetManager>.Instance.RequestSyncPlayerMonsterData((data) =>
                {
                    waiting = false;
                }, 10, eventTimeout);
                break;
            case REWARDTYPE.Dice:
            case REWARDTYPE.Item:
            case REWARDTYPE.Orb:
                rewardEffectCache.SetTrigger("Add_CapsuleBall-2");
                MonoSingleton<SocketNetManager>.Instance.RequestSyncPlayerPropData((data) =>
                {
                    waiting = false;
                }, 10, eventTimeout);
                break;
            case REWARDTYPE.Gold:
                rewardEffectCache.SetTrigger("Add_Coin");
                MonoSingleton<SocketNetManager>.Instance.RequestSyncPlayerPropData((data) =>
                {
                    waiting = false;
                }, 10, eventTimeout);
                break;
            case REWARDTYPE.Emerald:
                rewardEffectCache.SetTrigger("Add_Diamond");
                MonoSingleton<SocketNetManager>.Instance.RequestSyncPlayerPropData((data) =>
                {
                    waiting = false;
                }, 10, eventTimeout);
                break;
            default:
                waiting = false;
                break;

        }

        // Checked every 0.1 seconds rather than every frame.
        while (waiting)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // request new mission list
        waiting = true;
        // Requests mission_type 1 and continues on either callback, so a failed refresh still
        // hides the overlay and raises the event.
        Packet.MissionList package = new Packet.MissionList();
        package.mission_type = 1;
        package.Send((resPack) =>
        {
            waiting = false;
        }, () =>
        {
            waiting = false;
        }, true);

        while (waiting)
        {
            yield return new WaitForSeconds(0.1f);
        }

        MonoSingleton<UIManager>.Instance.HideConnectSmallLoading();
        // Listeners receive this row's mission id and the original response only after the data
        // sync and list refresh have both ended.
        if (onReward != null)
            onReward(_id, res);

    }

    private IEnumerator RunProcessBar(float target)
    {
        float delta = 0.01f * (target - _processSlider.value);
        float sum = 0;

        for (int loop = 0; loop < 100; loop++)
        {
            sum += delta;
            _processSlider.value = sum;
            yield return null;
        }

        _processSlider.value = target;
    }

    /// <summary>
    /// Re-applies the current font and the localized description and type label when the language
    /// changes. The amount and progress count are numbers and are left unchanged.
    /// </summary>
    void RefreshText(object _Sender, System.EventArgs _EventArg)
    {
        LanguageParser.GetCurrentFont(_msg);
        _msg.text = LanguageParser.GetText(string.Format("AchievementTask{0}", _missionCode));

        switch ((MISSIONTYPE)_missionType)
        {
            case MISSIONTYPE.Daily:
                {
                    LanguageParser.GetCurrentFont(_achieveType);
                    _achieveType.text = LanguageParser.GetText("DailyMissions");
                }
                break;
            default:
                {
                    LanguageParser.GetCurrentFont(_achieveType);
                    _achieveType.text = LanguageParser.GetText("Achievement");
                }
                break;
        }
    }
}
