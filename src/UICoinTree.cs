using UnityEngine;
using System;

/// <summary>
/// A farm pot tied to one TreeID. While unlocked it shows a timer and lets the player harvest once
/// the target time has passed.
/// </summary>
public class UICoinTree : MonoBehaviour
{
    [SerializeField]
    private GameObject _coinImgPrefab;
    [SerializeField]
    private GameObject _diamondImgPrefab;
    [SerializeField]
    private SpriteRenderer _seedRender;
    [Serializable]
    public enum TreeID
    {
        /// <summary>
        /// Values are bit flags: one=1, two=2, three=4.
        /// </summary>
        none = 0x00,
        one = 0x01,
        two = 0x02,
        three = 0x04,
    }
    [SerializeField]
    private TreeID _id;
    [Serializable]
    public enum TreeType
    {
        none = 0x00,
        //金錢
        Coin = 0x01,
        //鑽石
        Diamond = 0x40,
    }
    private TreeType _treeType;
    public TreeType treeType
    {
        get { return _treeType; }
        set
        {
            // Setting the same value again does nothing, so the seed sprite is not refreshed.
            if (_treeType == value)
                return;

            _treeType = value;

            if (_seedRender == null)
                return;

            UnityEngine.UI.Image img = null;

            switch (value)
            {
                case TreeType.Coin:
                    if (_coinImgPrefab == null)
                        return;

                    img = _coinImgPrefab.GetComponent<UnityEngine.UI.Image>();
                    break;
                case TreeType.Diamond:
                    if (_diamondImgPrefab == null)
                        return;

                    img = _diamondImgPrefab.GetComponent<UnityEngine.UI.Image>();
                    break;
                default:
                    break;
            }

            if (img == null)
            {
                Debug.LogWarning("搖錢樹沒有種子image設定");
                return;
            }

            // Copies the sprite from the UI prefab's Image onto the world SpriteRenderer.
            _seedRender.sprite = img.sprite;
        }
    }


    private FingerTouchPlane _uiBtn;

    [SerializeField]
    private Animator _btnAnim, _bowlAnim;

    private bool _lockedCache = true;
    [SerializeField]
    private GameObject _vine;
    [SerializeField]
    private GameObject _sale;
    private bool _locked
    {
        get { return _lockedCache; }
        set
        {
            _lockedCache = value;

            // Locked pots show the sale sign; unlocked pots show the vine.
            _vine.SetActive(!_lockedCache);
            _sale.SetActive(_lockedCache);

            // Cancelling before restarting prevents a second repeating update when the value is
            // set twice.
            CancelInvoke("InvokeUpdate");

            if (!_lockedCache)
                InvokeRepeating("InvokeUpdate", 0, 1);

        }
    }

    /// <summary>
    /// MaxValue means no target date, which hides the timer and blocks awardTime.
    /// </summary>
    private DateTime _targetDateCache = DateTime.MaxValue;
    private DateTime _targetDate {
        get {
            return _targetDateCache;
        }
        set {
            _targetDateCache = value;
        }
    }
    /// <summary>
    /// Ready when unlocked and the UTC target time has passed.
    /// </summary>
    public bool awardTime { get { return !_locked & _targetDate < DateTime.UtcNow; } }

    void Awake()
    {
        // Pots start locked until Refresh reads which trees are unlocked.
        _locked = true;
    }

    void Start()
    {
    }

    /// <summary>
    /// 設定花盆
    /// </summary>
    public void Refresh()
    {
        var data = MonoSingleton<DataCenter>.Instance.m_Data.m_FarmData[_id];

        if (data != null)
        {
            treeType = data.treeType;
            _targetDate = data.targetDate;

            // A tree is unlocked when its _id is in unlockedTreeID.
            _locked = !MonoSingleton<DataCenter>.Instance.m_Data.m_FarmData.unlockedTreeID.Contains(_id);
        }

        if (_uiBtn != null)
        {
            _uiBtn.enableTimer = !(_targetDate == DateTime.MaxValue);
        }
    }



    void OnEnable()
    {
        Init(true);
        if (_uiBtn != null)
        {
            _uiBtn.locked = false;
            _uiBtn.enableTimer = !(_targetDate == DateTime.MaxValue);
        }
        // Retries about every 10 ms until UIManager and the lobby exist, then stops.
        InvokeRepeating("InvokeInit", 0f, 0.01f);
    }

    private void OnDisable()
    {
        Init(false);

        CancelInvoke("InvokeInit");


    }
    private void InvokeInit()
    {
        if (Init(true))
            CancelInvoke("InvokeInit");
    }

    /// <summary>
    /// 回傳成功與否
    /// </summary>
    private bool Init(bool sw)
    {

        // False makes InvokeInit try again.
        if (MonoSingleton<UIManager>.Instance == null || MonoSingleton<UIManager>.Instance.m_UILobby == null)
            return false;

        switch (_id)
        {
            case TreeID.one:
                _uiBtn = MonoSingleton<UIManager>.Instance.m_UILobby.CoinTree1Btn;
                break;
            case TreeID.two:
                _uiBtn = MonoSingleton<UIManager>.Instance.m_UILobby.CoinTree2Btn;
                break;
            case TreeID.three:
                _uiBtn = MonoSingleton<UIManager>.Instance.m_UILobby.CoinTree3Btn;
                break;
        }

        // No lobby button counts as done, so the retries stop.
        if (_uiBtn == null)
            return true;

        // Listeners are always removed first, so repeated Init(true) calls never register a
        // handler twice.
        _uiBtn.onClick.RemoveListener(OnPointerUp);
        _uiBtn.onPress.RemoveListener(OnPointerDown);
        _uiBtn.onGetTimespan -= GetTimeSpan;
        if (sw)
        {
            _uiBtn.onClick.AddListener(OnPointerUp);
            _uiBtn.onPress.AddListener(OnPointerDown);
            _uiBtn.onGetTimespan += GetTimeSpan;
        }
        Refresh();

        return true;

    }

