using System;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Versus from the lobby: quick match, rooms found by location, the bonus stage; against the stand-in game server.</summary>
public class VersusTests : LoggedInTest
{
    static LobbyStage Lobby { get { return StageManager.Instance.m_LobbyStage; } }
    static UILobby UI { get { return UIManager.Instance.m_UILobby; } }
    static bool At(LobbyStage.PhaseList phase) { return Lobby != null && Lobby.m_CurrentPhase == phase; }
    static bool AtMatchMode() { return At(LobbyStage.PhaseList.SelectMatchMode) && UI.m_UINetworkMatchPanel.gameObject.activeInHierarchy; }
    static bool InRoom() { return At(LobbyStage.PhaseList.MatchRoom) && UI.m_UIMatchRoom.gameObject.activeInHierarchy; }

    static void Click(Component panel, string name)
    {
        Array.Find(panel.GetComponentsInChildren<Button>(), b => b.name == name).onClick.Invoke();
    }

    public override void Dispose()
    {
        base.Dispose();
        Environment.SetEnvironmentVariable("UNITY_LOCATION", null);
    }

    /// <summary>Logs in, taps Versus on the main page, picks the team: the match-mode page with its ticket table.</summary>
    GameServer.Account ToMatchMode()
    {
        GameServer.Account account = ToMainMenu();
        s_NextTap = 0;  // the clock starts again with each test
        VersusFromMainPage();
        return account;
    }

