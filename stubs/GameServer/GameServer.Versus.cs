// The stand-in game server's answers for versus: the quick-match ticket table (2207), the quick match
// (2101: the first to ask waits in a room of its own, the next one asking is paired with it and both
// get the start 2103; 2104 gives the waiting player an AI team instead; 2037 ends the wait), the bonus
// stage (2301 start, 2303 clear) and the rooms found by location (2003 open, 2001 list, 2005 join,
// 2007 leave, 2015 start), the network battle between the two of a room (each side's phase 2023, flip 2017,
// attack 2019, round end 2025 and item 2027 answered to the sender and passed on to the other side; dice
// 2029 and ratios 2033 drawn here and given to both sides alike) and its result (1013, moving the rank
// that a win's experience passes). Each reply is computed from the request and the accounts' own state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Packet;

public partial class GameServer
{
    /// <summary>
    /// The quick-match ranks: rank r pays 100*r gold in tickets, plays 16 orbs, holds the battle experience
    /// from (r-1)*100 to r*100-1, and lets the account send PresentLimit+r-1 gifts a day and harvest
    /// TreeGold+100*(r-1) gold from its coin tree.
    /// </summary>
    public static readonly TariffUnit[] Tariffs = Enumerable.Range(1, 5).Select(r => new TariffUnit
    {
        rank = r, bead_size = 16, tickets = 100 * r, lower_limit = (r - 1) * 100, upper_limit = r * 100 - 1,
        friend_present = PresentLimit + r - 1, gold_farm = TreeGold + 100 * (r - 1),
    }).ToArray();
    /// <summary>The versus wins that open the bonus stage.</summary>
    public const int BonusWins = 3;
    /// <summary>The bonus stage's rewards: gold (type 2) and emerald (type 16).</summary>
    static readonly UserReward[] BonusRewards =
    {
        new UserReward { reward_type = 2, reward_code = 600000, reward_amount = 100 },
        new UserReward { reward_type = 2, reward_code = 600000, reward_amount = 300 },
        new UserReward { reward_type = 16, reward_code = 700000, reward_amount = 1 },
    };

    public partial class Account
    {
        /// <summary>The bonus stage started and not yet cleared (0: none).</summary>
        public int BonusStage;
    }

    class Waiting { public Client Client; public QuickBattle Ask; public int Room; }
    class Room { public int Id; public Client Host, Guest; public RoomOpen Open; public RoomJoin Join; public HashSet<Account> Reported = new HashSet<Account>(); }

    Waiting m_Waiting;
    readonly Dictionary<int, Room> m_Rooms = new Dictionary<int, Room>();

    bool Connected(Client c)
    {
        lock (m_Clients) return m_Clients.Contains(c) && c.Account != null;
    }

