/*
 * Turns framed byte messages from the game socket into typed packets and hands each one to the
 * code waiting for it. SetupPacket checks a two-byte length header, reads a four-byte message id
 * and passes the remaining bytes to Decode. Decode's switch picks a handler for each PacketType,
 * and ids without a case are looked up by name in the Packet namespace and deserialized through
 * reflection. Most handlers deserialize with ProtoLoader, update the Player or SocketNetManager
 * singletons, then call a reaction delegate stored on SocketNetManager and null it so it runs
 * once. A separate list of pending requests with deadlines is filled by AddTimeoutInfo, cleared by
 * Decode when a reply with the same id arrives, and expired by CheckTimeout, which shows a message
 * through ShowTimeoutMsg.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Net.Sockets;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// Holds no socket of its own. Connection flags, addresses and all reaction delegates live on the
/// SocketNetManager singleton, which is reached through m_SocketNetManager.
/// </summary>
public class TeldatiaAPIDecode
{
    /// <summary>
    /// Id of the latest packet accepted by SetupPacket, cut down from the four-byte header value to
    /// 16 bits. Each valid packet overwrites it.
    /// </summary>
    private short APINumber;
    /// <summary>
    /// Read through StageManager on every access rather than cached, so a handler always gets the
    /// lobby stage that is current when it runs.
    /// </summary>
    private LobbyStage m_LobbyStage
    {
        get
        {
            return MonoSingleton<StageManager>.Instance.m_LobbyStage;
        }
    }

    /// <summary>
    /// One pending request: the packet id whose reply clears it, the wall-clock deadline, and the
    /// callback CheckTimeout runs once that deadline has passed.
    /// </summary>
    public class TimeoutData
    {
        public PacketType id;
        public DateTime timeout;
        public Action eventTimeout;
    }

    /// <summary>
    /// Resolved through the singleton on every use. Some handlers below reach the same instance
    /// through MonoSingleton directly instead.
    /// </summary>
    private SocketNetManager m_SocketNetManager
    {
        get
        {
            return MonoSingleton<SocketNetManager>.Instance;
        }
    }

    /// <summary>
    /// Pending requests in the order they were registered. Several entries may share an id, and
    /// RemoveTimeoutInfo drops all of them at once.
    /// </summary>
    private List<TimeoutData> m_TimeOutRegister = new List<TimeoutData>();
    /// <summary>
    /// Multicast list of close callbacks gathered by ShowTimeoutMsg. It is invoked and reset to
    /// null only when the player closes the timeout message.
    /// </summary>
    private Action _eventTimeout;

    public TeldatiaAPIDecode()
    {

    }

    /// <summary>
    /// Expects one whole frame: a big-endian 16-bit length counting every byte after itself, a
    /// big-endian 32-bit id, then the protobuf body. Example: a 10-byte array starting 00 08 passes
    /// the check because 8 == 10 - 2. Its id then comes from bytes 2 to 5, and the body is the last
    /// 4 bytes. A frame whose length field disagrees is dropped without a log entry. An array
    /// shorter than two bytes makes the first Array.Copy throw.
    /// </summary>
    public void SetupPacket(byte[] data)
    {
        
        byte[] temp = new byte[2];
        System.Array.Copy(data, 0, temp, 0, 2);
        // The wire puts the most significant byte first. Reversing the bytes lets BitConverter
        // read them correctly on a little-endian host, which this code assumes.
        System.Array.Reverse(temp);
        int length = BitConverter.ToInt16(temp, 0);

        // Only an exact match is accepted, so a frame with trailing bytes or a truncated frame is
        // dropped as well.
        if (length == data.Length - 2)
        {
            byte[] idTemp = new byte[4];
            System.Array.Copy(data, 2, idTemp, 0, 4);
            System.Array.Reverse(idTemp);
            // The cast keeps only the low 16 bits of the id, because Decode and its PacketType
            // cases work on short values.
            this.APINumber = (short)BitConverter.ToInt32(idTemp, 0);

            // The body is the whole array minus the six header bytes. A frame whose length field
            // is 4 gives an empty body, which still reaches Decode.
            byte[] dataTemp = new byte[data.Length - 6];
            System.Array.Copy(data, 6, dataTemp, 0, dataTemp.Length);
            Decode(APINumber, dataTemp);
        }

    }

    // === 2014/09/22 TimeoutCenter 處置事件 ===
    // 檢查時間超時
    public void CheckTimeout()
    {
        // Iterates over a copy so entries can be removed from the live list inside the loop. A
        // callback that registers a new timeout adds it only to the live list, so it is first
        // checked on the next call. Nothing in this class calls CheckTimeout, so deadlines are
        // noticed only when outside code polls it.
        TimeoutData[] dataCopy = m_TimeOutRegister.ToArray();
        // An entry whose deadline is at or before now fires its callback and is then removed, so
        // each entry fires at most once. If a callback throws, that entry stays in the list and
        // the rest of this pass is skipped.
        foreach (TimeoutData data in dataCopy)
        {

            //檢查資料確認逾時。
            if (data.timeout > System.DateTime.Now)
                continue;
            // 觸發 Timeout 事件
            if (data.eventTimeout != null)
                data.eventTimeout();
            //移除該筆資料
            m_TimeOutRegister.Remove(data);

        }
    }


    //添加等待伺服器回應紀錄，等待時間，預設是10秒
    public void AddTimeoutInfo(PacketType packetId, Action eventFinish = null, Action eventTimeout = null, double timeout = 10.0)
    {
        // The deadline is fixed from DateTime.Now at registration. A request registered at time T
        // with the default 10 seconds expires on the first CheckTimeout at or after T plus 10
        // seconds.
        DateTime timeoutTime = System.DateTime.Now.AddSeconds(timeout);
        // An entry is added even when one with the same id is already pending. A single reply
        // later clears all of them.
        m_TimeOutRegister.Add(new TimeoutData()
            {
                id = packetId,
                timeout = timeoutTime,
                eventTimeout = () => {
                    // The caller's timeout action runs first, then the message. eventFinish is not
                    // run here but handed to ShowTimeoutMsg, so it runs only after the player
                    // closes that message. It never runs if the reply arrives in time.
                    if (eventTimeout != null)
                        eventTimeout();
                    ShowTimeoutMsg(eventFinish);
                }
            });
    }

    //移除等待紀錄
    public void RemoveTimeoutInfo(PacketType id)
    {
        // Works on a copy so matching entries can be removed while looping. Every entry with the
        // id is removed, and an id with no entries is a no-op.
        TimeoutData[] dataCopy = m_TimeOutRegister.ToArray();
        foreach (TimeoutData data in dataCopy)
        {
            if (data.id == id)
                m_TimeOutRegister.Remove(data);
        }
    }

    //顯示超時訊息，參數為結束後要呼叫的事件(用來處理後端被登出時，UI卡住的情形，某些測試時工程師會拿一般玩家號或伺服器號登入，而執行的後端相關程序會失敗，UI將會卡住，這邊在顯示超時時會一併釋放相關資源)
    private void ShowTimeoutMsg(Action eventClose = null)
    {
        // Without the UI manager or its loading panel the message is skipped, and eventClose is
        // then neither stored nor run.
        if (MonoSingleton<UIManager>.Instance == null || MonoSingleton<UIManager>.Instance.m_UILoading == null)
            return;

        //做這件事情的原因是：當伺服器無回應時，有兩種情形，一種是right handle，事後需要清除，另外種是left handle，是在這邊顯示超時訊息時會產生的
        //加入兩個是因為，把時間最前面的先釋放掉，因為 _eventTimeout 是在程式正常撰寫情況下，會被清除掉
        if (eventClose != null)
        {
            // Removing and then adding the same delegate keeps repeated timeouts from piling up
            // copies. If one copy is already queued, -= takes it out and += puts it back at the
            // end, so the count stays at one. Delegates compare by target and method, so two
            // distinct lambdas both stay queued.
            _eventTimeout -= eventClose;
            _eventTimeout += eventClose;
        }

        // The text comes from the language table by key. On close, every queued eventClose runs
        // once in list order, and the list is then emptied so the next timeout starts fresh.
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false,
                                                              () => {

                                                                if (_eventTimeout != null)
                                                                    _eventTimeout();
                                                                _eventTimeout = null;
                                                              }, null);
    }

    /// <summary>
    /// Each case maps a reply id to one handler. A few cases deserialize the packet and call its
    /// own Exec instead of a handler here. Ids with an empty case do nothing beyond the timeout
    /// removal.
    /// </summary>
    private ArrayList Decode(short id, byte[] data)
    {
        ArrayList rcvInfo = null;
        // Pending timeouts for this id are cleared before dispatch. A reply therefore counts as
        // answered even if its handler ignores it or throws.
        RemoveTimeoutInfo((PacketType)id);

        switch (id)
        {
            //rcv
            case (short)PacketType.RoomListRes: ServerListDataProto(data); break;
            case (short)PacketType.RoomOpenRes: GameCreateResponseProto(data); break;
            // Unlike most reply cases, the RoomJoin and RoomLeave handlers keep their reactions
            // after calling them, so one listener hears every later join or leave notice.
            case (short)PacketType.RoomJoin: PlayerJoinInfoProto(data); break;
            case (short)PacketType.RoomJoinRes: GameJoinResponseProto(data); break;
            case (short)PacketType.RoomLeave: GameLeaveRequestProto(data); break;
            case (short)PacketType.RoomLeaveRes: GameLeaveResponseProto(data); break;
            case (short)PacketType.FightingValueRes: GetGameValueRespProto(data); break;
            case (short)PacketType.BeadTurn: GetDiscoverOrbRequestProto(data); break;
            case (short)PacketType.BeadTurnRes: GetDiscoverOrbResponseProto(data); break;
            case (short)PacketType.GameStartRes: VersusStartResponseProto(data); break;
            case (short)PacketType.Attack: EnemyAttackProto(data); break;
            case (short)PacketType.AttackRes: GetAttackResponseProto(data); break;
            case (short)PacketType.StepNumberRes: EnemyPhaseResponseProto(data); break;
            case (short)PacketType.SendStepNumber: GetEnemyPhaseIndexProto(data); break;
            case (short)PacketType.SendStepNumberRes: GetSendPhaseRespProto(data); break;
            case (short)PacketType.RoundEnd: EnemyEndRoundProto(data); break;
            case (short)PacketType.RoundEndRes: GetEndRoundResponseProto(data); break;
            case (short)PacketType.UseItem: GetUseItemRequestProto(data); break;
            case (short)PacketType.UseItemRes: GetUseItemResponseProto(data); break;
            case (short)PacketType.UseDiceRes: GetDiceProto(data); break;
            case (short)PacketType.LaunchSkill: GetActiveSkillRequestProto(data); break;
            case (short)PacketType.LaunchSkillRes: GetActiveSkillResponseProto(data); break;
            case (short)PacketType.UseRatioRes: GetRequestRatioResponseProto(data); break;
            //xml
            case (short)PacketType.UserLoginRes: PlayerIDLoginResponseProto(data); break;
            case (short)PacketType.UserAccessBindRes: BindSNSResp(data); break;
            case (short)PacketType.AppendFriendsRes: AppendFriendResp(data); break;
            case (short)PacketType.FriendListRes: FriendListResp(data); break;
            // AskServerPathRequest and None are accepted, and their only effect is the timeout
            // removal above.
            case (short)PacketType.AskServerPathRequest: break;
            case (short)PacketType.None: break;
            case (short)PacketType.UpdateUserWorldScoreRes: RcvUpdateQuickGameScoreResp(data); break;
            case (short)PacketType.SinglePlayerStageRes: RcvRequestSingleStageResp(data); break;
            case (short)PacketType.CheckSingleStageRes: RcvCheckSingleStageResp(data); break;
            case (short)PacketType.ReplySingleStageList: RcvSingleStageListResp(data); break;
            case (short)PacketType.ReplyQuickRankTariffList: RcvQuickGameBetData(data); break;
            case (short)PacketType.ReplySingleStageRewardList: RcvRequestSingleStageRewardListResp(data); break;
            case (short)PacketType.ReplySingleStageRewardClearance: RcvRequestSingleStageRewardResp(data); break;
            case (short)PacketType.ShoppingMallVersionRes: RcvRequestShopVersionResp(data); break;
            case (short)PacketType.ProductListRes: RcvRequestShopDataResp(data); break;
            case (short)PacketType.ProductPurchaseRes: RcvRequestPurchaseProductResp(data); break;
            case (short)PacketType.MissionListRes:
                {
                    // This reply does its own work in Exec, so no reaction on SocketNetManager is
                    // called or cleared for it.
                    Packet.MissionListRes pak = ProtoLoader.deserializeProtoObject<Packet.MissionListRes>(data);
                    pak.Exec();
                    break;
                }
            case (short)PacketType.MissionExecutionRes:
                {
                    Packet.MissionExecutionRes pak = ProtoLoader.deserializeProtoObject<Packet.MissionExecutionRes>(data);
                    pak.Exec();
                    break;
                }
            //unknown
            case (short)PacketType.ReplyUserRoleData: RcvPlayerHeroData(data); break;
            case (short)PacketType.ReplyUserPetData: RcvPlayerMonsterData(data); break;
            case (short)PacketType.ReplyUserItemData: RcvPlayerPropData(data); break;
            case (short)PacketType.ReplyUserMapStageData: RcvPlayerMapData(data); break;
            case (short)PacketType.ReplyUserFriendData: RcvPlayerFriendData(data); break;
            case (short)PacketType.ReplyUserAttributeUnit: RcvPlayerAttributeData(data); break;
            case (short)PacketType.ReplyUserRankingData: RcvRequestRankResp(data); break;
            case (short)PacketType.AskServerPathRespons: RcvRequestGameServerAddressResp(data); break;
            case (short)PacketType.AskServerMaintenanceRespons:
                {
                    // Like the mission cases, maintenance replies are handled entirely by the
                    // packet's own Exec.
                    Packet.AskServerMaintenanceRespons pak = ProtoLoader.deserializeProtoObject<Packet.AskServerMaintenanceRespons>(data);
                    pak.Exec();
                    break;
                }
            //信件
            case (short)PacketType.MessageListRes: RcvRequestMailListResp(data); break;
            case (short)PacketType.MessageSendRes: RcvRequestSendMailResp(data); break;
            case (short)PacketType.MessageActionRes: RcvRequestHandleMailResp(data); break;

            // Bonus Stage
            case (short)PacketType.StartBonusStageRes: RcvRequestBonusStageResp(data); break;
            case (short)PacketType.ClearBonusStageRes: RcvClearBonusStageResp(data); break;

            //抽卡
            case (short)PacketType.GashaponResponses: RcvRequestGachaResp(data); break;
            case (short)PacketType.GashaponMachineListRes: RcvRequestGachaListResp(data); break;

            //務農
            case (short)PacketType.FarmingHarvestResponses: RcvRequestHarvestFarmResp(data); break;
            case (short)PacketType.FarmingFieldUnlockResponses: RcvRequestUnlockFarmResp(data); break;

            //外掛檢查
            case (short)PacketType.CheckHashCodeRes:
                {
                    // Handled entirely by Exec, like the other self-executing packets in this
                    // switch.
                    Packet.CheckHashCodeRes pak = ProtoLoader.deserializeProtoObject<Packet.CheckHashCodeRes>(data);
                    pak.Exec();
                    break;
                }
                

            case (short)PacketType.UpdateAttributeUnit: RcvUpdateAttUnit(data); break;

            //教學
            case (short)PacketType.AdvanceTutorialProgressRes: RcvTutorialProgressResp(data); break;

            //排行榜
            case (short)PacketType.AskLeaderboardRankingRes: RcvAskLeaderboardResp(data); break;

            //Quick Battle
            case (short)PacketType.QuickBattleRes: RcvRequestQuickBattleResp(data); break;
            case (short)PacketType.QuickBattleStart: RcvQuickBattleStartPacket(data); break;
            //共通
            case (short)PacketType.ClientErrorMessage: RcvCommonErrorMsg(data); break;
            default:
                // Any id without a case is resolved by name: the enum member's name is appended to
                // the Packet prefix, and that type is deserialized by RcvPack. An id with no enum
                // member formats as its number, which gives a name no class has.
                string rcvPacketNameStr = "Packet." + (PacketType)id; //封包的名稱
                // Without an assembly-qualified name, Type.GetType searches only the executing
                // assembly and the core library, and it returns null when nothing matches. Packet
                // classes reached this way must therefore live in the same assembly as this class.
                Type RcvPacketType = Type.GetType(rcvPacketNameStr);
                RcvPack(RcvPacketType,data);
                break;
        }
        return rcvInfo;
    }

    /// <summary>
    /// Serves replies that have no dedicated handler. The single-shot RequestSendPakReaction
    /// receives the object once and is then cleared, while RequestSendPakReactionMulti stays
    /// registered and receives every such packet. When both are set, both get the same untyped
    /// object, single-shot first, so listeners must cast it themselves.
    /// </summary>
    private void RcvPack(Type _Type, byte[] _Data)
    {
        object pack = ProtoLoader.deserializeProtoObject(_Type, _Data);

        if (m_SocketNetManager.RequestSendPakReaction != null)
        {
            m_SocketNetManager.RequestSendPakReaction(pack);
            m_SocketNetManager.RequestSendPakReaction = null;
        }

        if (m_SocketNetManager.RequestSendPakReactionMulti != null)
            m_SocketNetManager.RequestSendPakReactionMulti(pack);
    }

    /// <summary>
    /// Applies a login reply to the player and connection state, then hands it to
    /// RequestLoginReaction. The whole body sits in one try block. Any exception, such as a null
    /// nested message, logs two lines and skips every later step, including the reaction, which
    /// then stays registered.
    /// </summary>
    private void PlayerIDLoginResponseProto(byte[] _Data)
    {
        try
        {
            Packet.UserLoginRes pak = ProtoLoader.deserializeProtoObject<Packet.UserLoginRes>(_Data);
            // Remote data is stored before status_code is checked, so it is replaced even by a
            // failed login reply.
            MonoSingleton<Player>.Instance.m_RemoteData = pak.user_data;
            MonoSingleton<Player>.Instance.m_RemoteAttData = pak.attribute_data;
            MonoSingleton<Player>.Instance.CheckUserTeams();

            //教學部份
            if (pak.user_data.tutorial_progress <= 5)
            {

                // Values of 5 or less are cast straight to TutorialProgress. Larger values leave
                // the current tutorial stage unchanged.
                MonoSingleton<Player>.Instance.m_TutorialProgress = (TutorialProgress)pak.user_data.tutorial_progress;

            }

            MonoSingleton<Player>.Instance.m_GachaTutorial = false;

            MonoSingleton<Player>.Instance.m_TutorialGachaCharacter = pak.user_data.first_gashapon_pet;

            // Tutorial resources load whenever the resulting progress is not complete, including
            // when a value above 5 left an older stage in place.
            if (MonoSingleton<Player>.Instance.m_TutorialProgress != TutorialProgress.TutorialProgressComplete)
                MonoSingleton<UIManager>.Instance.m_UILoading.LoadTeachResource(false);

            // Account id, country and both connection flags are set before the status check, so a
            // failed reply sets them too.
            m_SocketNetManager.m_PlayerID = pak.user_data.account_sid;
            m_SocketNetManager.m_IsConnected = true;
            m_SocketNetManager.m_IsLoggedIn = true;
            m_SocketNetManager.m_PlayerCurrentCountry = pak.user_data.account_country;

            // With no GameInitializer instance, all success handling is skipped, but the reaction
            // below still runs.
            if (GameInitializer.Instance != null)
            {
                if (pak.status_code == (int)MsgCode.SUCCESS)
                {
                    GameInitializer.Instance.TriggerLoginEvent();
                    MonoSingleton<Player>.Instance.m_isOpenBonusStage = pak.user_data.bonus_stage_opening_info.isOpenBonusStage;
                    MonoSingleton<Player>.Instance.m_VersusWinTimes = pak.user_data.bonus_stage_opening_info.player_win_times;
                    MonoSingleton<Player>.Instance.m_BonusWinBaseTimes = pak.user_data.bonus_stage_opening_info.required_win_times;

                    //記錄登入時免費抽卡次數
                    if (MonoSingleton<Player>.Instance.m_FreeGachaStatus == -1)
                    {
                        // entertain_days (high) remainTime (low)
                        // status & remainTime 由兩個字組成 (該為四位數以內)
                        int iRes = pak.attribute_data.entertain_days;
                        // This step only runs while m_FreeGachaStatus still holds -1, so once a
                        // login sets it, later login replies leave these counters alone.
                        // entertain_days packs two 16-bit values: the mask keeps the low half and
                        // the shift by 16 keeps the high half. Example: 196613 is 3 times 65536
                        // plus 5, so the mask gives 5 and the shift gives 3.
                        int iRemainTime = iRes & 65535;
                        int iStatus = iRes >> 16;
                        MonoSingleton<Player>.Instance.m_FreeGachaStatus = iRemainTime;
                        MonoSingleton<Player>.Instance.m_FreeGachaRemainTimes = iStatus;                                                    
                    }

                    //紀錄Login重要事件
                    m_SocketNetManager.m_FacebookAgent.AppEvent_LoginSuccess();

                    //次日回流事件
                    long iCreateTime = MonoSingleton<Player>.Instance.m_RemoteAttData.create_date; //註冊時間
                    // These timestamps are later compared only by their first eight decimal
                    // digits. What those digits mean depends on the number format the server
                    // sends.
                    long iLoginTime  = MonoSingleton<Player>.Instance.m_RemoteData.login_date; //現在登入時間
                    long iLogoutTime = MonoSingleton<Player>.Instance.m_RemoteData.logout_date; //上一次登出時間
                    long oldLoginTime = MonoSingleton<Player>.Instance.m_LocalData.m_LoginTime; //上一次本地端 記錄的登入時間

                    //註冊新帳號時以下兩個時間為零
                    if(iLogoutTime == 0 && oldLoginTime == 0)
                    {

                        //註冊成功事件
                        MonoSingleton<PartyTrackController>.Instance.SendEvent(PartyTrackEvent.RegisterIDComplete);
                        MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.AppEvents_RegisterIDComplete();

                        //教學流程
                        MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.Tutorial_001);
                    }

                    // The day comparison needs all four times to be non-zero. A value with fewer
                    // than eight digits would make Substring throw into the catch below, skipping
                    // the save and the reaction.
                    if (oldLoginTime > 0 && iCreateTime > 0 && iLoginTime > 0 && iLogoutTime > 0)
                    {
                        string strCreateTime = iCreateTime.ToString().Substring(0, 8);
                        string strLoginTime = iLoginTime.ToString().Substring(0, 8);
                        string strLogoutTime = iLogoutTime.ToString().Substring(0, 8);
                        string strOldLoginTime = oldLoginTime.ToString().Substring(0, 8);

                        int iIntCreateTime = int.Parse(strCreateTime);
                        int iIntLogoutTime = int.Parse(strLogoutTime);
                        int iIntOldLoginTime = int.Parse(strOldLoginTime);

                        //如果這次登入的時間跟上一次登出的時間，有跨日期
                        //就送出次日回流事件
                        if(iIntOldLoginTime == iIntCreateTime)
                        {
                            // The return event fires only when the locally stored last login has
                            // the same prefix as the creation time, and the last logout prefix
                            // exceeds it by more than 1. Example: prefixes 10000000 and 10000002
                            // differ by 2 and pass, while 10000001 differs by 1 and does not. This
                            // path also sends the login-success event a second time.
                            if ((iIntLogoutTime - iIntCreateTime) > 1) 
                            {
                                m_SocketNetManager.m_FacebookAgent.AppEvent_LoginSuccess();
                                MonoSingleton<PartyTrackController>.Instance.SendEvent(PartyTrackEvent.NextDayLogin);
                            }
                        }                        
                    }
                    // Saving the server's login time after the checks means the next login reads
                    // this login's time as oldLoginTime.
                    MonoSingleton<Player>.Instance.m_LocalData.m_LoginTime = MonoSingleton<Player>.Instance.m_RemoteData.login_date;
                    MonoSingleton<Player>.Instance.SavePlayerLocalSaveData();
                }
            }

            // Runs whatever the status code, as long as nothing above threw. Clearing the reaction
            // after the call makes it single-shot.
            if (m_SocketNetManager.RequestLoginReaction != null)
            {
                m_SocketNetManager.RequestLoginReaction(pak);
                m_SocketNetManager.RequestLoginReaction = null;
            }
        }
        catch (Exception ex)
        {
            Debug.Log("登入解包出錯 !");
            Debug.Log(ex.Message);
        }
       

    }

    /// <summary>
    /// Follows the single-shot pattern most handlers below share: deserialize, call the pending
    /// reaction if one is set, then null it so a repeated reply with no new request reaches nobody.
    /// Because the field is nulled after the call, a reaction that stores a new one in the same
    /// field loses it. The paged handlers further down clear the field first for that reason.
    /// </summary>
    private void BindSNSResp(byte[] _Data)
    {
        Packet.UserAccessBindRes pak = ProtoLoader.deserializeProtoObject<Packet.UserAccessBindRes>(_Data);

        if (m_SocketNetManager.RequestBindSNSReaction != null)
        {
            m_SocketNetManager.RequestBindSNSReaction(pak);
            m_SocketNetManager.RequestBindSNSReaction = null;
        }
    }

    private void AppendFriendResp(byte[] _Data)
    {
        Packet.AppendFriendsRes pak = ProtoLoader.deserializeProtoObject<Packet.AppendFriendsRes>(_Data);

        if (m_SocketNetManager.RequestAppendFriendsReaction != null)
        {
            m_SocketNetManager.RequestAppendFriendsReaction(pak);
            m_SocketNetManager.RequestAppendFriendsReaction = null;
        }
    }

    /// <summary>
    /// Same single-shot pattern as BindSNSResp, for the friend list reply.
    /// </summary>
    private void FriendListResp(byte[] _Data)
    {
        Packet.FriendListRes pak = ProtoLoader.deserializeProtoObject<Packet.FriendListRes>(_Data);
        if (m_SocketNetManager.RequestFriendListReaction != null)
        {
            m_SocketNetManager.RequestFriendListReaction(pak);
            m_SocketNetManager.RequestFriendListReaction = null;
        }
    }

    /// <summary>
    /// The new attributes and ranking are stored before the reaction is called, so the reaction
    /// already sees the updated Player.
    /// </summary>
    private void RcvUpdateQuickGameScoreResp(byte[] _Data)
    {
        Packet.UpdateUserWorldScoreRes pak = ProtoLoader.deserializeProtoObject<Packet.UpdateUserWorldScoreRes>(_Data);

        MonoSingleton<Player>.Instance.m_RemoteAttData = pak.attribute_data;
        MonoSingleton<Player>.Instance.m_RemoteData.standing_data = pak.rank_data;


        if (m_SocketNetManager.RequestUpdatePlayerQuickGameScoreReaction != null)
        {
            m_SocketNetManager.RequestUpdatePlayerQuickGameScoreReaction(pak);
            m_SocketNetManager.RequestUpdatePlayerQuickGameScoreReaction = null;
        }
    }

    /// <summary>
    /// Pushed currency and rank update with no reaction to call. It replaces the attribute record
    /// and refreshes the numbers on whichever lobby panels currently exist.
    /// </summary>
    private void RcvUpdateAttUnit(byte[] _Data)
    {
        var pak = ProtoLoader.deserializeProtoObject<Packet.UpdateAttributeUnit>(_Data);
        
        MonoSingleton<Player>.Instance.m_RemoteAttData = pak.attribute_data;

        //update lobby content.
        if (MonoSingleton<UIManager>.Instance.m_UILobby != null)
        {
            int gold = MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold;
            // The displayed emerald count is the sum of both emerald fields. For example, 30
            // account emeralds and 20 official emeralds show as 50.
            int emerald = MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald +
                          MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald;

            // Unity's object truth test is false for a missing or destroyed component, so each
            // panel is refreshed only while it is alive. The main panel also shows battle_rank.
            if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel)
            {

                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.m_GoldTextComponent.text =
                    gold.ToString();

                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.m_EmeraldTextComponent.text =
                      emerald.ToString();

                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.m_PlayerRankTextComponent.text =
                       MonoSingleton<Player>.Instance.m_RemoteAttData.battle_rank.ToString();
            }

            if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIShopPanel)
            {
                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIShopPanel.m_GoldTextComponent.text =
                    gold.ToString();

                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIShopPanel.m_EmeraldTextComponent.text =
                       emerald.ToString();
            }

            if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIGachaPanel)
            {
                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIGachaPanel.m_GoldTextComponent.text =
                    gold.ToString();

                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIGachaPanel.m_EmeraldTextComponent.text =
                       emerald.ToString();
            }
        }
    }

    private void RcvTutorialProgressResp(byte[] _Data)
    {
        Packet.AdvanceTutorialProgressRes pak = ProtoLoader.deserializeProtoObject<Packet.AdvanceTutorialProgressRes>(_Data);

        if (m_SocketNetManager.RequestTutorialProgressReaction != null)
        {
            // Invoke behaves the same as the direct delegate calls used elsewhere. The reaction is
            // single-shot like the others.
            m_SocketNetManager.RequestTutorialProgressReaction.Invoke(pak);
            m_SocketNetManager.RequestTutorialProgressReaction = null;
        }

    }

    /// <summary>
    /// Same single-shot pattern, calling before clearing, unlike the paged monster, item and map
    /// handlers that follow.
    /// </summary>
    private void RcvPlayerHeroData(byte[] _Data)
    {
        Packet.ReplyUserRoleData pak = ProtoLoader.deserializeProtoObject<Packet.ReplyUserRoleData>(_Data);

        if (m_SocketNetManager.RequestPlayerHeroDataReaction != null)
        {
            m_SocketNetManager.RequestPlayerHeroDataReaction(pak);
            m_SocketNetManager.RequestPlayerHeroDataReaction = null;
        }
    }

    private void RcvPlayerMonsterData(byte[] _Data)
    {
        Packet.ReplyUserPetData pak = ProtoLoader.deserializeProtoObject<Packet.ReplyUserPetData>(_Data);

        if (m_SocketNetManager.RequestPlayerMonsterDataReaction != null)
        {
            // Cleared before the call, so a reaction that asks for the next page keeps its own.
            Action<Packet.ReplyUserPetData> reaction = m_SocketNetManager.RequestPlayerMonsterDataReaction;
            m_SocketNetManager.RequestPlayerMonsterDataReaction = null;
            reaction(pak);
        }
    }

    private void RcvPlayerPropData(byte[] _Data)
    {
        Packet.ReplyUserItemData pak = ProtoLoader.deserializeProtoObject<Packet.ReplyUserItemData>(_Data);
        
        if (m_SocketNetManager.RequestPlayerPropDataReaction != null)
        {
            // Cleared before the call, so a reaction that asks for the next page keeps its own.
            Action<Packet.ReplyUserItemData> reaction = m_SocketNetManager.RequestPlayerPropDataReaction;
            m_SocketNetManager.RequestPlayerPropDataReaction = null;
            reaction(pak);
        }
    }

    private void RcvPlayerMapData(byte[] _Data)
    {
        Packet.ReplyUserMapStageData pak = ProtoLoader.deserializeProtoObject<Packet.ReplyUserMapStageData>(_Data);

        if (m_SocketNetManager.RequestPlayerMapDataReaction != null)
        {
            // Cleared before the call, so a reaction that asks for the next page keeps its own.
            Action<Packet.ReplyUserMapStageData> reaction = m_SocketNetManager.RequestPlayerMapDataReaction;
            m_SocketNetManager.RequestPlayerMapDataReaction = null;
            reaction(pak);
        }
    }

    private void RcvPlayerFriendData(byte[] _Data)
    {
        Packet.ReplyUserFriendData pak = ProtoLoader.deserializeProtoObject<Packet.ReplyUserFriendData>(_Data);

        if (m_SocketNetManager.RequestPlayerFriendDataReaction != null)
        {
            m_SocketNetManager.RequestPlayerFriendDataReaction(pak);
            m_SocketNetManager.RequestPlayerFriendDataReaction = null;
        }
    }

    private void RcvBattleScoreWorldRank(byte[] _Data)
    {
        Packet.ReplyUserRankingData pak = ProtoLoader.deserializeProtoObject<Packet.ReplyUserRankingData>(_Data);

        if (m_SocketNetManager.RequestRankDataReaction != null)
        {
            m_SocketNetManager.RequestRankDataReaction(pak);
            m_SocketNetManager.RequestRankDataReaction = null;
        }
    }

    /// <summary>
    /// Copies gold and both emerald counts into m_RemoteData as well as storing the attribute
    /// record, so both records show the same balances when the reaction runs.
    /// </summary>
    private void RcvPlayerAttributeData(byte[] _Data)
    {
        Packet.ReplyUserAttributeUnit pak = ProtoLoader.deserializeProtoObject<Packet.ReplyUserAttributeUnit>(_Data);

        MonoSingleton<Player>.Instance.m_RemoteAttData = pak.user_attribute;
        MonoSingleton<Player>.Instance.m_RemoteData.account_gold = pak.user_attribute.account_gold;
        MonoSingleton<Player>.Instance.m_RemoteData.account_emerald = pak.user_attribute.account_emerald;
        MonoSingleton<Player>.Instance.m_RemoteData.official_emerald = pak.user_attribute.official_emerald;

        if (m_SocketNetManager.RequestPlayerAttributeDataReaction != null)
        {
            m_SocketNetManager.RequestPlayerAttributeDataReaction(pak);
            m_SocketNetManager.RequestPlayerAttributeDataReaction = null;
        }
    }

    /// <summary>
    /// Room list reply, using the same single-shot pattern as the SNS handlers despite the
    /// different naming.
    /// </summary>
    private void ServerListDataProto(byte[] data)
    {
        Packet.RoomListRes pak = ProtoLoader.deserializeProtoObject<Packet.RoomListRes>(data);

        if (m_SocketNetManager.RequestGameListReaction != null)
        {
            m_SocketNetManager.RequestGameListReaction(pak);
            m_SocketNetManager.RequestGameListReaction = null;
        }
    }

    /// <summary>
    /// Room creation reply, handled with the same single-shot pattern.
    /// </summary>
    private void GameCreateResponseProto(byte[] _Data)
    {
        Packet.RoomOpenRes pak = ProtoLoader.deserializeProtoObject<Packet.RoomOpenRes>(_Data);

        if (m_SocketNetManager.RequestCreateGameReaction != null)
        {
            m_SocketNetManager.RequestCreateGameReaction(pak);
            m_SocketNetManager.RequestCreateGameReaction = null;
        }

    }

    /// <summary>
    /// Keeps EnemyRequestJoinGameReaction after calling it. The same listener handles every later
    /// join notice until other code clears it.
    /// </summary>
    private void PlayerJoinInfoProto(byte[] _Data)
    {
        Packet.RoomJoin pak = ProtoLoader.deserializeProtoObject<Packet.RoomJoin>(_Data);

        if (MonoSingleton<SocketNetManager>.Instance.EnemyRequestJoinGameReaction != null)
        {
            MonoSingleton<SocketNetManager>.Instance.EnemyRequestJoinGameReaction(pak);
        }
    }

    /// <summary>
    /// Passes the join details stored on SocketNetManager as WaitJoinGameInfoData along with the
    /// reply, then clears the reaction.
    /// </summary>
    private void GameJoinResponseProto(byte[] _Data)
    {

        Packet.RoomJoinRes pak = ProtoLoader.deserializeProtoObject<Packet.RoomJoinRes>(_Data);

        if (m_SocketNetManager.JoinGameReaction != null)
        {
            m_SocketNetManager.JoinGameReaction(pak, m_SocketNetManager.WaitJoinGameInfoData);
            m_SocketNetManager.JoinGameReaction = null;
        }

    }

    /// <summary>
    /// Like the join notice, this leave notice keeps its reaction registered after the call.
    /// </summary>
    private void GameLeaveRequestProto(byte[] _Data)
    {
        Packet.RoomLeave pak = ProtoLoader.deserializeProtoObject<Packet.RoomLeave>(_Data);

        if (MonoSingleton<SocketNetManager>.Instance.EnemyRequestLeaveGameReaction != null)
        {
            MonoSingleton<SocketNetManager>.Instance.EnemyRequestLeaveGameReaction(pak);
        }
    }


    //自己主動離開遊戲時收到回應
    private void GameLeaveResponseProto(byte[] _Data)
    {
        Packet.RoomLeaveRes pak = ProtoLoader.deserializeProtoObject<Packet.RoomLeaveRes>(_Data);
    }

    //收到取得遊戲值的回應
    private void GetGameValueRespProto(byte[] _Data)
    {
        // Values are forwarded only on success. A failed reply is dropped without notice, and
        // bead_status is copied into an array for the event.
        Packet.FightingValueRes binResult = ProtoLoader.deserializeProtoObject<Packet.FightingValueRes>(_Data);

        if (binResult.status_code == (int)MsgCode.SUCCESS)
            m_SocketNetManager.SendGetGameValueEvent(binResult.health_point, binResult.action_value,
                                                     binResult.health_point_mate, binResult.action_value_mate, binResult.bead_status.ToArray());
    }

    /// <summary>
    /// A host with a pending start reaction gets the reply through it. In every other case,
    /// including a host whose reaction is already gone, random_value is stored as the start order
    /// and the lobby moves straight into the versus stage.
    /// </summary>
    private void VersusStartResponseProto(byte[] _Data)
    {
        Packet.GameStartRes pak = ProtoLoader.deserializeProtoObject<Packet.GameStartRes>(_Data);

        if (m_SocketNetManager.RequestStartGameReaction != null && m_SocketNetManager.IsGameHost)
        {
            m_SocketNetManager.RequestStartGameReaction(pak);
            m_SocketNetManager.RequestStartGameReaction = null;
        }
        else
        {
            m_SocketNetManager.m_StartOrder = pak.random_value;
            m_LobbyStage.ChangeStageToVersusStage();
        }
    }

    private void GetDiscoverOrbRequestProto(byte[] _Data)
    {
        // Forwards only the bead id from the other side's turn.
        Packet.BeadTurn pak = ProtoLoader.deserializeProtoObject<Packet.BeadTurn>(_Data);

        m_SocketNetManager.SendDiscoverOrbEvent(pak.bead_id);
    }

    //收到翻珠子的回應
    private void GetDiscoverOrbResponseProto(byte[] _Data)
    {
        // The reaction runs for every reply, whatever its status, and is never cleared here. The
        // success event follows it, and only for success codes.
        Packet.BeadTurnRes pak = ProtoLoader.deserializeProtoObject<Packet.BeadTurnRes>(_Data);

        if (m_SocketNetManager.RequestDiscoverOrbReaction != null)
        {
            m_SocketNetManager.RequestDiscoverOrbReaction(pak);
        }

        if (pak.status_code == (int)MsgCode.SUCCESS)
            m_SocketNetManager.SendDiscoverOrbSuccessEvent();

    }

    /// <summary>
    /// Forwards the attack data from the other side unchanged, with no status check.
    /// </summary>
    private void EnemyAttackProto(byte[] _Data)
    {
        Packet.Attack pak = ProtoLoader.deserializeProtoObject<Packet.Attack>(_Data);

        m_SocketNetManager.SendEnemyAttackEvent(pak.attack);

    }

    /// <summary>
    /// Failed replies are dropped. Only a success code triggers the follow-up action.
    /// </summary>
    private void GetAttackResponseProto(byte[] _Data)
    {
        Packet.AttackRes pak = ProtoLoader.deserializeProtoObject<Packet.AttackRes>(_Data);

        if (pak.status_code == (int)MsgCode.SUCCESS)
            m_SocketNetManager.GetAttackEnemyRespAction();
    }


    /// <summary>
    /// Uses the same success-only forwarding as the other battle replies, passing the step id
    /// along.
    /// </summary>
    private void EnemyPhaseResponseProto(byte[] _Data)
    {
        Packet.StepNumberRes pak = ProtoLoader.deserializeProtoObject<Packet.StepNumberRes>(_Data);

        if (pak.status_code == (int)MsgCode.SUCCESS)
            m_SocketNetManager.GetEnemyCurrentPhaseRespAction(pak.step_id);
    }


    /// <summary>
    /// The payload bytes are never read. The arrival of the packet is the signal.
    /// </summary>
    private void EnemyEndRoundProto(byte[] _Data)
    {

        m_SocketNetManager.GetEndRoundAction();


    }

    private void GetEndRoundResponseProto(byte[] _Data)
    {
        Packet.RoundEndRes EndRoundResPak = ProtoLoader.deserializeProtoObject<Packet.RoundEndRes>(_Data);

        if (EndRoundResPak.status_code == (int)MsgCode.SUCCESS)
            m_SocketNetManager.GetEndRoundRespAction();
    }

    private void GetUseItemRequestProto(byte[] _Data)
    {
        Packet.UseItem UseItemResPak = ProtoLoader.deserializeProtoObject<Packet.UseItem>(_Data);

        // Forwards the code, type and amount of the item the other side used, straight from
        // item_data.
        m_SocketNetManager.GetUseItemRequestAction(UseItemResPak.item_data.item_code, UseItemResPak.item_data.item_type, UseItemResPak.item_data.item_amount);
    }

    private void GetUseItemResponseProto(byte[] _Data)
    {
        Packet.UseItemRes UseItemResPak = ProtoLoader.deserializeProtoObject<Packet.UseItemRes>(_Data);

        // On success, the game-side action runs first, then the request reaction, and the player's
        // item list is updated last.
        if (UseItemResPak.status_code == (int)MsgCode.SUCCESS)
        {
            m_SocketNetManager.GetUseItemResponseAction();

            if (m_SocketNetManager.RequestUseItemReaction != null)
            {
                m_SocketNetManager.RequestUseItemReaction(UseItemResPak);
                m_SocketNetManager.RequestUseItemReaction = null;
            }

            //update the prop
            MonoSingleton<Player>.Instance.m_RemoteData.user_item.RemoveAll(x => x.item_code == UseItemResPak.item_data.item_code);
            // The matching item entry is replaced by removing every entry with the same code and
            // appending the reply's entry at the end. A list holding two entries for one code ends
            // with one, placed last.
            MonoSingleton<Player>.Instance.m_RemoteData.user_item.Add(UseItemResPak.item_data);
        }
    }

    private void GetEnemyPhaseIndexProto(byte[] _Data)
    {
        Packet.SendStepNumber SendStepNumberPak = ProtoLoader.deserializeProtoObject<Packet.SendStepNumber>(_Data);

        m_SocketNetManager.SendGetEnemyPhaseEvent(SendStepNumberPak.step_id);
    }

    /// <summary>
    /// Success-only forwarding, like the other step and round replies.
    /// </summary>
    private void GetSendPhaseRespProto(byte[] _Data)
    {
        Packet.SendStepNumberRes SendStepNumberResPak = ProtoLoader.deserializeProtoObject<Packet.SendStepNumberRes>(_Data);

        if (SendStepNumberResPak.status_code == (int)MsgCode.SUCCESS)
            m_SocketNetManager.GetSendPhaseSuccessAction();
    }

    private void GetActiveSkillRequestProto(byte[] _Data)
    {
        Packet.LaunchSkill LaunchSkillPak = ProtoLoader.deserializeProtoObject<Packet.LaunchSkill>(_Data);

        // Only the first entry of skill_id is forwarded, together with the character id.
        m_SocketNetManager.SendGetEnemySkillRequestEvent(LaunchSkillPak.skill_data.character_id, LaunchSkillPak.skill_data.skill_id[0]);
    }

    private void GetActiveSkillResponseProto(byte[] _Data)
    {
        Packet.LaunchSkillRes LaunchSkillResPak = ProtoLoader.deserializeProtoObject<Packet.LaunchSkillRes>(_Data);

        // The acknowledgement and additional_rate are forwarded only when the status is success.
        if (LaunchSkillResPak.status_code == (int)MsgCode.SUCCESS)
            m_SocketNetManager.SendGetSkillResponseEvent(LaunchSkillResPak.launch_ack, (int)LaunchSkillResPak.additional_rate);
    }

    private void GetDiceProto(byte[] _Data)
    {
        Packet.UseDiceRes DicePak = ProtoLoader.deserializeProtoObject<Packet.UseDiceRes>(_Data);
        if (DicePak.status_code == (int)MsgCode.SUCCESS)
        {
            // The first argument passed to the dice event is always 0 here.
            MonoSingleton<SocketNetManager>.Instance.SendOnGetDiceEvent(0, DicePak.dice_number);
        }
    }

    private void GetRequestRatioResponseProto(byte[] _Data)
    {
        Packet.UseRatioRes RatioPak = ProtoLoader.deserializeProtoObject<Packet.UseRatioRes>(_Data);  
        if (RatioPak.status_code == (int)MsgCode.SUCCESS)
            m_SocketNetManager.SeneGetRatioEvent(0, RatioPak.random_value);
    }

    //收到快速戰鬥房間的同意
    private void RcvRequestQuickBattleResp(byte[] _Data)
    {
        // The reaction is kept after this call, which passes the reply and a null start packet.
        // The same reaction is called again with a null reply when the start packet arrives, so it
        // must handle either argument being null.
        Packet.QuickBattleRes pak = ProtoLoader.deserializeProtoObject<Packet.QuickBattleRes>(_Data);

        if (m_SocketNetManager.RequestQuickBattleReaction != null)
        {
            m_SocketNetManager.RequestQuickBattleReaction(pak, null);
        }
    }

    //收到快速戰鬥成功開始的Packet
    private void RcvQuickBattleStartPacket(byte[] _Data)
    {
        // A start packet that arrives outside the QuickBattle lobby phase is ignored before it is
        // deserialized, so its attribute data is not applied either.
        if (MonoSingleton<StageManager>.Instance.m_LobbyStage.m_CurrentPhase != LobbyStage.PhaseList.QuickBattle)
            return;

        Packet.QuickBattleStart pak = ProtoLoader.deserializeProtoObject<Packet.QuickBattleStart>(_Data);

        // Balances are copied into both player records before the reaction runs, as in
        // RcvPlayerAttributeData.
        MonoSingleton<Player>.Instance.m_RemoteAttData = pak.attribute_data;
        MonoSingleton<Player>.Instance.m_RemoteData.account_gold = pak.attribute_data.account_gold;
        MonoSingleton<Player>.Instance.m_RemoteData.account_emerald = pak.attribute_data.account_emerald;
        MonoSingleton<Player>.Instance.m_RemoteData.official_emerald = pak.attribute_data.official_emerald;

        if (m_SocketNetManager.RequestQuickBattleReaction != null)
        {
            // This second call ends the quick battle exchange, so the reaction is cleared here
            // rather than on the first reply.
            m_SocketNetManager.RequestQuickBattleReaction(null, pak);
            m_SocketNetManager.RequestQuickBattleReaction = null;
        }
    }

    /// <summary>
    /// Single-stage replies from here on use the plain single-shot pattern without touching Player.
    /// </summary>
    private void RcvRequestSingleStageResp(byte[] _Data)
    {
        Packet.SinglePlayerStageRes pak = ProtoLoader.deserializeProtoObject<Packet.SinglePlayerStageRes>(_Data);

        if (m_SocketNetManager.RequestSingleStageReaction != null)
        {
            m_SocketNetManager.RequestSingleStageReaction(pak);
            m_SocketNetManager.RequestSingleStageReaction = null;
        }
    }

    private void RcvCheckSingleStageResp(byte[] _Data)
    {
        Packet.CheckSingleStageRes pak = ProtoLoader.deserializeProtoObject<Packet.CheckSingleStageRes>(_Data);

        if (m_SocketNetManager.RequestCheckSingleStageReaction != null)
        {
            m_SocketNetManager.RequestCheckSingleStageReaction(pak);
            m_SocketNetManager.RequestCheckSingleStageReaction = null;
        }
    }

    private void RcvSingleStageListResp(byte[] _Data)
    {
        Packet.ReplySingleStageList pak = ProtoLoader.deserializeProtoObject<Packet.ReplySingleStageList>(_Data);
        if (m_SocketNetManager.RequestSingleStageListReaction != null)
        {
            m_SocketNetManager.RequestSingleStageListReaction(pak);
            m_SocketNetManager.RequestSingleStageListReaction = null;
        }
    }

    private void RcvQuickGameBetData(byte[] _data)
    {
        Packet.ReplyQuickRankTariffList pak = ProtoLoader.deserializeProtoObject<Packet.ReplyQuickRankTariffList>(_data);
        if (m_SocketNetManager.RequestQuickGameBetDataReaction != null)
        {
            m_SocketNetManager.RequestQuickGameBetDataReaction(pak);
            m_SocketNetManager.RequestQuickGameBetDataReaction = null;
        }
    }

    private void RcvRequestSingleStageRewardListResp(byte[] _Data)
    {
        Packet.ReplySingleStageRewardList pak = ProtoLoader.deserializeProtoObject<Packet.ReplySingleStageRewardList>(_Data);

        if (m_SocketNetManager.RequestSingleStageRewardListReaction != null)
        {
            m_SocketNetManager.RequestSingleStageRewardListReaction(pak);
            m_SocketNetManager.RequestSingleStageRewardListReaction = null;
        }
    }

    private void RcvRequestSingleStageRewardResp(byte[] _Data)
    {
        Packet.ReplySingleStageRewardClearance pak = ProtoLoader.deserializeProtoObject<Packet.ReplySingleStageRewardClearance>(_Data);

        // Attributes are replaced before the reaction runs, so any reward is already reflected in
        // Player when it is called.
        MonoSingleton<Player>.Instance.m_RemoteAttData = pak.attribute_data;

        if (m_SocketNetManager.RequestSingleStageRewardReaction != null)
        {
            m_SocketNetManager.RequestSingleStageRewardReaction(pak);
            m_SocketNetManager.RequestSingleStageRewardReaction = null;
        }
    }


    private void RcvRequestBonusStageResp(byte[] _Data)
    {
        // Bonus stage start reply, handled with the plain single-shot pattern.
        Packet.StartBonusStageRes pak = ProtoLoader.deserializeProtoObject < Packet.StartBonusStageRes>(_Data);

        if (m_SocketNetManager.RequestBonusStageReaction != null)
        {
            m_SocketNetManager.RequestBonusStageReaction(pak);
            m_SocketNetManager.RequestBonusStageReaction = null;
        }
        
            
    }

    private void RcvClearBonusStageResp(byte[] _Data)
    {
        Packet.ClearBonusStageRes pak = ProtoLoader.deserializeProtoObject<Packet.ClearBonusStageRes>(_Data);
        // Stores new_attribute_data before the reaction, in the same order as the single-stage
        // reward handler.
        MonoSingleton<Player>.Instance.m_RemoteAttData = pak.new_attribute_data;

        if (m_SocketNetManager.ClearBonusStageRewardReaction != null)
        {
            m_SocketNetManager.ClearBonusStageRewardReaction(pak);
            m_SocketNetManager.ClearBonusStageRewardReaction = null;
        }
    }

    private void RcvAskLeaderboardResp(byte[] _Data)
    {
        Packet.AskLeaderboardRankingRes pak = ProtoLoader.deserializeProtoObject<Packet.AskLeaderboardRankingRes>(_Data);

        // The log line reads the counts of both lists in the reply.
        Debug.Log("Count: " + pak.leaderboard.Count + " " + pak.user_leaderboard.Count); 

        if (m_SocketNetManager.AskLeaderboardRankingReaction != null)
        {
            // Reactions are kept per leaderboard type. The one for this reply's type is called and
            // then removed, leaving reactions for other types waiting.
            m_SocketNetManager.AskLeaderboardRankingReaction[pak.leaderboard_type](pak);
            m_SocketNetManager.AskLeaderboardRankingReaction.Remove(pak.leaderboard_type);
        }
    }


    /// <summary>
    /// The three mail replies use the plain single-shot pattern, each with its own reaction field.
    /// </summary>
    private void RcvRequestMailListResp(byte[] _Data)
    {
        Packet.MessageListRes pak = ProtoLoader.deserializeProtoObject<Packet.MessageListRes>(_Data);

        if (m_SocketNetManager.RequestMailListReaction != null)
        {
            m_SocketNetManager.RequestMailListReaction(pak);
            m_SocketNetManager.RequestMailListReaction = null;
        }
    }

    private void RcvRequestSendMailResp(byte[] _Data)
    {
        Packet.MessageSendRes pak = ProtoLoader.deserializeProtoObject<Packet.MessageSendRes>(_Data);

        if (m_SocketNetManager.RequestSendMailReaction != null)
        {
            m_SocketNetManager.RequestSendMailReaction(pak);
            m_SocketNetManager.RequestSendMailReaction = null;
        }
    }

    private void RcvRequestHandleMailResp(byte[] _Data)
    {
        Packet.MessageActionRes pak = ProtoLoader.deserializeProtoObject<Packet.MessageActionRes>(_Data);

        if (m_SocketNetManager.RequestHandleMailReaction != null)
        {
            m_SocketNetManager.RequestHandleMailReaction(pak);
            m_SocketNetManager.RequestHandleMailReaction = null;
        }
    }

    /// <summary>
    /// The three shop replies use the same single-shot pattern.
    /// </summary>
    private void RcvRequestShopVersionResp(byte[] _Data)
    {
        Packet.ShoppingMallVersionRes pak = ProtoLoader.deserializeProtoObject<Packet.ShoppingMallVersionRes>(_Data);
        if (m_SocketNetManager.RequestShopVerReaction != null)
        {
            m_SocketNetManager.RequestShopVerReaction(pak);
            m_SocketNetManager.RequestShopVerReaction = null;
        }
    }

    private void RcvRequestShopDataResp(byte[] _Data)
    {
        Packet.ProductListRes pak = ProtoLoader.deserializeProtoObject<Packet.ProductListRes>(_Data);

        if (m_SocketNetManager.RequestShopDataReaction != null)
        {
            m_SocketNetManager.RequestShopDataReaction(pak);
            m_SocketNetManager.RequestShopDataReaction = null;
        }
    }

    private void RcvRequestPurchaseProductResp(byte[] _Data)
    {
        Packet.ProductPurchaseRes pak = ProtoLoader.deserializeProtoObject<Packet.ProductPurchaseRes>(_Data);

        if (m_SocketNetManager.RequestPurchaseProductReaction != null)
        {
            m_SocketNetManager.RequestPurchaseProductReaction(pak);
            m_SocketNetManager.RequestPurchaseProductReaction = null;
        }
    }

    private void RcvRequestGachaResp(byte[] _Data)
    {
        Packet.GashaponResponses pak = ProtoLoader.deserializeProtoObject<Packet.GashaponResponses>(_Data);
        // The gacha results are stored on DataCenter before the reaction runs. The reaction also
        // receives WaitGachaData, which is held on SocketNetManager.
        MonoSingleton<DataCenter>.Instance.lastGachaResultList = pak.gashapon_responses;

        if (m_SocketNetManager.RequestGachaReaction != null)
        {
            m_SocketNetManager.RequestGachaReaction(m_SocketNetManager.WaitGachaData, pak);
            m_SocketNetManager.RequestGachaReaction = null;
        }
    }

    private void RcvRequestGachaListResp(byte[] _Data)
    {
        Packet.GashaponMachineListRes pak = ProtoLoader.deserializeProtoObject<Packet.GashaponMachineListRes>(_Data);

        if (m_SocketNetManager.RequestGachaListReaction != null)
        {
            m_SocketNetManager.RequestGachaListReaction(pak);
            m_SocketNetManager.RequestGachaListReaction = null;
        }
    }

    /// <summary>
    /// Harvest reply, using the plain single-shot pattern with no Exec call.
    /// </summary>
    private void RcvRequestHarvestFarmResp(byte[] _Data)
    {
        Packet.FarmingHarvestResponses pak = ProtoLoader.deserializeProtoObject<Packet.FarmingHarvestResponses>(_Data);

        if (m_SocketNetManager.RequestHarvestFarmReaction != null)
        {
            m_SocketNetManager.RequestHarvestFarmReaction(pak);
            m_SocketNetManager.RequestHarvestFarmReaction = null;
        }
    }

    private void RcvRequestUnlockFarmResp(byte[] _Data)
    {
        Packet.FarmingFieldUnlockResponses pak = ProtoLoader.deserializeProtoObject<Packet.FarmingFieldUnlockResponses>(_Data);
        // Exec runs before the reaction, so whatever it changes is already done when the reaction
        // is called.
        pak.Exec();

        if (m_SocketNetManager.RequestUnlockFarmReaction != null)
        {
            m_SocketNetManager.RequestUnlockFarmReaction(pak);
            m_SocketNetManager.RequestUnlockFarmReaction = null;
        }
    }

    //特殊處理，XML 用 MsgCode，普羅是用 Code
    private void RcvCommonErrorMsg(byte[] _Data)
    {
        // A pending login receives the error as a login reply: a new UserLoginRes carrying the
        // error code as status_code, with other fields left at their defaults. Login code
        // therefore sees one reply type for both outcomes, and the reaction is cleared as usual.
        Packet.ClientErrorMessage pak = ProtoLoader.deserializeProtoObject<Packet.ClientErrorMessage>(_Data);

        //排除login事件, 若無其他事件，則採用共通錯誤事件
        if (m_SocketNetManager.RequestLoginReaction != null)
        {
            Packet.UserLoginRes loginResPak = new Packet.UserLoginRes();
            loginResPak.status_code = pak.error_code;
            m_SocketNetManager.RequestLoginReaction(loginResPak);
            m_SocketNetManager.RequestLoginReaction = null;
        }
        else
        {
            // With no pending login, the code goes to CommonErrorMsgAction, which acts only on
            // PassiveLogout.
            CommonErrorMsgAction(pak.error_code);
        }

    }

    private void CommonErrorMsgAction(int errorCode)
    {
        switch (errorCode)
        {
            case (int)MsgCode.PassiveLogout:
                // For PassiveLogout, isForcedToStartPage is set when a lobby stage exists. Any
                // other error code matches no case and is ignored.
                if (MonoSingleton<StageManager>.Instance.m_LobbyStage)
                {
                    MonoSingleton<StageManager>.Instance.m_LobbyStage.isForcedToStartPage = true;
                }
                else if (MonoSingleton<StageManager>.Instance.m_BattleStage)
                {
                    
                }
                break;
        }
    }

    private void RcvRequestRankResp(byte[] _Data)
    {
    }

    private void RcvRequestGameServerAddressResp(byte[] _Data)
    {
        // Ends the server lookup with one of three results passed to the waiting callbacks. It
        // passes 1 when the server answers success and this client's version is at least
        // version_number, 2 when the server answers success but the client is older, and 0 for any
        // other status.
        Packet.AskServerPathRespons pak = ProtoLoader.deserializeProtoObject<Packet.AskServerPathRespons>(_Data);
        // -- 2014/10/21: 伺服器不會挑供 fromPath 與比對版號之字串需要自己處理 --
        string[] strTemp = GameInitializer.Instance.Version.Split('.');
        string strVersionStr = strTemp[0].PadLeft(3, '0') + strTemp[1].PadLeft(3, '0') + strTemp[2].PadLeft(3, '0') + strTemp[3].PadLeft(4, '0');

        //此機制是由於server有多台，若是aws重開時間會免登server的號碼，又會被指到原先的server
        //自行獲取是否為最新版本，32位元的部分所能處理到最大值的部分為到 18XX，故越位也需要考慮在內

        long iVer = 0;
        // If the joined string does not parse, iVer stays 0 and the version check below fails for
        // any positive version_number.
        long.TryParse(strVersionStr, out iVer);
        // The address fields are cleared first, so only the accepted branch leaves them filled.
        m_SocketNetManager.gameServerIP = string.Empty;
        m_SocketNetManager.gameServerPort = string.Empty;

        if (pak.status_code == (int)MsgCode.SUCCESS && iVer >= pak.version_number)
        {
            m_SocketNetManager.gameServerIP = pak.path_host;
            m_SocketNetManager.gameServerPort = pak.path_port.ToString();

            //檢查是否有registerAddress要求進入的event
            if (MonoSingleton<SocketNetManager>.Instance.requestGameServerAddressFinishEvent != null)
            {
                // When another step has registered for the address, it receives 1 and the
                // connection is left to it. Otherwise the manager drops the current connection and
                // connects at once to the returned host and port, using waitEventFinish as the
                // connect callback. requestGameServerAddressFinishEvent is not cleared in any
                // branch, so it stays set for later lookups.
                MonoSingleton<SocketNetManager>.Instance.requestGameServerAddressFinishEvent(1);
            }
            else
            {
                // 先關閉所有連線並斷線。
                m_SocketNetManager.DisconnectFromServer();
                m_SocketNetManager.ConnectToServer(MonoSingleton<SocketNetManager>.Instance.waitEventFinish,
                                               new string[]
                                               {
                                                   pak.path_host,
                                                   pak.path_port.ToString()
                                               }, true);
            }
            


            // node_path is stored only on the accepted branch.
            GameInitializer.Instance.softUpdateNodeID = pak.node_path;
        }
        else if (pak.status_code == (int)MsgCode.SUCCESS )
        {
            //結束登入處理流程。
            m_SocketNetManager.DisconnectFromServer();
            // waitEventFinish receives 2 and is cleared, after the connection has already been
            // dropped. requestGameServerAddressFinishEvent also receives 2 but stays registered.
            if (MonoSingleton<SocketNetManager>.Instance.waitEventFinish != null)
            {
                MonoSingleton<SocketNetManager>.Instance.waitEventFinish(2);
                MonoSingleton<SocketNetManager>.Instance.waitEventFinish = null;
            }
            //是否其他階段的連線請求
            if (MonoSingleton<SocketNetManager>.Instance.requestGameServerAddressFinishEvent != null)
            {
                MonoSingleton<SocketNetManager>.Instance.requestGameServerAddressFinishEvent(2);
            }
        }
        else
        {
            //結束登入處理流程。
            m_SocketNetManager.DisconnectFromServer();
            // Any non-success status follows the same steps as the older-client branch, but passes
            // 0 to both callbacks.
            if (MonoSingleton<SocketNetManager>.Instance.waitEventFinish != null)
            {
                MonoSingleton<SocketNetManager>.Instance.waitEventFinish(0);
                MonoSingleton<SocketNetManager>.Instance.waitEventFinish = null;
            }

            //是否其他階段的連線請求
            if (MonoSingleton<SocketNetManager>.Instance.requestGameServerAddressFinishEvent != null)
            {
                MonoSingleton<SocketNetManager>.Instance.requestGameServerAddressFinishEvent(0);
            }
           
        }
    }

    private void Connect()
    {
    }

}