    static void VersusFromMainPage()
    {
        LobbyTests.Tap(UIMainPageButton.PageList.Versus);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.SelectTeam), 20f));
        Click(UI.m_UISelectTeamPanel, "StartButton");
        Assert.True(Host.RunUntil(AtMatchMode, 20f));
    }

    /// <summary>Runs until the lobby has released itself into the given stage.</summary>
    static void EndsIn(StageManager.StageList stage)
    {
        LobbyStage lobby = Lobby;
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_LobbyStage == null, 30f));
        Assert.Equal(stage, lobby.m_NextStage);
    }

    /// <summary>
    /// From the match-mode page: a quick match that nobody else asks for, its tickets paid, played against
    /// the AI to its end; the player's dice outroll the AI's for a win, and for a loss the AI's outroll the
    /// player's, whose last health point is left. Then the result board has played its result (1013).
    /// </summary>
    UIResult PlayTheAI(GameServer.Account account, bool win)
    {
        int rank = account.User.standing_data.battle_rank, gold = account.User.account_gold;
        Click(UI.m_UINetworkMatchPanel, "QuickButton");
        Assert.True(Host.RunUntil(() => SocketNetManager.Instance.IsGameHost, 10f));
        // Nobody else asks: after the search time the AI's team is asked for, and the match starts.
        Assert.True(Host.RunUntil(InRoom, 40f));
        SocketNetManager net = SocketNetManager.Instance;
        Assert.True(net.m_EnemyIsAI);
        Assert.True(net.IsQuickBattle);
        Assert.Equal(1, net.m_StartOrder);
        Assert.NotEqual(0, net.m_EnemyTeam.captain);
        Assert.Equal(gold - GameServer.Tariffs[rank - 1].tickets, account.User.account_gold);
        Assert.Equal(account.User.account_gold, Player.Instance.m_RemoteData.account_gold);
        EndsIn(StageManager.StageList.VersusStage);

        Assert.True(Host.RunUntil(() => InBattle(StagePhaseList.CameraZoomIn), 60f));
        int[] high = { 5, 5, 5, 5, 5, 5 }, low = { 2, 2, 2, 2, 2, 2 };
        Data.GetPlayer().m_DicePoint = win ? high : low;
        Data.GetEnemy().m_DicePoint = win ? low : high;
        if (!win) Data.GetPlayer().m_CurrentHealthPoint = 1;
        Assert.True(Play(null, () => InBattle(StagePhaseList.GameOver), 900f));
        Assert.Equal(win, !Data.GetPlayer().IsDead);
        UIResult result = UIManager.Instance.m_UIBattle.m_UIResult;
        Assert.True(Host.RunUntil(() => result.IsResultPlayEnd() || result.m_RankUp.m_WindowAnimator.GetBool("InOut"), 60f));
        return result;
    }

    [Fact]
    public void QuickMatchWithNobodyElsePlaysTheAIToAPaidResult()
    {
        GameServer.Account account = ToMatchMode();
        int rank = account.User.standing_data.battle_rank;
        Assert.Equal(GameServer.Tariffs[rank - 1].tickets.ToString(), UI.m_UINetworkMatchPanel.m_BetCountTextComponent.text);
        // A player of rank 2 with 140 points (40 of the rank's 100).
        account.User.standing_data.battle_rank = rank = 2;
        account.User.standing_data.battle_experience = 140;
        // Its last win before the bonus stage opens.
        account.User.bonus_stage_opening_info.player_win_times = GameServer.BonusWins - 1;

        // The match is won, its result (1013) recorded and paid.
        int gold = account.User.account_gold - GameServer.Tariffs[rank - 1].tickets;
        UIResult result = PlayTheAI(account, true);
        Assert.True(result.IsResultPlayEnd());
        Assert.Equal(1, account.User.standing_data.win_timers);
        Assert.Equal(gold + 2 * GameServer.Tariffs[rank - 1].tickets, account.User.account_gold);
        Assert.Equal("+10", result.m_VersusAddPointText.text);
        Assert.Equal("50/100", result.m_VersusPointText.text);
        Assert.True(Host.RunUntil(() => { Host.Click(); return At(LobbyStage.PhaseList.SelectTeam); }, 60f));
        Assert.True(account.User.bonus_stage_opening_info.isOpenBonusStage && Player.Instance.m_isOpenBonusStage);
        NoErrors();
    }

    [Fact]
    public void AWinPastTheRanksEndOpensTheRankUpWindowAndMovesTheRank()
    {
        GameServer.Account account = ToMatchMode();
        // A player of rank 1, 5 points below the 100 where rank 2 begins.
        account.User.standing_data.battle_experience = 95;
        UIResult result = PlayTheAI(account, true);

        // The board waits on the rank-up window: 1 -> 2, a rank more, more gifts a day and more gold from the coin tree.
        UIRankUp window = result.m_RankUp;
        Assert.False(result.IsResultPlayEnd());
        Assert.True(window.m_WindowAnimator.GetBool("InOut"));
        Assert.Equal("1", window.m_OldRankText.text);
        Assert.Equal("2", window.m_NewRankText.text);
        Dictionary<string, string> texts = LanguageParser.LoadLangXML("/Other/X00003.xml");
        UIRankUpMessageBar[] bars = window.m_MessageGridTransform.GetComponentsInChildren<UIRankUpMessageBar>();
        Assert.Equal(new[] { texts["Message_1300007"] + "1", texts["Message_1300004"], texts["Message_1300003"] }, bars.Select(b => b.m_MessageText.text));
        TariffUnit one = GameServer.Tariffs[0], two = GameServer.Tariffs[1];
        Assert.Equal(new[] { one.friend_present.ToString(), two.friend_present.ToString() }, new[] { bars[1].m_OldValueText.text, bars[1].m_NewValueText.text });
        Assert.Equal(new[] { one.gold_farm.ToString(), two.gold_farm.ToString() }, new[] { bars[2].m_OldValueText.text, bars[2].m_NewValueText.text });

        // A tap closes it: the board reads rank 2 with the 5 points above its 100, and goes on to the team select.
        Host.Click();
        Assert.True(Host.RunUntil(() => result.IsResultPlayEnd(), 60f));
        Assert.False(window.m_WindowAnimator.GetBool("InOut"));
        Assert.Equal("2", result.m_VersusRankText.text);
        Assert.Equal("5/100", result.m_VersusPointText.text);
        Assert.True(Host.RunUntil(() => { Host.Click(); return At(LobbyStage.PhaseList.SelectTeam); }, 60f));
        Assert.Equal(2, account.User.standing_data.battle_rank);
        Assert.Equal(two.friend_present, account.User.present_limit);
        Assert.Equal(2, Player.Instance.m_RemoteAttData.battle_rank);
        Assert.Equal(two.friend_present, Player.Instance.m_RemoteAttData.present_limit);

        // The main page reads rank 2, and the next match asks rank 2's tickets.
        Host.RunFor(1f);
        Host.PressKey(KeyCode.Escape);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.MainMenu), 20f));
        Assert.Equal("2", UI.m_UIMainPanel.m_PlayerRankTextComponent.text);
        VersusFromMainPage();
        Assert.Equal(two.tickets.ToString(), UI.m_UINetworkMatchPanel.m_BetCountTextComponent.text);
        NoErrors();
    }

    [Fact]
    public void ALossAtTheRanksEndMovesNothing()
    {
        GameServer.Account account = ToMatchMode();
        account.User.standing_data.battle_experience = 95;
        UIResult result = PlayTheAI(account, false);
        Assert.True(result.IsResultPlayEnd());
        Assert.Empty(result.m_RankUp.m_MessageGridTransform.GetComponentsInChildren<UIRankUpMessageBar>());
        Assert.True(Host.RunUntil(() => { Host.Click(); return At(LobbyStage.PhaseList.SelectTeam); }, 60f));
        Assert.Equal(1, account.User.standing_data.total_timers);
        Assert.Equal(95, account.User.standing_data.battle_experience);
        Assert.Equal(1, account.User.standing_data.battle_rank);
        Assert.Equal(GameServer.PresentLimit, account.User.present_limit);
        Assert.Equal(1, Player.Instance.m_RemoteAttData.battle_rank);
        NoErrors();
    }

    [Fact]
    public void QuickMatchPairsTwoAskingAndACancelledSearchIsNotPaired()
    {
        GameServer.Account account = ToMatchMode();
        Click(UI.m_UINetworkMatchPanel, "QuickButton");
        Assert.True(Host.RunUntil(() => SocketNetManager.Instance.IsGameHost, 10f));
        // Cancelled: the server drops the wait (2037), so the next one asking opens a room of its own.
        UIManager.Instance.m_UILoading.m_SmallLoadingButtonComponent.onClick.Invoke();
        Assert.True(Host.RunUntil(AtMatchMode, 10f));
        using (var peer = new VersusPeer(m_Server, "peer"))
        {
            Assert.Equal(2102, peer.Ask(2101, new QuickBattle { player_name = "Peer", sns_id = "-", team_data = Player.Instance.m_LocalData.m_CurrentTeam }).Item1);

            // Now this client asks second: it is paired with the peer as the guest.
            Click(UI.m_UINetworkMatchPanel, "QuickButton");
            Assert.True(Host.RunUntil(InRoom, 20f));
            SocketNetManager net = SocketNetManager.Instance;
            Assert.False(net.IsGameHost);
            Assert.False(net.m_EnemyIsAI);
            Assert.Equal("Peer", net.m_EnemyName);
            Assert.Equal(0, net.m_StartOrder);
            var start = ProtoLoader.deserializeProtoObject<QuickBattleStart>(peer.Read(2103));
            Assert.Equal(1, start.status_code);
            Assert.Equal(net.m_CurrentGameID, start.room_id);
            Assert.Equal(Player.Instance.GetPlayerName(), start.player_name);
        }
        EndsIn(StageManager.StageList.VersusStage);
        NoErrors();
    }

    [Fact]
    public void ARoomIsListedJoinedLeftAndStarted()
    {
        Environment.SetEnvironmentVariable("UNITY_LOCATION", "25.03,121.56");
        ToMatchMode();
        using (var peer = new VersusPeer(m_Server, "host"))
        {
            // Another player's room, a few kilometres away.
            var opened = ProtoLoader.deserializeProtoObject<RoomOpenRes>(peer.Ask(2003, new RoomOpen
            {
                room_name = "Host's room", latitude = 25.0, longitude = 121.5, sns_id = "-", team_data = Player.Instance.m_LocalData.m_CurrentTeam,
            }).Item2);
            Click(UI.m_UINetworkMatchPanel, "JoinButton");
            Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.BrowseGameList), 20f));
            Assert.True(Host.RunUntil(() => UI.m_UIGameListPanel.GetComponentsInChildren<UIGameInfoBtn>().Length == 1, 5f));
            UIGameInfoBtn listed = UI.m_UIGameListPanel.GetComponentInChildren<UIGameInfoBtn>();
            Assert.Equal((int)opened.room_id, listed.m_GameInfoData.id);
            Assert.Equal(7, listed.m_GameInfoData.distance);

            listed.m_ButtonComponent.onClick.Invoke();
            Assert.True(Host.RunUntil(InRoom, 20f));
            Assert.Equal("Host's room", UI.m_UIMatchRoom.m_EnemyNameTextComponent.text);
            Assert.Equal((int)opened.room_id, ProtoLoader.deserializeProtoObject<RoomJoin>(peer.Read(2005)).room_id);

            // Left: the host is told, and the room can be joined again.
            Click(UI.m_UIMatchRoom, "BackButton");
            Assert.True(Host.RunUntil(AtMatchMode, 20f));
            Assert.Equal(opened.room_id, ProtoLoader.deserializeProtoObject<RoomLeave>(peer.Read(2007)).room_id);
            Click(UI.m_UINetworkMatchPanel, "JoinButton");
            Assert.True(Host.RunUntil(() => UI.m_UIGameListPanel.GetComponentsInChildren<UIGameInfoBtn>().Length == 1, 20f));
            UI.m_UIGameListPanel.GetComponentInChildren<UIGameInfoBtn>().m_ButtonComponent.onClick.Invoke();
            Assert.True(Host.RunUntil(InRoom, 20f));
            peer.Read(2005);

            // The host starts: the joiner is told its start order and goes to the versus stage.
            var started = ProtoLoader.deserializeProtoObject<GameStartRes>(peer.Ask(2015, new GameStart { room_id = opened.room_id }).Item2);
            Assert.Equal(1, started.status_code);
            EndsIn(StageManager.StageList.VersusStage);
            Assert.Equal(1 - started.random_value, SocketNetManager.Instance.m_StartOrder);
        }
        NoErrors();
    }

    [Fact]
    public void ARoomOpenedHereIsJoinedAndStartedByItsHost()
    {
        Environment.SetEnvironmentVariable("UNITY_LOCATION", "25.03,121.56");
        ToMatchMode();
        Click(UI.m_UINetworkMatchPanel, "CreateButton");
        Assert.True(Host.RunUntil(InRoom, 20f));
        SocketNetManager net = SocketNetManager.Instance;
        Assert.True(net.IsGameHost);
        using (var peer = new VersusPeer(m_Server, "guest"))
        {
            var list = ProtoLoader.deserializeProtoObject<RoomListRes>(peer.Ask(2001, new RoomList { latitude = 25.03, longitude = 121.56 }).Item2);
            Packet.room room = Assert.Single(list.room_data);
            Assert.Equal(net.m_CurrentGameID, room.id);
            Assert.Equal(Player.Instance.m_LocalData.m_CurrentTeam.captain, room.captain);

            var join = new RoomJoin { room_id = room.id, player_name = "Guest", sns_id = "-", country = "TW", team_data = Player.Instance.m_LocalData.m_CurrentTeam, standing_data = new RankData { battle_rank = 2 } };
            Assert.Equal(1, ProtoLoader.deserializeProtoObject<RoomJoinRes>(peer.Ask(2005, join).Item2).status_code);
            Assert.True(Host.RunUntil(() => UI.m_UIMatchRoom.m_EnemyNameTextComponent.text == "Guest", 10f));
            // Once the countdown has run out the host starts the game (2015); both are told the start order.
            LobbyStage lobby = Lobby;
            Assert.True(Host.RunUntil(() => Lobby == null, 30f));
            Assert.Equal(StageManager.StageList.VersusStage, lobby.m_NextStage);
            var started = ProtoLoader.deserializeProtoObject<GameStartRes>(peer.Read(2016));
            Assert.Equal(1 - started.random_value, net.m_StartOrder);
        }
        NoErrors();
    }

    [Fact]
    public void WithoutALocationNoRoomIsOpened()
    {
        ToMatchMode();
        Click(UI.m_UINetworkMatchPanel, "CreateButton");
        Assert.True(Host.RunUntil(() => UIManager.Instance.m_UILoading.m_MsgTextComponent.text == LanguageParser.GetText("ConnectFail02"), 10f));
        Assert.True(At(LobbyStage.PhaseList.SelectMatchMode));
        NoErrors();
    }

    [Fact]
    public void TheBonusStageStartsAndIsCleared()
    {
        GameServer.Account account = ToMatchMode();
        Assert.False(UI.m_UINetworkMatchPanel.m_BonusButtonObj.activeSelf);
        // Enough versus wins open the bonus stage.
        account.User.bonus_stage_opening_info.isOpenBonusStage = true;
        UI.m_UINetworkMatchPanel.gameObject.SetActive(false);
        Player.Instance.m_isOpenBonusStage = true;
        UI.m_UINetworkMatchPanel.gameObject.SetActive(true);
        Assert.True(UI.m_UINetworkMatchPanel.m_BonusButtonObj.activeSelf);

        Click(UI.m_UINetworkMatchPanel, "BonusButton");
        EndsIn(StageManager.StageList.SingleStage);
        Assert.Equal("0002", Player.Instance.m_CurrentPlayingStage);
        Assert.Equal(3, DataCenter.Instance.m_BonusStageRewardList.Count);
        Assert.Equal(account.BonusStage, Player.Instance.m_BonusStageID);

        // The clear as the result sends it: the rewards collected, taken from the stage's list.
        ClearBonusStageRes cleared = null;
        var collected = DataCenter.Instance.m_BonusStageRewardList.Where(r => r.reward_type == 2).ToList();
        SocketNetManager.Instance.ClearBonusStage(Player.Instance.m_BonusStageID, collected, res => cleared = res);
        Assert.True(Host.RunUntil(() => cleared != null, 10f));
        Assert.Equal(1, cleared.status_code);
        Assert.Equal(GameServer.StartGold + 400, account.User.account_gold);
        Assert.Equal(account.User.account_gold, Player.Instance.m_RemoteAttData.account_gold);
        Assert.False(account.User.bonus_stage_opening_info.isOpenBonusStage);

        // A second clear of the same stage gives nothing.
        cleared = null;
        SocketNetManager.Instance.ClearBonusStage(Player.Instance.m_BonusStageID, collected, res => cleared = res);
        Assert.True(Host.RunUntil(() => cleared != null, 10f));
        Assert.Equal(0, cleared.status_code);
        Assert.Equal(GameServer.StartGold + 400, account.User.account_gold);
    }

    static StageData Data { get { return StageManager.Instance.m_StageData; } }
    static bool InBattle(StagePhaseList phase) { return StageManager.Instance.m_BattleStage != null && Data != null && Data.GetCurrentPhase() == phase; }

    /// <summary>
    /// Quick match: this client asks first (the host), the peer second; both in the versus stage. The peer
    /// then plays the other side: the phases this client announces it announces too, the flips this client
    /// makes it makes on its own board (sending them back), and in its turns it flips one matching pair and
    /// ends its round. This client's own flips are matching pairs, as the player makes them.
    /// </summary>
    BattlePeer ToNetworkBattle(out GameServer.Account account)
    {
        account = ToMatchMode();
        Click(UI.m_UINetworkMatchPanel, "QuickButton");
        Assert.True(Host.RunUntil(() => SocketNetManager.Instance.IsGameHost, 10f));
        var peer = new BattlePeer(m_Server);
        var start = ProtoLoader.deserializeProtoObject<QuickBattleStart>(peer.Ask(2101, new QuickBattle { player_name = "Peer", sns_id = "-", team_data = Player.Instance.m_LocalData.m_CurrentTeam }).Item2);
        peer.Room = start.room_id;
        EndsIn(StageManager.StageList.VersusStage);
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_BattleStage != null && Data != null, 20f));
        Assert.True(StageManager.Instance.m_BattleEventProc.IsUseNetwork());
        return peer;
    }

    /// <summary>The player's flip as BattleStage's PlayerTurnStart takes a tap on a covered orb.</summary>
    static float s_NextTap;
    static void PlayerTaps()
    {
        StageData data = Data;
        if (data == null || data.GetCurrentPhase() != StagePhaseList.PlayerTurnStart || !data.IsPlayerTurn() || !data.CanTurnOrbFlag()
            || data.IsItemShow() || data.IsInPause() || data.GetPlayer().m_PlayerCurrentSelectOrb.Count >= 2 || Time.time < s_NextTap) return;
        OrbSE orb = BattlePeer.Pick(data.GetPlayer().m_PlayerCurrentSelectOrb);
        if (orb == null) return;
        s_NextTap = Time.time + 0.2f;
        data.GetPlayer().SelectOrb(orb);
        data.AddSendOrb(orb.m_OrbID);
    }

    /// <summary>Runs the battle, this client's taps and the peer's answers, until the condition holds.</summary>
    static bool Play(BattlePeer peer, Func<bool> until, float seconds)
    {
        return Host.RunUntil(() => { if (peer != null) peer.Play(); PlayerTaps(); return until(); }, seconds);
    }

    [Fact]
    public void NetworkBattleSyncsPhasesAndRelaysFlipsBothWaysToItsResult()
    {
        GameServer.Account account;
        using (BattlePeer peer = ToNetworkBattle(out account))
        {
            // The phases are announced and answered up to the first turn; then this client's pairs hit the
            // peer's side and the peer's pairs, relayed, are flipped on this client's board and hit its side,
            // until one side falls.
            Assert.True(Play(peer, () => InBattle(StagePhaseList.GameOver), 600f), peer.Trace);
            Assert.True(peer.Phases >= 8 && peer.Echoed >= 2 && peer.Flips >= 2, peer.Trace);
            PlayerCharacter player = Data.GetPlayer(), enemy = Data.GetEnemy();
            Assert.True(player.m_CurrentHealthPoint < player.m_CalcPlayerInfo.maxHealthPoint, peer.Trace);
            Assert.True(enemy.m_CurrentHealthPoint < enemy.m_CalcPlayerInfo.maxHealthPoint, peer.Trace);
            Assert.True(StageManager.Instance.m_BattleEventProc.IsUseNetwork(), peer.Trace);
            bool won = !player.IsDead;  // as GameOverPhaseUpdate decides it
            int gold = account.User.account_gold;

            // The result board sends the result (1013); a tap on it leaves for the team select.
            Assert.True(Host.RunUntil(() => { peer.Play(); Host.Click(); return At(LobbyStage.PhaseList.SelectTeam); }, 60f), peer.Trace);
            Assert.Equal(1, account.User.standing_data.total_timers);
            Assert.Equal(won ? 1 : 0, account.User.standing_data.win_timers);
            Assert.Equal(won ? gold + 2 * GameServer.Tariffs[account.User.standing_data.battle_rank - 1].tickets : gold, account.User.account_gold);
            Assert.Equal(account.User.account_gold, Player.Instance.m_RemoteAttData.account_gold);
        }
        NoErrors();
    }

    [Fact]
    public void ALostNetworkMatchWithNothingGainedGoesBackToTheTeamSelect()
    {
        GameServer.Account account;
        using (BattlePeer peer = ToNetworkBattle(out account))
        {
            // A player with no experience, at its last health point: the peer's first pair ends the match.
            Assert.True(Play(peer, () => InBattle(StagePhaseList.PlayerTurnStart), 300f), peer.Trace);
            Data.GetPlayer().m_CurrentHealthPoint = 1;
            Assert.True(Play(peer, () => InBattle(StagePhaseList.GameOver), 600f), peer.Trace);
            Assert.True(Data.GetPlayer().IsDead, peer.Trace);
            Assert.True(Host.RunUntil(() => { peer.Play(); Host.Click(); return At(LobbyStage.PhaseList.SelectTeam); }, 60f), peer.Trace);
            Assert.Equal(0, account.User.standing_data.battle_experience);
            Assert.Equal(1, account.User.standing_data.total_timers);
        }
        NoErrors();
    }

    [Fact]
    public void APeerLostMidBattleIsPlayedByTheAI()
    {
        GameServer.Account account;
        BattlePeer peer = ToNetworkBattle(out account);
        Assert.True(Play(peer, () => Data.IsEnemyTurn() && InBattle(StagePhaseList.PlayerTurnStart), 300f), peer.Trace);
        // The other side is gone in its own turn: after the wait runs out the local AI plays the enemy.
        peer.Dispose();
        PlayerCharacter enemy = Data.GetEnemy();
        int points = enemy.m_CurrentActionPoint;
        Assert.True(Play(null, () => !StageManager.Instance.m_BattleEventProc.IsUseNetwork(), 60f));
        Assert.True(StageManager.Instance.IsLostConnect());
        Assert.True(Play(null, () => enemy.m_CurrentActionPoint < points || Data.IsPlayerTurn(), 60f));
        Assert.True(enemy.m_CurrentActionPoint < points);
    }

    /// <summary>A second player on the stand-in game server: its own connection, logged in, speaking frames.</summary>
    class VersusPeer : IDisposable
    {
        readonly System.Net.Sockets.TcpClient m_Tcp;

        public VersusPeer(GameServer server, string token)
        {
            server.Create(token, token).User.account_country = "TW";
            m_Tcp = new System.Net.Sockets.TcpClient("127.0.0.1", server.Port) { NoDelay = true };
            Ask(1001, new UserLogin { user_access_token = token });
        }

        public Tuple<int, byte[]> Ask<T>(int id, T message)
        {
            Send(id, message);
            return Next();
        }

        public void Send<T>(int id, T message) { m_Tcp.GetStream().Write(GameServer.Frame(id, message)); }

        public bool Available { get { return m_Tcp.Available >= 6; } }

        /// <summary>The next frame (its id and body), running the game's frames while it comes.</summary>
        public Tuple<int, byte[]> Next()
        {
            Assert.True(Host.RunUntil(() => m_Tcp.Available >= 6, 10f));
            byte[] head = new byte[6];
            m_Tcp.GetStream().ReadExactly(head);
            byte[] body = new byte[(head[0] << 8 | head[1]) - 4];
            m_Tcp.GetStream().ReadExactly(body);
            return Tuple.Create(head[2] << 24 | head[3] << 16 | head[4] << 8 | head[5], body);
        }

        /// <summary>The body of the next frame of the given id, passing over others.</summary>
        public byte[] Read(int id)
        {
            for (Tuple<int, byte[]> f = Next(); ; f = Next())
                if (f.Item1 == id) return f.Item2;
        }

        public void Dispose() { m_Tcp.Close(); }
    }

    /// <summary>The other side of a network battle, speaking the frames as the other client would.</summary>
    sealed class BattlePeer : VersusPeer
    {
        public long Room;
        public int Phases, Flips, Echoed;
        public string Trace = "";
        readonly List<int> m_Sent = new List<int>();

        public BattlePeer(GameServer server) : base(server, "peer") { }

        /// <summary>A covered orb: one matching the first picked when one is picked.</summary>
        public static OrbSE Pick(List<OrbSE> picked)
        {
            OrbSE[] orbs = Data.GetOrbManager().m_OrbAry;
            return Array.Find(orbs, o => o.CurrentState == OrbSE.OrbStateList.Covered && !picked.Contains(o) && (picked.Count == 0 || o.OrbType == picked[0].OrbType));
        }

        /// <summary>One frame of the other side: answers what came, and plays its own turn.</summary>
        public void Play()
        {
            while (Available)
            {
                Tuple<int, byte[]> f = Next();
                if (f.Item1 == 2023)
                {
                    // The phase the other side announces is announced back once this side is there too.
                    // The dice's throw (18) only while the turn is decided: in a turn only its side throws.
                    int step = ProtoLoader.deserializeProtoObject<SendStepNumber>(f.Item2).step_id;
                    if (step == 18 && Data != null && Data.GetCurrentPhase() != StagePhaseList.WaitDecideTurn) continue;
                    Send(2023, new SendStepNumber { room_id = Room, step_id = step });
                    Phases++;
                    Trace += " " + (StagePhaseList)step;
                }
                else if (f.Item1 == 2017)
                {
                    // A flip: this side's own coming back, or the other side's, made here and sent back.
                    int orb = ProtoLoader.deserializeProtoObject<BeadTurn>(f.Item2).bead_id;
                    if (!m_Sent.Remove(orb))
                    {
                        Send(2017, new BeadTurn { room_id = Room, bead_id = orb });
                        Echoed++;
                    }
                    Trace += " flip" + orb;
                }
                else if (f.Item1 == 2025) Trace += " end";
            }
            StageData data = Data;
            if (data == null || StageManager.Instance.m_BattleStage == null || data.GetEnemy() == null) return;
            string now = data.GetCurrentPhase() + (data.IsPlayerTurn() ? "P" : "E") + data.GetActivePlayer().m_CurrentActionPoint + "[" + data.GetPlayer().m_CurrentHealthPoint + "," + data.GetEnemy().m_CurrentHealthPoint + "]";
            if (StageManager.Instance.IsLostConnect()) now += " lost";
            if (now != m_Last) Trace += " |" + (m_Last = now);
            if (Trace.Length > 3000) Trace = Trace.Substring(Trace.Length - 2000);
            if (data.IsPlayerTurn()) { m_Rolled = false; m_Turn = 0; return; }
            PlayerCharacter enemy = data.GetEnemy();
            if (data.GetCurrentPhase() == StagePhaseList.WaitChangeTurn && !m_Rolled)
            {
                // Its turn's dice, as the side whose turn it is asks for them.
                var dice = new dice();
                dice.dice_value.AddRange(new[] { 1, 2, 3, 4, 5, 6 });
                Send(2029, new UseDice { room_id = Room, dice_data = dice });
                // and its throw, as its dice shake sends it (18).
                Send(2023, new SendStepNumber { room_id = Room, step_id = 18 });
                m_Rolled = true;
            }
            // A new board after its last pair: its turn goes on with the points left.
            if (data.GetCurrentPhase() == StagePhaseList.SetOrbs) m_Turn = 0;
            if (data.GetCurrentPhase() != StagePhaseList.PlayerTurnStart || m_Sent.Count > 0 || m_Turn > 2) return;
            // Its turn: one matching pair (when it has the points for one), then the round's end (also when
            // the pair was the board's last, and flips are off).
            int picked = enemy.m_PlayerCurrentSelectOrb.Count;
            if (picked == m_Turn && (m_Turn == 1 || m_Turn == 0 && enemy.m_CurrentActionPoint > 1))
            {
                if (!data.CanTurnOrbFlag()) return;
                OrbSE orb = Pick(enemy.m_PlayerCurrentSelectOrb);
                if (orb == null) return;
                m_Sent.Add(orb.m_OrbID);
                Send(2017, new BeadTurn { room_id = Room, bead_id = orb.m_OrbID });
                Flips++;
                m_Turn++;
            }
            else if (picked == 0 && m_Turn != 1)
            {
                Send(2025, new RoundEnd { room_id = Room });
                Trace += " END";
                m_Turn = 3;
            }
        }
        /// <summary>The peer's flips this turn (3: its round ended).</summary>
        int m_Turn;
        bool m_Rolled;
        string m_Last;
    }
}