    /// <summary>Answers a versus request; false if the packet is not one of versus'.</summary>
    bool AnswerVersus(Client c, int id, byte[] body)
    {
        switch (id)
        {
            case 2207:
            {
                var reply = new ReplyQuickRankTariffList { status_code = (int)MsgCode.SUCCESS };
                reply.tariff_list.AddRange(Tariffs);
                c.Send(2208, reply);
                return true;
            }
            case 2101: QuickMatch(c, ProtoLoader.deserializeProtoObject<QuickBattle>(body)); return true;
            case 2104:
            {
                AskQuickBattleTeam ask = ProtoLoader.deserializeProtoObject<AskQuickBattleTeam>(body);
                Waiting w;
                lock (m_Rooms)
                {
                    w = m_Waiting;
                    if (w == null || w.Client != c || w.Room != ask.room_id) return true;
                    m_Waiting = null;
                    // The room is held, never listed, with no second player: its result (1013) is taken as any other.
                    m_Rooms[w.Room] = new Room { Id = w.Room, Host = c };
                }
                // The AI plays one of the starting teams under a name of its own.
                PlayerInitialData.PlayerIniTeam t = m_Start.IniTeamList[w.Room % m_Start.IniTeamList.Count];
                var team = new team
                {
                    captain = IDConverter.GetNumericID(t.m_CharacterIDAry[0]), item_code = Code(t.m_ItemID),
                    dice_code = Code(t.m_DiceID), bead_code = Code(t.m_OrbID),
                };
                team.pet_list.AddRange(t.m_CharacterIDAry.Skip(1).Select(p => new UserPet { pet_code = IDConverter.GetNumericID(p), pet_level = 1 }));
                QuickStart(c, 2, w.Room, new QuickBattle { player_name = "AI " + w.Room, sns_id = "-", team_data = team }, "TW");
                return true;
            }
            case 2037:
            {
                CloseBattleRoom ask = ProtoLoader.deserializeProtoObject<CloseBattleRoom>(body);
                lock (m_Rooms) if (m_Waiting != null && m_Waiting.Client == c && m_Waiting.Room == ask.room_id) m_Waiting = null;
                c.Send(2038, new CloseBattleRoomRes { status_code = (int)MsgCode.SUCCESS });
                return true;
            }
            case 2301:
            {
                UserData user = c.Account.User;
                var reply = new StartBonusStageRes { status_code = Refused, bonus_stage_opening_info = user.bonus_stage_opening_info, stage_info = new BonusStageInfo() };
                if (user.bonus_stage_opening_info.isOpenBonusStage)
                {
                    reply.status_code = (int)MsgCode.SUCCESS;
                    reply.bonus_stage_id = reply.stage_info.bonus_stage_id = c.Account.BonusStage = Interlocked.Increment(ref m_LastRoom);
                    reply.stage_info.rewards_list.AddRange(BonusRewards);
                    // The stage is handed out once: it closes until enough wins open it again, and the reply tells the client so.
                    user.bonus_stage_opening_info.isOpenBonusStage = false;
                    user.bonus_stage_opening_info.player_win_times = 0;
                }
                c.Send(2302, reply);
                return true;
            }
            case 2303:
            {
                ClearBonusStage ask = ProtoLoader.deserializeProtoObject<ClearBonusStage>(body);
                UserData user = c.Account.User;
                var reply = new ClearBonusStageRes { status_code = Refused, bonus_stage_id = ask.bonus_stage_id };
                if (c.Account.BonusStage != 0 && ask.bonus_stage_id == c.Account.BonusStage)
                {
                    // Only rewards the stage offered count.
                    foreach (UserReward r in ask.rewards_list.Where(r => BonusRewards.Any(b => b.reward_type == r.reward_type && b.reward_code == r.reward_code && b.reward_amount == r.reward_amount)))
                    {
                        if (r.reward_type == 2) user.account_gold += r.reward_amount;
                        else user.account_emerald += r.reward_amount;
                        reply.rewards_list.Add(r);
                    }
                    c.Account.BonusStage = 0;
                    reply.status_code = (int)MsgCode.SUCCESS;
                }
                reply.new_attribute_data = Attribute(c.Account);
                c.Send(2304, reply);
                return true;
            }
            case 2003:
            {
                RoomOpen ask = ProtoLoader.deserializeProtoObject<RoomOpen>(body);
                var room = new Room { Id = Interlocked.Increment(ref m_LastRoom), Host = c, Open = ask };
                lock (m_Rooms) m_Rooms[room.Id] = room;
                c.Send(2004, new RoomOpenRes { status_code = (int)MsgCode.SUCCESS, room_id = room.Id });
                return true;
            }
            case 2001:
            {
                RoomList ask = ProtoLoader.deserializeProtoObject<RoomList>(body);
                var reply = new RoomListRes();
                lock (m_Rooms)
                    foreach (Room r in m_Rooms.Values.Where(r => r.Open != null && r.Guest == null && r.Host != c && Connected(r.Host)))
                    {
                        var listed = new room
                        {
                            id = r.Id, name = r.Open.room_name, sns_id = r.Open.sns_id, country = r.Host.Account.User.account_country,
                            distance = (int)Math.Round(Kilometres(ask.latitude, ask.longitude, r.Open.latitude, r.Open.longitude)),
                            captain = r.Open.team_data.captain, item_code = r.Open.team_data.item_code,
                            dice_code = r.Open.team_data.dice_code, bead_type = r.Open.team_data.bead_code,
                        };
                        listed.pet_list.AddRange(r.Open.team_data.pet_list);
                        reply.room_data.Add(listed);
                    }
                reply.room_data.Sort((a, b) => a.distance.CompareTo(b.distance));
                // -13: no room open.
                reply.status_code = reply.room_data.Count > 0 ? (int)MsgCode.SUCCESS : -13;
                c.Send(2002, reply);
                return true;
            }
            case 2005:
            {
                RoomJoin ask = ProtoLoader.deserializeProtoObject<RoomJoin>(body);
                Room room;
                lock (m_Rooms)
                {
                    if (m_Rooms.TryGetValue(ask.room_id, out room) && room.Guest == null && room.Host != c && Connected(room.Host))
                    {
                        room.Guest = c;
                        room.Join = ask;
                    }
                    else room = null;
                }
                c.Send(2006, new RoomJoinRes { status_code = room != null ? (int)MsgCode.SUCCESS : 0, standing_data = c.Account.User.standing_data });
                // The host learns who joined from the join itself.
                if (room != null) Tell(room.Host, 2005, ask);
                return true;
            }
            case 2007:
            {
                RoomLeave ask = ProtoLoader.deserializeProtoObject<RoomLeave>(body);
                Client other = null;
                lock (m_Rooms)
                    if (m_Rooms.TryGetValue((int)ask.room_id, out Room room))
                    {
                        // The guest leaving frees the room; the host leaving closes it.
                        if (room.Guest == c) { room.Guest = null; other = room.Host; }
                        else if (room.Host == c) { m_Rooms.Remove(room.Id); other = room.Guest; }
                    }
                c.Send(2008, new RoomLeaveRes { status_code = (int)MsgCode.SUCCESS });
                if (other != null) Tell(other, 2007, ask);
                return true;
            }
            case 2023: Relay(c, id, ProtoLoader.deserializeProtoObject<SendStepNumber>(body), a => a.room_id, new SendStepNumberRes { status_code = (int)MsgCode.SUCCESS }); return true;
            case 2017: Relay(c, id, ProtoLoader.deserializeProtoObject<BeadTurn>(body), a => a.room_id, new BeadTurnRes { status_code = (int)MsgCode.SUCCESS }); return true;
            case 2019: Relay(c, id, ProtoLoader.deserializeProtoObject<Attack>(body), a => a.room_id, new AttackRes { status_code = (int)MsgCode.SUCCESS }); return true;
            case 2025: Relay(c, id, ProtoLoader.deserializeProtoObject<RoundEnd>(body), a => a.room_id, new RoundEndRes { status_code = (int)MsgCode.SUCCESS }); return true;
            case 2027:
            {
                UseItem ask = ProtoLoader.deserializeProtoObject<UseItem>(body);
                // Only an item the player owns is used; the reply hands back the account's record of it.
                UserItem owned = c.Account.User.user_item.FirstOrDefault(i => i.item_code == ask.item_data.item_code);
                if (owned == null) c.Send(2028, new UseItemRes { status_code = Refused, item_data = ask.item_data });
                else Relay(c, id, ask, a => a.room_id, new UseItemRes { status_code = (int)MsgCode.SUCCESS, item_data = owned });
                return true;
            }
            case 2029:
            {
                // One of the faces the sender lists, 1-based, for both sides (the host rolls for both).
                UseDice ask = ProtoLoader.deserializeProtoObject<UseDice>(body);
                List<int> faces = ask.dice_data.dice_value;
                Both(c, ask.room_id, 2030, () => new UseDiceRes { status_code = faces.Count > 0 ? (int)MsgCode.SUCCESS : 0, dice_number = faces.Count > 0 ? faces[m_Random.Next(faces.Count)] : 0 });
                return true;
            }
            case 2033:
            {
                UseRatio ask = ProtoLoader.deserializeProtoObject<UseRatio>(body);
                Both(c, ask.room_id, 2034, () => new UseRatioRes { status_code = (int)MsgCode.SUCCESS, random_value = m_Random.Next(101) });
                return true;
            }
            case 1013: BattleResult(c, ProtoLoader.deserializeProtoObject<UpdateUserWorldScore>(body)); return true;
            case 2015:
            {
                GameStart ask = ProtoLoader.deserializeProtoObject<GameStart>(body);
                Room room;
                lock (m_Rooms)
                    if (!m_Rooms.TryGetValue((int)ask.room_id, out room) || room.Host != c || room.Guest == null || !Connected(room.Guest)) room = null;
                if (room == null)
                {
                    c.Send(2016, new GameStartRes { status_code = Refused });
                    return true;
                }
                // The start order: one side goes first (1), the other second (0).
                int order;
                lock (m_Random) order = m_Random.Next(2);
                c.Send(2016, new GameStartRes { status_code = (int)MsgCode.SUCCESS, random_value = order });
                Tell(room.Guest, 2016, new GameStartRes { status_code = (int)MsgCode.SUCCESS, random_value = 1 - order });
                return true;
            }
        }
        return false;
    }

