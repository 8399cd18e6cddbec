/*
 * Shows the community panel: a grid of friends who have server data, a button to claim emerald
 * rewards for invited friends, and a send-gold action for selected friends. InitialPanel builds
 * the friend buttons and refreshes both action buttons each time the panel opens, and OnDisable
 * tears the buttons down again. Every network step follows one pattern: show a small loading
 * overlay, schedule a named timeout with Invoke, send the request, and in the reply act only while
 * that timeout is still pending, cancelling it first. Sending gold chains four steps: gift
 * request, mail messages, attribute resync, then paged friend sync, which ends by refreshing each
 * friend button.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using Packet;

public class UICommunityPanel : MonoBehaviour
{
    /// <summary>
    /// Seconds a request may run before its timeout method fires through Invoke; every timeout here
    /// hides the loading overlay, shows a failure message and disconnects.
    /// </summary>
    private const float _SendTimeOut = 8f;

    [Header("Runtime Ref")]
    public DataCenter m_DataCenter;
    public SocketNetManager m_SocketNetManager;
    [Header("Runtime Param.")]
    public int waitRcvEmeraldCount;
    [Header("Editor Ref")]
    [Space(10)]
    public RectTransform panelRectTransform;
    public Animator m_PanelBGAnimator;
    public Button m_ReceiveEmeraldButtonComponent;
    [Space(10)]
    public Text m_GridCountTextComponent;
    [Space(10)]
    public GridLayoutGroup m_FriendGrid;
    public UIFacebookFriendButton m_FriendButtonPrefab;
    [Space(10)]
    public GridLayoutGroup m_InvitableFriendGrid;
    public UIFacebookInvitableFriendButton m_InvitableFriendButtonPrefab;
    public UIRcvEmeraldInfo rcvEmeraldInfoPrefab;
    [Space(10)]
    public GameObject m_SendGoldBtn;
    public Button sendGoldButtonComponent;
    public Text sendGoldButtonCountTextComponent;
    public GameObject m_SendInviteBtn;
    [Header("Editor Param.")]
    [Tooltip("送金幣是送多少, Default = 100")]
    public int m_SendGoldAmount;

    /// <summary>
    /// Friends picked to receive gold; SendGoldToFriends checks its count against the daily limit
    /// and SendGift builds one message per entry. It is emptied on disable and after a successful
    /// mail send.
    /// </summary>
    public List<DataCenter.FriendData> m_SendGoldFriendList = new List<DataCenter.FriendData>();
    /// <summary>
    /// Starts true so Update ignores escape until InitialPanel sets it false; GoToMainMenu sets it
    /// back so escape triggers the return only once.
    /// </summary>
    private bool m_isBackToLobby = true;
    /// <summary>
    /// Collects UserFriend pages across SyncFriendsData calls; cleared before paging starts, after
    /// the pages are applied, and on timeout or failure.
    /// </summary>
    private List<Packet.UserFriend> _FriendDataCache = new List<Packet.UserFriend>();

    private void Awake()
    {
        m_DataCenter = MonoSingleton<DataCenter>.Instance;
        m_SocketNetManager = MonoSingleton<SocketNetManager>.Instance;
    }

    /// <summary>
    /// Destroying the friend buttons here keeps the next InitialPanel from stacking a second set;
    /// the claim button stays hidden until CheckReceiveEmeraldButton decides again.
    /// </summary>
    private void OnDisable()
    {
        // Clear Friends
        ClearFriendList();

        //  Close PBtn
        m_ReceiveEmeraldButtonComponent.gameObject.SetActive(false);
    }

    private void Update()
    {
        // BackUpdate 
        if (MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete())
        {
            // Escape goes back only after InitialPanel has run and while no diamond info window
            // exists, found by its clone name.
            if (!m_isBackToLobby && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape() && !GameObject.Find("Infomation_GetDiamond(Clone)"))
            {
                GoToMainMenu();
            }
        }
    }

    /// <summary>
    /// The claim button is visible while invited_number is below invited_limit, and clickable when
    /// at least one friend's SNS id is missing from the cached friend_data; for example limit 5 and
    /// invited 5 hides it whatever the friend list holds.
    /// </summary>
    private void CheckReceiveEmeraldButton()
    {
        int _MaxInvitableCount = m_DataCenter.TakeFriendClaimRewardResponsesCache.invited_limit;
        int _CurrentInvitedCount = m_DataCenter.TakeFriendClaimRewardResponsesCache.invited_number;

        // 找出接受過的朋友
        List<DataCenter.FriendData> tFriendDataList = m_DataCenter.m_FriendDataList.Where(x => !m_DataCenter.TakeFriendClaimRewardResponsesCache.friend_data.Select(y => y.friend_access_id).ToList().Contains(x.m_SNSID)).ToList();

        // Check Button Active
        m_ReceiveEmeraldButtonComponent.gameObject.SetActive(_CurrentInvitedCount < _MaxInvitableCount);

        // Check Button Interactable
        m_ReceiveEmeraldButtonComponent.interactable = tFriendDataList.Count > 0;
    }

    /// <summary>
    /// Button Call Back
    /// 因為每日領取翡翠按鈕是自己關的, 所以不監控 AudioManager.Instance 是否為空
    /// </summary>
    public void RequestRcvEmerald()
    {
        // Opens a confirmation popup whose text shows unclaimed friends, capped at the remaining
        // allowance, over that allowance; confirming runs RequestRcvEmeraldB.
        int _MaxInvitableCount = m_DataCenter.TakeFriendClaimRewardResponsesCache.invited_limit;
        int _CurrentInvitedCount = m_DataCenter.TakeFriendClaimRewardResponsesCache.invited_number;

        // 找出還可以領取的邀請限制
        int _CanReceiveCount = _MaxInvitableCount - _CurrentInvitedCount;

        // 處理創一個物件會找出有多少朋友尚未接受過邀請
        int _FriendDataListCount = m_DataCenter.m_FriendDataList.Where(x => !m_DataCenter.TakeFriendClaimRewardResponsesCache.friend_data.Select(y => y.friend_access_id).ToList().Contains(x.m_SNSID)).ToList().Count;

        // 顯示還有多少朋友尚未詢問過.
        if (_FriendDataListCount > _CanReceiveCount)
        {
            // Example: limit 10, invited 7, 5 unclaimed friends gives a remaining allowance of 3,
            // so the count is cut to 3 and the text ends in "(3/3)".
            _FriendDataListCount = _CanReceiveCount;
        }

        // 通知視窗
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(FlowSEList.SE_F_016);
        // Lets the loading layer take input so the popup parented under it can be clicked;
        // UIRcvEmeraldInfo turns this off again when it closes.
        MonoSingleton<UIManager>.Instance.m_UILoading.m_GraphicRaycaster.enabled = true;
        UIRcvEmeraldInfo _Info = (UIRcvEmeraldInfo)GameObject.Instantiate(rcvEmeraldInfoPrefab);
        _Info.Initial(LanguageParser.GetText("GetEmeraldTips") + "(" + _FriendDataListCount + "/" + _CanReceiveCount + ")", RequestRcvEmeraldB);
        _Info.rectTransform.SetParent(MonoSingleton<UIManager>.Instance.m_UILoading.transform);
        _Info.rectTransform.localScale = Vector3.one;
        // These offsets widen the popup 640 units past each horizontal edge of its parent, with
        // the top and bottom edges on the parent's edges.
        _Info.rectTransform.offsetMax = new Vector2(640, 0);
        _Info.rectTransform.offsetMin = new Vector2(-640, 0);
    }

    /// <summary>
    /// Button Call Back
    /// </summary>
    private void RequestRcvEmeraldB()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);
        // The timeout must be scheduled before sending, because the reply handler only acts while
        // this Invoke is pending.
        Invoke("RequestRcvEmeraldTimeoutAction", _SendTimeOut);

        // 生成封包
        FriendInvitedClaimRewardRequest tPak = new FriendInvitedClaimRewardRequest();
        tPak.user_sid = m_SocketNetManager.m_PlayerID;

        // 找出可以領取的翡翠數量
        int _MaxInvitableCount = m_DataCenter.TakeFriendClaimRewardResponsesCache.invited_limit;
        int _CurrentInvitedCount = m_DataCenter.TakeFriendClaimRewardResponsesCache.invited_number;

        // 找出接受過的朋友
        List<DataCenter.FriendData> tFriendDataList = m_DataCenter.m_FriendDataList.Where(x => !m_DataCenter.TakeFriendClaimRewardResponsesCache.friend_data.Select(y => y.friend_access_id).ToList().Contains(x.m_SNSID)).ToList();

        // Only unclaimed friends that already carry server data are sent, at most limit minus
        // invited; for example limit 10 and invited 7 sends at most 3.
        tPak.friend_data.AddRange(tFriendDataList.Where(x => x.m_BindOZServerData != null).Take(_MaxInvitableCount - _CurrentInvitedCount).Select(x => x.m_BindOZServerData).ToList());

        waitRcvEmeraldCount = tPak.friend_data.Count;

        // 打包請求, 送出封包
        m_SocketNetManager.RequestSendPak<Packet.FriendInvitedClaimRewardRequest>(tPak, RequestRcvEmeraldReaction, false);
    }

    /// <summary>
    /// Callback
    /// </summary>
    private void RequestRcvEmeraldReaction(object _RespPakObj)
    {
        // 沒 Timeout 時才能執行
        if (IsInvoking("RequestRcvEmeraldTimeoutAction"))
        {
            // A reply that arrives after the timeout has run finds nothing pending and is ignored.
            CancelInvoke("RequestRcvEmeraldTimeoutAction");

            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();

            FriendInvitedClaimRewardResponses _RespPak;

            try
            {
                _RespPak = _RespPakObj as FriendInvitedClaimRewardResponses;
            }
            catch
            {
                _RespPak = new FriendInvitedClaimRewardResponses();
                _RespPak.status_code = (int)Constants.StatusCode.Failure;
            }

            // On success the button stays visible only if the cached invited count plus the
            // friends just claimed is still below the limit; for example 7 + 3 against a limit of
            // 10 hides it.
            if (_RespPak.status_code == (int)Constants.StatusCode.Success)
            {
                // Close Button Interactable
                m_ReceiveEmeraldButtonComponent.interactable = false;

                // Close Button Active
                m_ReceiveEmeraldButtonComponent.gameObject.SetActive(m_DataCenter.TakeFriendClaimRewardResponsesCache.invited_number + waitRcvEmeraldCount < m_DataCenter.TakeFriendClaimRewardResponsesCache.invited_limit);

                // Reset Counter
                waitRcvEmeraldCount = 0;

                // 把資料存下來
                foreach (Packet.UserFriend _FriendData in _RespPak.friend_data)
                {
                    // Each returned record is copied onto the local friend with the same SNS id;
                    // ids with no local friend are skipped.
                    DataCenter.FriendData tFrdData = MonoSingleton<DataCenter>.Instance.m_FriendDataList.Find(x => x.m_SNSID == _FriendData.friend_access_id);
                    if (tFrdData != null)
                    {
                        tFrdData.m_BindOZServerData = _FriendData;
                    }
                }

                // Update Att
                MonoSingleton<Player>.Instance.m_RemoteAttData = _RespPak.attribute_data;
            }
            else
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }

    private void RequestRcvEmeraldTimeoutAction()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        m_SocketNetManager.DisconnectFromServer();
    }

    /// <summary>
    /// Must run each time the panel opens. Friend buttons are built only when the player's local
    /// data is bound, and the count text then covers the active children of both grids.
    /// </summary>
    public void InitialPanel()
    {
        m_isBackToLobby = false;
        m_SocketNetManager = MonoSingleton<SocketNetManager>.Instance;
        m_DataCenter = MonoSingleton<DataCenter>.Instance;

        // Init Friends
        if (MonoSingleton<Player>.Instance.m_LocalData.m_IsBind)
        {
            InitialFriendList();
        }

        // 生成數量統計
        int _CurrentFriendCount = 0;
        // activeInHierarchy is false for every child whose grid parent is hidden, so a hidden grid
        // adds 0 to the count.
        foreach (Transform item in m_FriendGrid.transform)
        {
            if (item.gameObject.activeInHierarchy)
            {
                _CurrentFriendCount++;
            }
        }

        foreach (Transform item in m_InvitableFriendGrid.transform)
        {
            if (item.gameObject.activeInHierarchy)
            {
                _CurrentFriendCount++;
            }
        }
        // Both sides of the text show the same number, for example "12/12".
        m_GridCountTextComponent.text = _CurrentFriendCount.ToString() + "/" + _CurrentFriendCount.ToString();

        // 刷新接受邀請按鈕
        CheckReceiveEmeraldButton();

        // 送金幣按鈕
        RefreshSendGoldBtnState();
    }

    /// <summary>
    /// Shows present_amount over present_limit and disables the button once the amount reaches the
    /// limit, for example at 5/5.
    /// </summary>
    private void RefreshSendGoldBtnState()
    {
        sendGoldButtonCountTextComponent.text = MonoSingleton<Player>.Instance.m_RemoteAttData.present_amount + "/" + MonoSingleton<Player>.Instance.m_RemoteAttData.present_limit;
        sendGoldButtonComponent.interactable = MonoSingleton<Player>.Instance.m_RemoteAttData.present_amount < MonoSingleton<Player>.Instance.m_RemoteAttData.present_limit;
    }

    /// <summary>
    /// Takes only friends with server data, orders them by random keys to shuffle them, and builds
    /// at most 50 buttons, each given its friend and a reference back to this panel.
    /// </summary>
    private void InitialFriendList()
    {
        System.Random random = new System.Random();
        List<DataCenter.FriendData> _FriendDataCache = m_DataCenter.m_FriendDataList;

        // Select 50 Random Friend To Show
        foreach (DataCenter.FriendData _Friend in _FriendDataCache.Where(x => x.m_BindOZServerData != null).OrderBy(x => random.Next()).Take(50))
        {
            UIFacebookFriendButton _FriendButton = Instantiate<UIFacebookFriendButton>(m_FriendButtonPrefab);
            _FriendButton.transform.SetParent(m_FriendGrid.transform);
            _FriendButton.transform.localPosition = Vector3.zero;
            _FriendButton.transform.localScale = Vector3.one;
            _FriendButton.m_Friend = _Friend;
            _FriendButton.m_UICommunityPanel = this;
        }
    }

    /// <summary>
    /// Only the friend grid is emptied; the invitable grid keeps its children.
    /// </summary>
    private void ClearFriendList()
    {
        // Flush List
        m_SendGoldFriendList.Clear();

        foreach (Transform item in m_FriendGrid.transform)
        {
            Destroy(item.gameObject);
        }
    }

    /// <summary>
    /// Button Call Back
    /// </summary>
    public void SendGoldToFriends()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(FlowSEList.SE_F_016);

        // An empty selection sends nothing, though the sound above has already played.
        if (m_SendGoldFriendList.Count == 0) { return; }

        // 超出當天贈送，而且是已經灌過 Att 的, 顯示錯誤訊息
        if (MonoSingleton<Player>.Instance.m_RemoteAttData.present_amount + m_SendGoldFriendList.Count > MonoSingleton<Player>.Instance.m_RemoteAttData.present_limit)
        {
            // Example: amount 3, limit 5 and 3 friends selected gives 6 > 5, so nothing is sent
            // and the exceeded message appears.
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("SendGoldExceeded"), false, null, null);
            return;
        }

        // Send GIft
        m_SocketNetManager.m_FacebookAgent.RequestSendGift(m_SendGoldFriendList, SendGift);
    }

    /// <summary>
    /// CallBack
    /// </summary>
    private void SendGift(bool _isSuccess)
    {
        //  如果送禮成功, 就 Say Hi 給好友
        if (_isSuccess)
        {
            // Runs only when the gift request succeeded; a failed gift shows nothing and leaves
            // the selection as it was.
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);
            Invoke("SendGoldToFriendsTimeoutAction", _SendTimeOut);

            List<Packet.message> _PacketList = new List<Packet.message>();

            foreach (DataCenter.FriendData _Receiver in m_SendGoldFriendList)
            {
                Packet.message _Packet = new Packet.message();
                _Packet.message_sid = 0;
                _Packet.message_type = (int)Constants.MessageStatus.PrivateMessage;
                _Packet.sender_access_id = m_SocketNetManager.m_FacebookAgent.m_UserID;
                _Packet.reciver_access_id = _Receiver.m_SNSID;
                // The content reads as the amount followed by "Gold", for example "100Gold" for an
                // amount of 100.
                _Packet.content = m_SendGoldAmount + "Gold";
                _Packet.item_type = (int)Constants.MessageItemType.Gold;
                _Packet.item_sid = 600000; //金幣的 sid 固定是 600000
                _Packet.item_amount = m_SendGoldAmount;
                _Packet.status = (int)Constants.MessageStatus.Unread;
                // ToFileTime gives 100-nanosecond ticks since 1601 UTC.
                _Packet.create_date = DateTime.UtcNow.ToFileTime();

                _PacketList.Add(_Packet);
            }

            //送信息給好友
            m_SocketNetManager.RequestSendMail(_PacketList, SendGoldToFriendsReaction);
        }
    }

    /// <summary>
    /// On success the selection is cleared before SyncAttData starts, so later steps work from
    /// fresh server data only.
    /// </summary>
    private void SendGoldToFriendsReaction(Packet.MessageSendRes _RespPak)
    {
        // 沒 Timeout 時才能執行
        if (IsInvoking("SendGoldToFriendsTimeoutAction"))
        {
            CancelInvoke("SendGoldToFriendsTimeoutAction");

            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();

            if (_RespPak.status_code == (int)Constants.StatusCode.Success)
            {
                // Clear List
                m_SendGoldFriendList.Clear();

                // 刷新 Att
                SyncAttData();
            }
            else
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }

    /// <summary>
    /// 當送完禮物, 送完 Say Hi
    /// </summary>
    private void SyncAttData()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);
        // SyncAttData uses its own timeout name, so a late reply to the mail step cannot cancel
        // it.
        Invoke("SyncAttDataTimeoutAction", _SendTimeOut);

        m_SocketNetManager.RequestPlayerAttributeData(SyncAttDataReaction);
    }

    private void SyncAttDataReaction(Packet.ReplyUserAttributeUnit _RespPak)
    {
        // 沒 Timeout 時才能執行
        if (IsInvoking("SyncAttDataTimeoutAction"))
        {
            CancelInvoke("SyncAttDataTimeoutAction");
            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();

            if (_RespPak.status_code == (int)Constants.StatusCode.Success)
            {
                MonoSingleton<Player>.Instance.m_RemoteAttData = _RespPak.user_attribute;

                // The cache is emptied before paging from index 0, so pages left from an earlier
                // sync are not merged in.
                _FriendDataCache.Clear();
                SyncFriendsData(0);
                // SyncFriendDataReaction later replaces the attribute data again but refreshes
                // only the friend buttons, not this one.
                RefreshSendGoldBtnState();
            }
            else
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }

    private void SyncAttDataTimeoutAction()
    {
        m_SocketNetManager.DisconnectFromServer();
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        return;
    }

    /// <summary>
    /// Requests 10 friends per page, covering indices _DataBegin to _DataBegin + 9 inclusive; for
    /// example 0 asks for 0 to 9, and the next page starts at the reply's end + 1.
    /// </summary>
    private void SyncFriendsData(int _DataBegin)
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);
        Invoke("SyncFriendDataTimeoutaction", _SendTimeOut);

        int _RequestFriendsCount = 10;

        m_SocketNetManager.RequestPlayerFriendData(_RequestFriendsCount, _DataBegin, _DataBegin + _RequestFriendsCount - 1, SyncFriendDataReaction);
    }

    private void SyncFriendDataReaction(Packet.ReplyUserFriendData _RespPak)
    {
        // 沒 Timeout 時才能執行
        if (IsInvoking("SyncFriendDataTimeoutaction"))
        {
            CancelInvoke("SyncFriendDataTimeoutaction");
            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();

            // MoreData appends the page and asks for the next one; Success or Complete appends,
            // applies every cached record and the attribute data, then clears the cache; any other
            // status runs the failure path.
            if (_RespPak.header_base.status_code == (int)Constants.DataStatus.MoreData) //還有更多好友需要查詢
            {
                _FriendDataCache.AddRange(_RespPak.user_friend);
                SyncFriendsData(_RespPak.header_base.end + 1);
            }
            else if (_RespPak.header_base.status_code == (int)Constants.DataStatus.Success || _RespPak.header_base.status_code == (int)Constants.DataStatus.Complete)
            {
                _FriendDataCache.AddRange(_RespPak.user_friend);

                // Save
                foreach (Packet.UserFriend _FriendData in _FriendDataCache)
                {
                    DataCenter.FriendData _Data = MonoSingleton<DataCenter>.Instance.m_FriendDataList.Find(x => x.m_SNSID == _FriendData.friend_access_id);
                    if (_Data != null)
                        _Data.m_BindOZServerData = _FriendData;
                }

                // Update Att 主要是為了找 present_amount
                MonoSingleton<Player>.Instance.m_RemoteAttData = _RespPak.attribute_data;

                // Clear Cache
                _FriendDataCache.Clear();

                // Refresh Btn State
                RefreshFriendBtnState();
            }
            else
            {
                SyncFriendDataFailureaction();
            }
        }
    }

    /// <summary>
    /// The timeout and the failure path do the same work: drop the partial cache, disconnect and
    /// show the failure message.
    /// </summary>
    private void SyncFriendDataTimeoutaction()
    {
        _FriendDataCache.Clear();
        m_SocketNetManager.DisconnectFromServer();
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    private void SyncFriendDataFailureaction()
    {
        _FriendDataCache.Clear();
        m_SocketNetManager.DisconnectFromServer();
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        return;
    }

    /// <summary>
    /// GetComponentsInChildren skips inactive buttons by default, so only visible friend buttons
    /// refresh their state.
    /// </summary>
    private void RefreshFriendBtnState()
    {
        // 刷新 Btn 狀態
        UIFacebookFriendButton[] _FBFriendList = m_FriendGrid.GetComponentsInChildren<UIFacebookFriendButton>();
        foreach (UIFacebookFriendButton _FBFirend in _FBFriendList)
        {
            _FBFirend.RefreshBtnStates();
        }
    }

    private void SendGoldToFriendsTimeoutAction()
    {
        m_SocketNetManager.DisconnectFromServer();
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        return;
    }

    /// <summary>
    /// Shows the friend grid and the send-gold button and counts only the friend grid's active
    /// children.
    /// </summary>
    public void DisplayFriendListGrid()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(FlowSEList.SE_F_016);

        m_InvitableFriendGrid.transform.parent.gameObject.SetActive(false);
        m_FriendGrid.transform.parent.gameObject.SetActive(true);

        m_SendGoldBtn.SetActive(true);
        m_SendInviteBtn.SetActive(false);

        // 生成數量統計
        int _CurrentFriendCount = 0;
        foreach (Transform item in m_FriendGrid.transform)
        {
            if (item.gameObject.activeInHierarchy)
            {
                _CurrentFriendCount++;
            }
        }
        m_GridCountTextComponent.text = _CurrentFriendCount.ToString() + "/" + _CurrentFriendCount.ToString();
    }

    /// <summary>
    /// Mirrors DisplayFriendListGrid for the invitable grid and the invite button, without playing
    /// a sound.
    /// </summary>
    public void DisplayInvitableFriendListGrid()
    {
        m_FriendGrid.transform.parent.gameObject.SetActive(false);
        m_InvitableFriendGrid.transform.parent.gameObject.SetActive(true);

        m_SendGoldBtn.SetActive(false);
        m_SendInviteBtn.SetActive(true);

        // 生成數量統計
        int _CurrentInvitableFriendCount = 0;
        foreach (Transform item in m_InvitableFriendGrid.transform)
        {
            if (item.gameObject.activeInHierarchy)
            {
                _CurrentInvitableFriendCount++;
            }
        }
        m_GridCountTextComponent.text = _CurrentInvitableFriendCount.ToString() + "/" + _CurrentInvitableFriendCount.ToString();
    }

    public void OpenInviteWindow()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(FlowSEList.SE_F_016);

        m_SocketNetManager.m_FacebookAgent.OpenInviteWindow();
    }

    public void GoToMainMenu()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(FlowSEList.SE_F_025);

        // Setting the flag first stops Update from calling this again while the phase changes.
        m_isBackToLobby = true;
        MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToMainMenuFromCommunity();
    }
}