    /// <summary>
    /// 使用Invoke讓update每秒更新
    /// </summary>
    private void InvokeUpdate()
    {
        if (!gameObject.activeInHierarchy || !enabled)
            return;

        _bowlAnim.SetBool("InOut", awardTime);
    }

    public TimeSpan GetTimeSpan()
    {
        TimeSpan timespan = _targetDate - DateTime.UtcNow;

        // Clamped so a passed target returns zero, never a negative time.
        return timespan.TotalSeconds > 0 ? timespan : TimeSpan.Zero;
    }

    /// <summary>
    /// 點擊時的事件
    /// </summary>
    private void OnPointerUp()
    {
        if (_locked)
        {
            // Tapping a locked pot offers to open shop page 6.
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("Unlockflowerpot"), false, null, null,
            () =>
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
                MonoSingleton<StageManager>.Instance.m_ShopIndex = 6;
                MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToShopFromMainMenu();
            }, null, false, "Yes", "No");
            return;
        }

        if (awardTime)
        {
            var reqs = new System.Collections.Generic.List<Packet.FarmingReq>();
            var data = MonoSingleton<DataCenter>.Instance.m_Data.m_FarmData[_id];

            if (data == null)
                return;

            Packet.FarmingReq req = new Packet.FarmingReq();
            req.field_code = (int)_id;
            req.fruit_status = (int)treeType;
            DebugTool.TryCatch(() =>
            {
                // Sends the target time in the server's form, yyyyMMddHHmmss in UTC+8.
                req.end_date = long.Parse(_targetDate.AddHours(8).ToString("yyyyMMddHHmmss"));
            });
            reqs.Add(req);

            MonoSingleton<SocketNetManager>.Instance.RequestHarvestFarm(reqs, (response) =>
              {
                  foreach (Packet.FarmingRes r in response.farming_responses)
                  {
                      DateTime result;
                      // A date that does not parse leaves the tree with no date (MaxValue).
                      bool parsed = DateTime.TryParseExact(r.next_end_date.ToString(), "yyyyMMddHHmmss", null,
                                             System.Globalization.DateTimeStyles.None, out result);

                      // The server time is UTC+8, so 20240101080000 becomes 00:00 UTC.
                      _targetDate = parsed ? (result).AddHours(-8) : DateTime.MaxValue;//原本的資料是utc+8
                      var data2 = MonoSingleton<DataCenter>.Instance.m_Data.m_FarmData[_id];

                      if (data2 != null)
                      {
                          data2.targetDate = _targetDate;
                      }


                      if (_uiBtn != null)
                      {
                          _uiBtn.enableTimer = !(_targetDate == DateTime.MaxValue);
                      }

                      // The next date is stored even when the server returns a non-success code.
                      if (r.status_code != 1)
                      {
                          Debug.Log("領獎錯誤 , code =" + r.status_code);
                          return;
                      }

                      if (_id == TreeID.one)
                      {
                          int add = r.attribute_data.account_gold - MonoSingleton<Player>.Instance.gold;
                          MonoSingleton<Player>.Instance.gold = r.attribute_data.account_gold;
                          _uiBtn.TextCoin.text = string.Format("+{0}", add);
                          Debug.Log("樹獲得金錢:" + add);
                          _uiBtn.PlayEffect("Add_Coin");
                      }
                      else if (_id == TreeID.two)
                      {
                          // The gain is computed from the new server totals: new account 10 plus
                          // official 5 against a previous 12 gives +3.
                          int add = r.attribute_data.account_emerald + r.attribute_data.official_emerald - MonoSingleton<Player>.Instance.emerald;
                          MonoSingleton<Player>.Instance.m_RemoteData.account_emerald = r.attribute_data.account_emerald;
                          MonoSingleton<Player>.Instance.m_RemoteData.official_emerald = r.attribute_data.official_emerald;
                          MonoSingleton<Player>.Instance.emerald = r.attribute_data.account_emerald + r.attribute_data.official_emerald;
                          _uiBtn.TextCoin.text = string.Format("+{0}", add);
                          _uiBtn.PlayEffect("Add_Diamond");
                          Debug.Log("樹獲得翡翠:" + add);
                      }

                      // Only the first response is used.
                      break;
                  }
              });

            if (_btnAnim != null)
            {
                _btnAnim.SetBool("Btn_Pressed", false);
            }
        }

    }
    private void OnPointerDown()
    {
        if (_btnAnim != null)
        {
            _btnAnim.SetBool("Btn_Pressed", true);
        }
    }

    public void OnPointUpTutorial()
    {
        OnPointerUp();
    }
}