    static int Code(string id)
    {
        return string.IsNullOrEmpty(id) ? 0 : IDConverter.GetNumericID(id);
    }

    static void Tell<T>(Client c, int id, T message)
    {
        try { c.Send(id, message); }
        catch (Exception) { }
    }

    static double Kilometres(double lat1, double lon1, double lat2, double lon2)
    {
        double r = Math.PI / 180, a = Math.Pow(Math.Sin((lat2 - lat1) * r / 2), 2)
            + Math.Cos(lat1 * r) * Math.Cos(lat2 * r) * Math.Pow(Math.Sin((lon2 - lon1) * r / 2), 2);
        return 6371 * 2 * Math.Asin(Math.Sqrt(a));
    }

    /// <summary>The quick match: the one asking meets the player waiting, or waits in a room of its own.</summary>
    void QuickMatch(Client c, QuickBattle ask)
    {
        if (c.Account.User.account_gold < Tariff(c.Account).tickets)
        {
            c.Send(2102, new QuickBattleRes { status_code = Refused, attribute_data = Attribute(c.Account) });
            return;
        }
        Waiting w;
        lock (m_Rooms)
        {
            w = m_Waiting;
            if (w != null && (w.Client.Account == c.Account || !Connected(w.Client))) w = null;
            m_Waiting = w == null ? new Waiting { Client = c, Ask = ask, Room = Interlocked.Increment(ref m_LastRoom) } : null;
            if (w == null) w = m_Waiting;
        }
        if (w.Client == c)
        {
            // The room opened: this player hosts it and waits.
            c.Send(2102, new QuickBattleRes { status_code = (int)MsgCode.SUCCESS, room_id = w.Room, attribute_data = Attribute(c.Account) });
            return;
        }
        lock (m_Rooms) m_Rooms[w.Room] = new Room { Id = w.Room, Host = w.Client, Guest = c };
        QuickStart(w.Client, 1, w.Room, ask, c.Account.User.account_country);
        QuickStart(c, 1, w.Room, w.Ask, w.Client.Account.User.account_country);
    }

