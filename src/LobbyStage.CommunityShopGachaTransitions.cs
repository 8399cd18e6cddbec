/*
 * Moves the lobby between the main menu, mail, community, shop and gacha screens, putting server
 * requests in front of most moves. Each request arms a Unity Invoke timer under a method name. The
 * reply handler acts only while that timer is still pending. It cancels the timer, then either
 * sends the next request under a fresh timer or records m_NextPhase and enters an end phase.
 * Timeouts and failures show the connection-failure text, often after dropping the connection.
 * Community entry chains Facebook friends, server friend append and sync, then a friend reward,
 * with a Facebook binding path for unbound players; shop entry downloads products only on a
 * version change; gacha draws are followed by a paged pet sync and an item sync before the result
 * show.
 */
using Packet;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class LobbyStage : MonoBehaviour
{
    /// <summary>
    /// Handles a mail-list request that ran out of time: hides the small loading indicator, drops
    /// the connection, leaves the main menu with MailLoad recorded as the next phase, then shows
    /// the connection-failure text.
    /// </summary>
    private void RequestMailListTimeoutAction()
    {
        this.m_UILoading.HideSmallLoading();
        this.m_SocketNetManager.DisconnectFromServer();
        this.m_NextPhase = LobbyStage.PhaseList.MailLoad;
        this.ChangePhase(LobbyStage.PhaseList.MainMenuEnd, false, false);
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    public void ChangePhaseToMainMenuFromMail()
    {
        // The destination goes into m_NextPhase and the stage enters the end phase of the screen
        // being left; most transitions in this file use this pair.
        this.m_NextPhase = LobbyStage.PhaseList.MainMenuLoad;
        this.ChangePhase(LobbyStage.PhaseList.MailEnd, false, false);
    }

    public void ChangePhaseToCommunityFromMainMenu()
    {
        // Acts only while the main menu is the current phase, so a call from any other phase does
        // nothing.
        if (this.m_CurrentPhase != LobbyStage.PhaseList.MainMenu)
        {
            return;
        }
        // A bound Facebook account starts the friend chain; otherwise the player is asked to bind
        // first, and answering yes runs BindFacebook.
        if (this.m_Player.m_LocalData.m_IsBind)
        {
            this.m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);
            // This one timer name guards the Facebook friends, append-friends and friend-sync
            // requests in turn; each reply cancels it and re-arms it before the next request.
            base.Invoke("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
            this.m_SocketNetManager.m_FacebookAgent.RequestUserFriends(new Action<bool, List<DataCenter.FriendData>>(this.RequestFacebookDataReaction));
        }
        else
        {
            this.m_UILoading.ShowCheckMsg(LanguageParser.GetText("NoFBMessage"), false, null, null, new System.Action(this.BindFacebook), null, false, "Yes", "No");
        }
    }

    private void RequestFacebookDataReaction(bool _IsSuccess, List<DataCenter.FriendData> _FriendData)
    {
        // IsInvoking is false once the timer has fired or been cancelled, so a reply arriving
        // after the timeout is ignored.
        if (base.IsInvoking("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction"))
        {
            base.CancelInvoke("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction");
            if (_IsSuccess)
            {
                // Re-armed before the append request so that step gets its own full timeout.
                base.Invoke("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
                // The Facebook friend list stored here is read later both for the count check and
                // for matching server records.
                this.m_DataCenter.m_FriendDataList = _FriendData;
                this.m_SocketNetManager.RequestAppendFriends(_FriendData, new Action<AppendFriendsRes>(this.RequestAppendFriendDataReaction));
            }
            else
            {
                this.ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction();
            }
        }
    }

    private void RequestAppendFriendDataReaction(AppendFriendsRes _REspPak)
    {
        if (base.IsInvoking("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction"))
        {
            base.CancelInvoke("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction");
            // Status 1 is the only success value checked; anything else ends in the shared failure
            // action.
            if (_REspPak.status_code == 1)
            {
                MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.SelectFriend);
                // With no Facebook friends the server sync is skipped and the chain goes straight
                // to the reward request, which arms its own timer.
                if (this.m_DataCenter.m_FriendDataList.Count > 0)
                {
                    base.Invoke("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
                    this.m_SocketNetManager.RequestSyncPlayerFriendData(new Action<ReplyUserFriendData>(this.RequestFriendDataReaction));
                }
                else
                {
                    this.RequestFriendRewardData();
                }
            }
            else
            {
                this.ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction();
            }
        }
    }

    private void RequestFriendDataReaction(ReplyUserFriendData _RespPak)
    {
        if (base.IsInvoking("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction"))
        {
            base.CancelInvoke("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction");
            if (_RespPak.header_base.status_code == 1)
            {
                // Each server record is attached to the friend in the singleton DataCenter list
                // whose m_SNSID equals friend_access_id. Find takes only the first match. Records
                // with no match are skipped, and friends with no record keep whatever
                // m_BindOZServerData they had.
                using (List<UserFriend>.Enumerator enumerator = _RespPak.user_friend.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        UserFriend tmpUserFriendData = enumerator.Current;
                        DataCenter.FriendData obj = MonoSingleton<DataCenter>.Instance.m_FriendDataList.Find((DataCenter.FriendData x) => x.m_SNSID == tmpUserFriendData.friend_access_id);
                        if (obj != null)
                        {
                            obj.m_BindOZServerData = tmpUserFriendData;
                        }
                    }
                }

                this.RequestFriendRewardData();
            }
            else
            {
                // This failure path hides the indicator and shows the message but keeps the
                // connection open, unlike the shared failure action.
                this.m_UILoading.HideSmallLoading();
                this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }

    private void ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction()
    {
        // Cancelling first lets this run either as the fired timer or as a direct call from a
        // reply handler; a still-pending timer cannot then fire a second failure message.
        if (base.IsInvoking("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction"))
        {
            base.CancelInvoke("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction");
        }
        this.m_SocketNetManager.DisconnectFromServer();
        this.m_UILoading.HideSmallLoading();
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    private void RequestFriendRewardData()
    {
        // Uses its own timer name, so RequestFriendRewardDataReaction checks this timer rather
        // than the friend-chain one; the request carries only the socket manager's player id.
        base.Invoke("RequestFriendRewardDataTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        TakeFriendClaimRewardRequest takeFriendClaimRewardRequest = new TakeFriendClaimRewardRequest();
        takeFriendClaimRewardRequest.user_sid = this.m_SocketNetManager.m_PlayerID;
        this.m_SocketNetManager.RequestSendPak<TakeFriendClaimRewardRequest>(takeFriendClaimRewardRequest, new Action<object>(this.RequestFriendRewardDataReaction), false);
    }

    private void RequestFriendRewardDataReaction(object _RespPakObj)
    {
        if (base.IsInvoking("RequestFriendRewardDataTimeoutAction"))
        {
            base.CancelInvoke("RequestFriendRewardDataTimeoutAction");
            this.m_UILoading.HideSmallLoading();
            TakeFriendClaimRewardResponses takeFriendClaimRewardResponses;
            try
            {
                // The as cast yields null instead of throwing for a null or differently typed
                // reply; the null check below turns either case into a response with status 0,
                // which takes the failure branch.
                takeFriendClaimRewardResponses = (_RespPakObj as TakeFriendClaimRewardResponses);
            }
            catch
            {
                takeFriendClaimRewardResponses = new TakeFriendClaimRewardResponses();
                takeFriendClaimRewardResponses.status_code = 0;
            }
            if (takeFriendClaimRewardResponses == null)
            {
                takeFriendClaimRewardResponses = new TakeFriendClaimRewardResponses();
                takeFriendClaimRewardResponses.status_code = 0;
            }
            if (takeFriendClaimRewardResponses.status_code == 1)
            {
                // On success the reward reply is kept in the DataCenter cache and the lobby leaves
                // the main menu with CommunityLoad as the next phase.
                this.m_DataCenter.TakeFriendClaimRewardResponsesCache = takeFriendClaimRewardResponses;
                this.m_NextPhase = LobbyStage.PhaseList.CommunityLoad;
                this.ChangePhase(LobbyStage.PhaseList.MainMenuEnd, true, true);
            }
            else
            {
                this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }

    private void RequestFriendRewardDataTimeoutAction()
    {
        this.m_UILoading.HideSmallLoading();
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        this.m_SocketNetManager.DisconnectFromServer();
    }

    private void BindFacebook()
    {
        // Closes the bind prompt before the Facebook login starts; no timer guards the login or
        // user-name requests, only the later server bind call.
        this.m_UILoading.HideCheckMsg();
        this.m_SocketNetManager.m_FacebookAgent.LoginFacebook(new Action<bool>(this.RequestLoginReaction));
    }

    private void RequestLoginReaction(bool _IsSuccess)
    {
        if (_IsSuccess)
        {
            this.m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);
            this.m_SocketNetManager.m_FacebookAgent.RequestUserName(new Action<bool, string>(this.RequestUserNameReaction));
        }
        else
        {
            this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        }
    }

    private void RequestUserNameReaction(bool _IsSuccess, string _NameString)
    {
        if (_IsSuccess)
        {
            // The timer is armed only once the Facebook name has arrived, so it covers just the
            // server bind request.
            base.Invoke("BindFacebookTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
            this.m_SocketNetManager.RequestBindSNS(1, this.m_SocketNetManager.m_FacebookAgent.m_UserID, this.m_SocketNetManager.m_FacebookAgent.m_UserRegenID, _NameString, new Action<UserAccessBindRes>(this.BindSNSReaction));
        }
        else
        {
            this.m_UILoading.HideSmallLoading();
            this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        }
    }

    private void BindSNSReaction(UserAccessBindRes _RespPak)
    {
        if (base.IsInvoking("BindFacebookTimeoutAction"))
        {
            base.CancelInvoke("BindFacebookTimeoutAction");
            this.m_UILoading.HideSmallLoading();
            // Status 1 stores the binding in the local save and saves it, then reports the event
            // through the tracking controller and the Facebook agent; both buttons of the success
            // dialog go to the start page.
            if (_RespPak.status_code == 1)
            {
                this.m_Player.m_LocalData.m_IsBind = true;
                this.m_Player.m_LocalData.m_FacebookMail = this.m_SocketNetManager.m_FacebookAgent.m_UserRegenID;
                this.m_Player.m_LocalData.m_FacebookID = this.m_SocketNetManager.m_FacebookAgent.m_UserID;
                MonoSingleton<Player>.Instance.SavePlayerLocalSaveData();
                MonoSingleton<PartyTrackController>.Instance.SendEvent(PartyTrackEvent.FBBindingComplete);
                this.m_SocketNetManager.m_FacebookAgent.AppEvent_FBBindingSuccess();
                this.m_UILoading.ShowCheckMsg(LanguageParser.GetText("FBConnectSuccess"), false, null, null, new System.Action(MonoSingleton<StageManager>.Instance.m_LobbyStage.GoToStartPage), new System.Action(MonoSingleton<StageManager>.Instance.m_LobbyStage.GoToStartPage), false, "Yes", "No");
                return;
            }
            // Status -37 asks for confirmation with FBConnectCheck, with AgreeBindAction as the
            // yes action; any other status ends after the indicator is hidden, with no message.
            if (_RespPak.status_code == -37)
            {
                this.m_UILoading.ShowCheckMsg(LanguageParser.GetText("FBConnectCheck"), true, null, null, new System.Action(this.AgreeBindAction), null, false, "Yes", "No");
            }
        }
    }

    private void AgreeBindAction()
    {
        this.m_UILoading.HideCheckMsg();
        // The local save is reset before the bind fields are written, so the binding is all that
        // is kept from this step; the connection is then dropped and the success dialog leads to
        // the start page.
        this.m_Player.ResetPlayerLocalSaveData();
        this.m_Player.m_LocalData.m_IsBind = true;
        this.m_Player.m_LocalData.m_FacebookMail = this.m_SocketNetManager.m_FacebookAgent.m_UserRegenID;
        this.m_Player.m_LocalData.m_FacebookID = this.m_SocketNetManager.m_FacebookAgent.m_UserID;
        MonoSingleton<Player>.Instance.SavePlayerLocalSaveData();
        this.m_SocketNetManager.DisconnectFromServer();
        this.m_UILoading.ShowCheckMsg(LanguageParser.GetText("FBConnectSuccess"), false, null, null, new System.Action(MonoSingleton<StageManager>.Instance.m_LobbyStage.GoToStartPage), null, false, "Yes", "No");
    }

    private void BindFacebookTimeoutAction()
    {
        this.m_UILoading.HideSmallLoading();
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        this.m_SocketNetManager.DisconnectFromServer();
    }

    public void ChangePhaseToMainMenuFromCommunity()
    {
        this.m_NextPhase = LobbyStage.PhaseList.MainMenuLoad;
        this.ChangePhase(LobbyStage.PhaseList.CommunityEnd, true, true);
    }

    public void ChangePhaseToShopFromMainMenu()
    {
        this.m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);
        // The version request is guarded by RequestShopVersionTimeoutAction; a later product
        // download gets a separate timer.
        base.Invoke("RequestShopVersionTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        this.m_SocketNetManager.RequestShopVersion(new Action<ShoppingMallVersionRes>(this.RequestShopVerReaction));
    }

    private void RequestShopVerReaction(ShoppingMallVersionRes _RespPak)
    {
        if (base.IsInvoking("RequestShopVersionTimeoutAction"))
        {
            base.CancelInvoke("RequestShopVersionTimeoutAction");
            if (_RespPak.status_code == 1)
            {
                // Equal local and server versions mean the cached product list is reused and the
                // shop opens without downloading.
                if (this.m_DataCenter.m_LocalShopVersion == _RespPak.version_id)
                {
                    this.m_UILoading.HideSmallLoading();
                    this.m_NextPhase = LobbyStage.PhaseList.ShopLoad;
                    this.ChangePhase(LobbyStage.PhaseList.MainMenuEnd, true, true);
                    return;
                }
                base.Invoke("RequestShopDataTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
                // The server version is only recorded here. It is copied to m_LocalShopVersion
                // after the product list is rebuilt, so a failed or timed-out download leaves the
                // local version unchanged and the next visit downloads again.
                this.m_DataCenter.m_ServerShopVersion = _RespPak.version_id;
                this.m_SocketNetManager.RequestShopData(new Action<ProductListRes>(this.RequestShopDataReaction));
                return;
            }
            else
            {
                this.m_UILoading.HideSmallLoading();
                this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }

    /// <summary>
    /// Unlike the timeout action, this failure handler leaves the connection open.
    /// </summary>
    private void RequestShopVersionFailureAction()
    {
        this.m_UILoading.HideSmallLoading();
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    private void RequestShopVersionTimeoutAction()
    {
        this.m_SocketNetManager.DisconnectFromServer();
        this.m_UILoading.HideSmallLoading();
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    private void RequestShopDataReaction(ProductListRes _RespPak)
    {
        if (base.IsInvoking("RequestShopDataTimeoutAction"))
        {
            base.CancelInvoke("RequestShopDataTimeoutAction");
            this.m_UILoading.HideSmallLoading();
            if (_RespPak.status_code == 1)
            {
                // The list is rebuilt from scratch on each successful download.
                this.m_DataCenter.m_ProductList.Clear();
                // Products with belong 0 or less become top-level entries sorted by sequence; for
                // example sid 5 with sequence 2 and sid 3 with sequence 1 give the order 3, 5.
                using (IEnumerator<product> enumerator = Enumerable.OrderBy<product, int>(Enumerable.Where<product>(_RespPak.product, (product x) => x.belong <= 0), (product y) => y.sequence).GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        product tmpMainProductData = enumerator.Current;
                        this.m_DataCenter.m_ProductList.Add(new DataCenter.ProductData
                        {
                            m_MainProduct = tmpMainProductData
                        });
                    }
                }
                // Products with belong above 0 are added, in sequence order, to every top-level
                // entry whose product_sid equals belong. With the list above, a product with
                // belong 5 goes into the m_BelongProduct of sid 5, and one whose belong matches no
                // entry is dropped. This pass searches m_ProductList, so it must follow the first.
                using (IEnumerator<product> enumerator2 = Enumerable.OrderBy<product, int>(Enumerable.Where<product>(_RespPak.product, (product x) => x.belong > 0), (product y) => y.sequence).GetEnumerator())
                {
                    while (enumerator2.MoveNext())
                    {
                        product tmpIncomeProductData = enumerator2.Current;
                        Enumerable.ToList<DataCenter.ProductData>(Enumerable.Where<DataCenter.ProductData>(this.m_DataCenter.m_ProductList, (DataCenter.ProductData x) => x.m_MainProduct.product_sid == tmpIncomeProductData.belong)).ForEach(delegate (DataCenter.ProductData y)
                        {
                            y.m_BelongProduct.Add(tmpIncomeProductData);
                        });
                    }
                }
                this.m_DataCenter.m_LocalShopVersion = this.m_DataCenter.m_ServerShopVersion;
                this.m_NextPhase = LobbyStage.PhaseList.ShopLoad;
                this.ChangePhase(LobbyStage.PhaseList.MainMenuEnd, true, true);
                return;
            }
            else
            {
                this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }

    private void RequestShopDataTimeoutAction()
    {
        this.m_SocketNetManager.DisconnectFromServer();
        this.m_UILoading.HideSmallLoading();
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    public void ChangePhaseToMainMenuFromShop()
    {
        this.m_NextPhase = LobbyStage.PhaseList.MainMenuLoad;
        this.ChangePhase(LobbyStage.PhaseList.ShopEnd, true, true);
    }

    public void ChangePhaseToGachaShowFromShop()
    {
        this.m_NextPhase = LobbyStage.PhaseList.GachaShowLoad;
        this.ChangePhase(LobbyStage.PhaseList.ShopEnd, true, true);
    }


    public void ChangePhaseToGachaFromMainMenu()
    {
        this.m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);
        this.m_SocketNetManager.RequestGachaList(new Action<GashaponMachineListRes>(this.RequestGachaListReaction));
        base.Invoke("RequestGachaListTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
    }

    private void RequestGachaListReaction(GashaponMachineListRes _GachaListRespPak)
    {
        if (base.IsInvoking("RequestGachaListTimeoutAction"))
        {
            base.CancelInvoke("RequestGachaListTimeoutAction");
            this.m_UILoading.HideSmallLoading();
            if (_GachaListRespPak.status_code == 1)
            {
                MonoSingleton<PartyTrackController>.Instance.m_GameFlowEvent.SendFlowEvent(GameFlowEvent.SelectGetCha);
                // The reply replaces DataCenter's gacha list; RequestGachaStart later falls back
                // to its first entry.
                this.m_DataCenter.m_GachaDataList = _GachaListRespPak.gashapon_machine;
                this.m_NextPhase = LobbyStage.PhaseList.GachaLoad;
                this.ChangePhase(LobbyStage.PhaseList.MainMenuEnd, true, true);
                return;
            }
            else if (MonoSingleton<Player>.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressGachaStart)
            {
                this.m_SocketNetManager.DisconnectFromServer();
                this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, new System.Action(this.GoToStartPage), null);
            }
            else
            {
                this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }

    private void RequestGachaListTimeoutAction()
    {
        this.m_SocketNetManager.DisconnectFromServer();
        this.m_UILoading.HideSmallLoading();
        // Same tutorial split as a failed reply: at TutorialProgressGachaStart the message returns
        // to the start page.
        if (MonoSingleton<Player>.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressGachaStart)
        {
            this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, new System.Action(this.GoToStartPage), null);
            return;
        }
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    public void ChangePhaseToGachaShowFromGacha(GashaponMachine _GachaData = null, int _GachaCount = 0)
    {
        // The chosen machine and count wait in fields because RequestGachaStart runs one second
        // later through Invoke, which passes no arguments.
        this.m_GachaData = _GachaData;
        this.m_GachaCount = _GachaCount;
        this.m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);
        base.Invoke("RequestGachaStart", 1f);
    }


    public void ChangePhaseToMainMenuFromGacha()
    {
        this.m_NextPhase = LobbyStage.PhaseList.MainMenuLoad;
        this.ChangePhase(LobbyStage.PhaseList.GachaEnd, true, true);
    }


    public void RequestGachaStart()
    {
        base.Invoke("RequestGachaTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        // A null machine with count 0, the defaults, draws once from the first machine in
        // m_GachaDataList, so that list must hold at least one entry; any other combination uses
        // the stored fields as they are.
        if (this.m_GachaData == null && this.m_GachaCount == 0)
        {
            this.m_SocketNetManager.RequestGacha(MonoSingleton<DataCenter>.Instance.m_GachaDataList[0], 1, new Action<GashaponMachine, GashaponResponses>(this.RequestGachaReaction));
            return;
        }
        this.m_SocketNetManager.RequestGacha(this.m_GachaData, this.m_GachaCount, new Action<GashaponMachine, GashaponResponses>(this.RequestGachaReaction));
    }

    private void RequestGachaReaction(GashaponMachine _GachaData, GashaponResponses _GachaResp)
    {
        if (base.IsInvoking("RequestGachaTimeoutAction"))
        {
            base.CancelInvoke("RequestGachaTimeoutAction");
            // The stored draw is cleared on any reply that arrives in time, success or not.
            this.m_GachaData = null;
            this.m_GachaCount = 0;
            if (_GachaResp.status_code == 1)
            {
                // Integer division turns the machine code into a type index: 400001 / 100000 is 4,
                // minus 1 gives 3; a code below 100000 gives -1.
                this.m_LobbySceneRoot.m_GachaShowPanel.m_LastGachaType = (UIGacha.GachaTypeList)(_GachaData.machine_code / 100000 - 1);
                // The same draw results go to both the multiple-character window and the show
                // panel.
                this.m_UILobby.m_UIGetMultipleCharacterWindow.lastGachaResultList = _GachaResp.gashapon_responses;
                this.m_LobbySceneRoot.m_GachaShowPanel.lastGachaResultList = _GachaResp.gashapon_responses;
                if (this.m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressGachaStart)
                {
                    // Indexes the first result, so it needs at least one entry; only that result's
                    // gashapon_code is kept as the tutorial character.
                    this.m_Player.m_TutorialGachaCharacter = _GachaResp.gashapon_responses[0].gashapon_code;
                }
                // Currencies 1, 2 and 4 each start the paged pet sync from index 1, which leads on
                // to the item sync and the phase change; currency 4 also marks the window as a
                // free draw. Any other currency starts no sync, and nothing in this method then
                // changes the phase.
                switch (_GachaData.machine_currency)
                {
                    case 1:
                        this.SyncFundAndMonster(1);
                        break;
                    case 2:
                        this.SyncFundAndMonster(1);
                        break;
                    case 4:
                        this.SyncFundAndMonster(1);
                        this.m_UIManager.m_UILobby.m_UIGetMultipleCharacterWindow.m_isFreeGacha = true;
                        break;
                }
                // Only phases 0 to 5 are copied into tutorial progress; a value such as -1 leaves
                // progress unchanged.
                if (_GachaResp.new_tutorial_phase >= 0 && _GachaResp.new_tutorial_phase <= 5)
                {
                    this.m_Player.m_TutorialProgress = (TutorialProgress)_GachaResp.new_tutorial_phase;
                }
                // Checked after that update, so a reply that completes the tutorial does not set
                // the flag.
                if (this.m_Player.m_TutorialProgress != TutorialProgress.TutorialProgressComplete)
                {
                    this.m_Player.m_GachaTutorial = true;
                }
            }
            else
            {
                // The timer was already cancelled above, so invoking the timeout action one second
                // later runs it as the failure handler: disconnect, message and end of the gacha
                // flow.
                base.Invoke("RequestGachaTimeoutAction", 1f);
            }
        }
    }

    /// <summary>
    /// Collects pet pages across the SyncFundAndMonster and SyncFundAndMonsterReaction chain; it is
    /// cleared only when a chain starts at index 1 and is read when the final page arrives.
    /// </summary>
    private List<UserPet> m_SyncPetList = new List<UserPet>();

    private void SyncFundAndMonster(int _DataStart)
    {
        // This requests 10 pets per page, covering indices _DataStart to _DataStart + 9 inclusive;
        // for example, start 1 covers 1 to 10 and start 11 covers 11 to 20. The pages are kept
        // until the last one.
        if (_DataStart == 1)
        {
            this.m_SyncPetList.Clear();
        }
        this.m_SocketNetManager.RequestPlayerMonsterData(10, _DataStart, _DataStart + 9, new Action<ReplyUserPetData>(this.SyncFundAndMonsterReaction));
    }

    private void SyncFundAndMonsterReaction(ReplyUserPetData _RespPak)
    {
        this.m_SyncPetList.AddRange(_RespPak.user_pet);
        if (_RespPak.header_base.status_code == 2)
        {
            // Status 2 means more pages follow; the next page starts after the header's end index,
            // for example end 10 gives start 11. The page has already been added above, whatever
            // the status.
            this.SyncFundAndMonster(_RespPak.header_base.end + 1);
            return;
        }
        // Statuses 1 and 4 finish the chain; any other status stops it with no further request,
        // message or phase change.
        if (_RespPak.header_base.status_code == 1 || _RespPak.header_base.status_code == 4)
        {
            // Updated only while the free gacha status is above 0. entertain_days packs two 16-bit
            // values, the low half being the status and the high half the remaining times; for
            // example 196609 is 3 × 65536 + 1, giving status 1 and 3 remaining times.
            if (this.m_Player.m_FreeGachaStatus > 0)
            {
                int num = _RespPak.attribute_data.entertain_days;
                int freeGachaStatus = num & 65535;
                int freeGachaRemainTimes = num >> 16;
                this.m_Player.m_FreeGachaStatus = freeGachaStatus;
                this.m_Player.m_FreeGachaRemainTimes = freeGachaRemainTimes;
                Transform transform = this.m_UILobby.m_UIGachaPanel.m_GachaListGrid.transform;
                // Only the first grid entry whose machine code is 400001 gets the new
                // remaining-times text.
                foreach (Transform transform2 in transform)
                {
                    UIGacha component = transform2.GetComponent<UIGacha>();
                    if (component.m_GachaData.machine_code == 400001)
                    {
                        component.GachaRemainTimeTextComponent.text = this.m_Player.m_FreeGachaRemainTimes.ToString();
                        break;
                    }
                }
            }
            // The current pets are copied before the list is replaced, so new arrivals can be
            // found by comparing against the old set.
            List<UserPet> list = new List<UserPet>();
            for (int i = 0; i < this.m_Player.m_RemoteData.user_pet.Count; i++)
            {
                list.Add(this.m_Player.m_RemoteData.user_pet[i]);
            }
            this.m_Player.m_RemoteData.user_pet.Clear();
            this.m_Player.m_RemoteData.user_pet.AddRange(this.m_SyncPetList);
            for (int j = 0; j < this.m_Player.m_RemoteData.user_pet.Count; j++)
            {
                // A pet code is new when it was not in the old list and is not already in
                // m_NewCharacterIDList; if that list is null nothing is recorded. For example, old
                // codes 1 and 2 with synced codes 1, 2 and 7 add only 7.
                if (!list.Exists((UserPet x) => x.pet_code == this.m_Player.m_RemoteData.user_pet[j].pet_code) && this.m_Player.m_LocalData.m_NewCharacterIDList != null && !this.m_Player.m_LocalData.m_NewCharacterIDList.Exists((int x) => x == this.m_Player.m_RemoteData.user_pet[j].pet_code))
                {
                    this.m_Player.m_LocalData.m_NewCharacterIDList.Add(this.m_Player.m_RemoteData.user_pet[j].pet_code);
                }
            }
            this.m_Player.CheckUserPets();
            // The item sync starts only after the pet list is replaced; its reply decides the
            // phase change.
            this.SyncFundAndProp();
        }
    }

    private void SyncFundAndProp()
    {
        this.m_SocketNetManager.RequestSyncPlayerPropData(new Action<ReplyUserItemData>(this.SyncFundAndPropReaction), 0, null);
    }

    private void SyncFundAndPropReaction(ReplyUserItemData _respPak)
    {
        if (_respPak.header_base.status_code == 1)
        {
            // On success the next phase is the gacha show. A first draw from the Gacha phase
            // leaves through GachaEnd and a repeat draw from GachaShowEndA through GachaShowEndB,
            // each one second later; in any other phase only m_NextPhase changes.
            this.m_NextPhase = LobbyStage.PhaseList.GachaShowLoad;
            if (this.m_CurrentPhase == LobbyStage.PhaseList.Gacha)
            {
                base.Invoke("ChangePhaseToGachaEnd", 1f);
                return;
            }
            if (this.m_CurrentPhase == LobbyStage.PhaseList.GachaShowEndA)
            {
                base.Invoke("ChangePhaseToGachaEndB", 1f);
                return;
            }
        }
        else
        {
            // Failures here, from either a first or a repeat draw, go through
            // RequestGachaTimeoutAction one second later.
            base.Invoke("RequestGachaTimeoutAction", 1f);
        }
    }

    /// <summary>
    /// Serves both as the gacha request timer and as the delayed failure handler for draw and
    /// item-sync errors. The message passes true where most failure messages here pass false, and
    /// m_isInGachaFlow is cleared in both the tutorial and the normal case.
    /// </summary>
    private void RequestGachaTimeoutAction()
    {
        this.m_SocketNetManager.DisconnectFromServer();
        this.m_UILoading.HideSmallLoading();
        if (this.m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressGachaStart)
        {
            this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), true, new System.Action(this.TutorialGoToStartPageAction), null);
        }
        else
        {
            this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), true, null, null);
        }
        this.m_UIManager.m_UILobby.m_UIGachaPanel.m_isInGachaFlow = false;
    }

    public void ChangePhaseToGachaShowEndAFromGachaShowB()
    {
        // Moves to GachaShowEndA only from GachaShowB; from any other phase the call does nothing.
        if (this.m_CurrentPhase == LobbyStage.PhaseList.GachaShowB)
        {
            this.ChangePhase(LobbyStage.PhaseList.GachaShowEndA, true, false);
        }
    }

    public void GachaShowEnd()
    {
        this.ChangePhaseToGachaFromGachaShow();
    }

    public void ChangePhaseToGachaFromGachaShow()
    {
        // Refreshes the machine list before returning to the gacha screen;
        // RefreshGachaListReaction handles the reply under its own timer.
        this.m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);
        base.Invoke("ChangePhaseToGachaFromGachaShowTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        this.m_SocketNetManager.RequestGachaList(new Action<GashaponMachineListRes>(this.RefreshGachaListReaction));
    }

    private void RefreshGachaListReaction(GashaponMachineListRes _GachaListRespPak)
    {
        if (base.IsInvoking("ChangePhaseToGachaFromGachaShowTimeoutAction"))
        {
            base.CancelInvoke("ChangePhaseToGachaFromGachaShowTimeoutAction");
            this.m_UILoading.HideSmallLoading();
            // Both outcomes leave through GachaShowEndB; only the next phase differs, GachaLoad on
            // success and MainMenuLoad with a failure message otherwise.
            if (_GachaListRespPak.status_code == 1)
            {
                this.m_DataCenter.m_GachaDataList = _GachaListRespPak.gashapon_machine;
                this.m_NextPhase = LobbyStage.PhaseList.GachaLoad;
                this.ChangePhase(LobbyStage.PhaseList.GachaShowEndB, true, true);
                return;
            }
            this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            this.m_NextPhase = LobbyStage.PhaseList.MainMenuLoad;
            this.ChangePhase(LobbyStage.PhaseList.GachaShowEndB, true, true);
        }
    }

    private void ChangePhaseToGachaFromGachaShowTimeoutAction()
    {
        // On timeout the page animator gets its Out trigger and the show ends toward the main
        // menu, without dropping the connection or showing a message.
        this.m_UIChangePageAnimator.SetTrigger("Out");
        this.m_UILoading.HideSmallLoading();
        this.m_NextPhase = LobbyStage.PhaseList.MainMenuLoad;
        this.ChangePhase(LobbyStage.PhaseList.GachaShowEndB, true, true);
    }

    public void ChangePhaseToGachaShowFromGachaShow(int _GachaCount)
    {
        // Only the count is stored; the machine comes from the socket manager's WaitGachaData when
        // RequestGachaAgain runs one second later.
        this.m_GachaCount = _GachaCount;
        this.m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);
        base.Invoke("RequestGachaAgain", 1f);
    }

    public void RequestGachaAgain()
    {
        base.Invoke("ChangePhaseToGachaShowFromGachaShowTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        this.m_SocketNetManager.RequestGacha(this.m_SocketNetManager.WaitGachaData, this.m_GachaCount, new Action<GashaponMachine, GashaponResponses>(this.ChangePhaseToGachaShowFromGachaShowReaction));
    }

    public void ChangePhaseToGachaShowFromGachaShowReaction(GashaponMachine _GachaData, GashaponResponses _GachaResp)
    {
        if (base.IsInvoking("ChangePhaseToGachaShowFromGachaShowTimeoutAction"))
        {
            base.CancelInvoke("ChangePhaseToGachaShowFromGachaShowTimeoutAction");
            // The count is cleared on any reply that arrives in time.
            this.m_GachaCount = 0;
            if (_GachaResp.status_code == 1)
            {
                this.m_LobbySceneRoot.m_GachaShowPanel.m_LastGachaType = (UIGacha.GachaTypeList)(_GachaData.machine_code / 100000 - 1);
                // A repeat draw clears the show panel's result list rather than assigning new
                // results, and it sets neither the window's list nor the tutorial character.
                this.m_LobbySceneRoot.m_GachaShowPanel.lastGachaResultList.Clear();
                // Currencies 1, 2 and 4 start the sync, as on the first draw.
                switch (_GachaData.machine_currency)
                {
                    case 1:
                        this.SyncFundAndMonster(1);
                        break;
                    case 2:
                        this.SyncFundAndMonster(1);
                        break;
                    case 4:
                        this.SyncFundAndMonster(1);
                        break;
                }
            }
            else
            {
                // As with the first draw, the timer is already cancelled, so this runs the timeout
                // action one second later as the failure handler.
                base.Invoke("ChangePhaseToGachaShowFromGachaShowTimeoutAction", 1f);
            }
        }
    }

    public void ChangePhaseToGachaShowFromGachaShowTimeoutAction()
    {
        this.m_UILoading.HideSmallLoading();
        this.m_SocketNetManager.DisconnectFromServer();
        // The message callback, GoToMainPage, ends the show with MainMenuLoad as the next phase.
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), true, new System.Action(this.GoToMainPage), null);
    }

    private void GoToMainPage()
    {
        this.m_NextPhase = LobbyStage.PhaseList.MainMenuLoad;
        this.ChangePhase(LobbyStage.PhaseList.GachaShowEndB, true, true);
    }

    public void ChangePhaseToGachaEnd()
    {
        // Called through Invoke from SyncFundAndPropReaction, which has already set m_NextPhase;
        // this only hides the indicator and enters the end phase.
        this.m_UILoading.HideSmallLoading();
        this.ChangePhase(LobbyStage.PhaseList.GachaEnd, true, true);
    }

    public void ChangePhaseToGachaEndB()
    {
        this.m_UILoading.HideSmallLoading();
        this.ChangePhase(LobbyStage.PhaseList.GachaShowEndB, true, true);
    }

    public void ChangePhaseToMainManuFromGacha()
    {
        // Does the same as ChangePhaseToMainMenuFromGacha.
        this.m_NextPhase = LobbyStage.PhaseList.MainMenuLoad;
        this.ChangePhase(LobbyStage.PhaseList.GachaEnd, true, true);
    }
}