    static TariffUnit Tariff(Account a)
    {
        return Tariffs[Math.Clamp(a.User.standing_data.battle_rank, 1, Tariffs.Length) - 1];
    }

    /// <summary>The start of a quick match (status 1: a player, 2: the AI): the tickets paid, the opponent's team.</summary>
    void QuickStart(Client c, int status, int room, QuickBattle opponent, string country)
    {
        TariffUnit tariff = Tariff(c.Account);
        lock (m_Accounts) c.Account.User.account_gold -= tariff.tickets;
        Tell(c, 2103, new QuickBattleStart
        {
            status_code = status, room_id = room, bead_num = tariff.bead_size, player_name = opponent.player_name,
            sns_id = opponent.sns_id, country = country, team_data = opponent.team_data,
            attribute_data = Attribute(c.Account), standing_data = c.Account.User.standing_data,
        });
    }

    /// <summary>The other player of the sender's room (null when the sender plays in none).</summary>
    Client Opponent(Client c, long roomId)
    {
        lock (m_Rooms)
        {
            if (!m_Rooms.TryGetValue((int)roomId, out Room room) || room.Guest == null) return null;
            return room.Host == c ? room.Guest : room.Guest == c ? room.Host : null;
        }
    }

    /// <summary>A move of one side: the sender gets the reply, the other side the move itself as it was sent.</summary>
    void Relay<TAsk, TReply>(Client c, int id, TAsk ask, Func<TAsk, long> room, TReply reply)
    {
        Client other = Opponent(c, room(ask));
        c.Send(id + 1, reply);
        if (other != null) Tell(other, id, ask);
    }

    /// <summary>A draw both sides of a room share: drawn once and sent to both in the same order.</summary>
    void Both<T>(Client c, long roomId, int id, Func<T> draw)
    {
        Client other = Opponent(c, roomId);
        lock (m_Rooms)
        {
            T value;
            lock (m_Random) value = draw();
            Tell(c, id, value);
            if (other != null) Tell(other, id, value);
        }
    }

    /// <summary>
    /// A quick match's result (1013), once per player of the room: a win (battle_status 2) brings back
    /// twice the tickets paid and 10 battle experience, a loss nothing. Experience past the rank's row moves
    /// the account to the row that holds it (the last row keeps all above it), told in one rank-up message.
    /// </summary>
    void BattleResult(Client c, UpdateUserWorldScore ask)
    {
        UserData user = c.Account.User;
        var reply = new UpdateUserWorldScoreRes { status_code = -1 };
        bool played;
        lock (m_Rooms) played = m_Rooms.TryGetValue(ask.room_id, out Room room) && (room.Host == c || room.Guest == c) && room.Reported.Add(c.Account);
        if (played)
        {
            RankData rank = user.standing_data;
            lock (m_Accounts)
            {
                rank.total_timers++;
                if (ask.battle_status == 2)
                {
                    TariffUnit from = Tariff(c.Account);
                    rank.win_timers++;
                    rank.battle_experience += 10;
                    user.account_gold += 2 * from.tickets;
                    if (++user.bonus_stage_opening_info.player_win_times >= BonusWins) user.bonus_stage_opening_info.isOpenBonusStage = true;
                    TariffUnit to = Tariffs.FirstOrDefault(t => rank.battle_experience <= t.upper_limit) ?? Tariffs[Tariffs.Length - 1];
                    if (to.rank > from.rank)
                    {
                        rank.battle_rank = to.rank;
                        user.present_limit = to.friend_present;
                        // Type 1: more gifts a day and more gold from the coin tree, as UIRankUp reads it.
                        reply.rank_up_message.Add(new RankUpMessage
                        {
                            status_code = (int)MsgCode.SUCCESS, origin_rank = from.rank, rank = to.rank, type = 1,
                            oringin_friend_present = from.friend_present, friend_present = to.friend_present,
                            origin_gold_tree_harvest_amount = from.gold_farm, gold_tree_harvest_amount = to.gold_farm, message_list = "",
                        });
                    }
                }
            }
            reply.status_code = (int)MsgCode.SUCCESS;
            reply.rank_score = rank.battle_experience;
        }
        reply.rank_data = user.standing_data;
        reply.bonus_stage_opening_info = user.bonus_stage_opening_info;
        reply.attribute_data = Attribute(c.Account);
        c.Send(1014, reply);
    }
}
