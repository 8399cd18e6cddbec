// The stand-in game server's social answers: the Facebook bind (1005), the player's friends
// (1007 append, 1201 ask type 16 -> 1206), gold gifts sent as mail (3003), the invite rewards
// (4203 state, 4201 claim) and the three leaderboards (2503), computed from each account's
// friends, gifts and scores.
using System;
using System.Collections.Generic;
using System.Linq;
using Packet;

public partial class GameServer
{
    /// <summary>Gold gifts an account of rank 1 may send a day (each rank's own in Tariffs).</summary>
    public const int PresentLimit = 5;
    /// <summary>Friends whose invite an account may claim, and the emeralds each claim gives.</summary>
    public const int InviteLimit = 10;
    public const int InviteEmerald = 5;

    public partial class Account
    {
        /// <summary>The Facebook id the account is bound to, null until bound.</summary>
        public string SnsId;
        /// <summary>The Facebook ids the client appended as the account's friends.</summary>
        public List<string> Friends = new List<string>();
        /// <summary>The friends whose invite reward the account has claimed.</summary>
        public List<string> InviteClaimed = new List<string>();
        /// <summary>The score of the ranking cycle now running, and the score of all time.</summary>
        public long CycleScore, TotalScore;
    }

    bool AnswerSocial(Client c, int id, byte[] body)
    {
        switch (id)
        {
            case 1005:
                Bind(c, ProtoLoader.deserializeProtoObject<UserAccessBind>(body));
                return true;
            case 1007:
                AppendFriends request = ProtoLoader.deserializeProtoObject<AppendFriends>(body);
                lock (m_Accounts)
                    foreach (UserFriend f in request.user_friend.Where(f => !c.Account.Friends.Contains(f.friend_access_id)))
                        c.Account.Friends.Add(f.friend_access_id);
                c.Send(1008, new AppendFriendsRes { status_code = (int)MsgCode.SUCCESS });
                return true;
            case 1201:
                UserAskGameData ask = ProtoLoader.deserializeProtoObject<UserAskGameData>(body);
                if (ask.ask_type != 16) return false;
                FriendPage(c, ask.header_base);
                return true;
            case 3003:
                SendGifts(c, ProtoLoader.deserializeProtoObject<MessageSend>(body));
                return true;
            case 4203:
                lock (m_Accounts)
                {
                    TakeFriendClaimRewardResponses state = new TakeFriendClaimRewardResponses
                    { status_code = (int)MsgCode.SUCCESS, invited_limit = InviteLimit, invited_number = c.Account.InviteClaimed.Count };
                    state.friend_data.AddRange(c.Account.InviteClaimed.Select(s => Friend(c.Account, s)));
                    c.Send(4204, state);
                }
                return true;
            case 4201:
                ClaimInvites(c, ProtoLoader.deserializeProtoObject<FriendInvitedClaimRewardRequest>(body));
                return true;
            case 2503:
                Leaderboards(c, ProtoLoader.deserializeProtoObject<AskLeaderboardRankingReq>(body));
                return true;
        }
        return false;
    }

    string TokenOf(Account account)
    {
        return m_Accounts.First(a => a.Value == account).Key;
    }

    /// <summary>Binds the Facebook id to the account; an id bound to another account asks for a confirmation (-37).</summary>
    void Bind(Client c, UserAccessBind request)
    {
        lock (m_Accounts)
        {
            Account other = m_Accounts.Values.FirstOrDefault(a => a != c.Account && a.SnsId == request.sns_access_id);
            if (other != null)
            {
                c.Send(1006, new UserAccessBindRes { status_code = -37, user_token = TokenOf(other) });
                return;
            }
            c.Account.SnsId = request.sns_access_id;
            c.Account.User.standing_data.sns_access_id = request.sns_access_id;
            c.Send(1006, new UserAccessBindRes { status_code = (int)MsgCode.SUCCESS, user_token = TokenOf(c.Account) });
        }
    }

    /// <summary>The accounts bound to the player's friends.</summary>
    List<Account> BoundFriends(Account account)
    {
        return account.Friends.Select(s => m_Accounts.Values.FirstOrDefault(a => a.SnsId == s)).Where(a => a != null).ToList();
    }

    UserFriend Friend(Account account, string snsId)
    {
        Account friend = m_Accounts.Values.FirstOrDefault(a => a.SnsId == snsId);
        message last = friend == null ? null : friend.Mail.LastOrDefault(m => m.sender_access_id == account.SnsId);
        return new UserFriend
        {
            compose_key = account.SnsId + "_" + snsId, user_access_id = account.SnsId ?? "", friend_access_id = snsId,
            friend_name = friend == null ? "" : friend.User.account_nickname, gift_date = last == null ? 0 : long.Parse(new DateTime(1970, 1, 1).AddMilliseconds(last.create_date).ToString("yyyyMMddHHmmss")),
        };
    }

    /// <summary>A page (begin..end, counted from 1) of the player's friends that have accounts.</summary>
    void FriendPage(Client c, HeaderBase page)
    {
        lock (m_Accounts)
        {
            List<Account> friends = BoundFriends(c.Account);
            int end = Math.Min(page.end, friends.Count);
            ReplyUserFriendData reply = new ReplyUserFriendData
            {
                header_base = new HeaderBase
                {
                    status_code = end < friends.Count ? (int)Constants.DataStatus.MoreData : (int)Constants.DataStatus.Success,
                    user_sid = c.Account.User.account_sid, begin = page.begin, end = end, sum = friends.Count,
                },
                attribute_data = Attribute(c.Account),
            };
            for (int i = Math.Max(page.begin, 1); i <= end; i++) reply.user_friend.Add(Friend(c.Account, friends[i - 1].SnsId));
            c.Send(1206, reply);
        }
    }

    /// <summary>Each message goes into the mail of the account bound to its receiver and counts as one of the sender's gifts of the day.</summary>
    void SendGifts(Client c, MessageSend request)
    {
        lock (m_Accounts)
        {
            UserData sender = c.Account.User;
            List<Account> receivers = request.message.Select(m => m_Accounts.Values.FirstOrDefault(a => a.SnsId == m.reciver_access_id)).ToList();
            if (receivers.Contains(null) || sender.present_amount + request.message.Count > sender.present_limit)
            {
                c.Send(3004, new MessageSendRes { status_code = (int)Constants.StatusCode.Failure });
                return;
            }
            for (int i = 0; i < receivers.Count; i++)
            {
                message m = request.message[i];
                m.message_sid = ++m_MailSid;
                receivers[i].Mail.Add(m);
            }
            sender.present_amount += request.message.Count;
            c.Send(3004, new MessageSendRes { status_code = (int)MsgCode.SUCCESS });
        }
    }

    /// <summary>Each named friend that has an account and was not claimed before gives emeralds, up to the limit.</summary>
    void ClaimInvites(Client c, FriendInvitedClaimRewardRequest request)
    {
        lock (m_Accounts)
        {
            Account account = c.Account;
            List<Account> bound = BoundFriends(account);
            FriendInvitedClaimRewardResponses reply = new FriendInvitedClaimRewardResponses { status_code = (int)MsgCode.SUCCESS };
            foreach (UserFriend f in request.friend_data)
            {
                if (account.InviteClaimed.Count >= InviteLimit || account.InviteClaimed.Contains(f.friend_access_id)
                    || !bound.Exists(a => a.SnsId == f.friend_access_id))
                    continue;
                account.InviteClaimed.Add(f.friend_access_id);
                account.User.account_emerald += InviteEmerald;
                reply.friend_data.Add(Friend(account, f.friend_access_id));
            }
            reply.attribute_data = Attribute(account);
            c.Send(4202, reply);
        }
    }

    /// <summary>
    /// Type 1 ranks every account by the cycle's score, type 2 by the score of all time, type 3 the
    /// player and the friends by the cycle's score; places start..end of it, and the player's
    /// neighbours (five places either side).
    /// </summary>
    void Leaderboards(Client c, AskLeaderboardRankingReq request)
    {
        lock (m_Accounts)
        {
            IEnumerable<Account> field = request.request_type == 3
                ? BoundFriends(c.Account).Append(c.Account).Distinct()
                : m_Accounts.Values;
            Func<Account, long> score = a => request.request_type == 2 ? a.TotalScore : a.CycleScore;
            List<Leaderboard> board = field.OrderByDescending(score).ThenBy(a => a.User.account_sid).Select((a, i) => new Leaderboard
            {
                account_sid = a.User.account_sid, account_nickname = a.User.account_nickname, sns_access_id = a.SnsId ?? "-",
                rank = a.User.standing_data.battle_rank, place = i + 1, score = score(a), country = a.User.account_country,
            }).ToList();
            int mine = board.FindIndex(l => l.account_sid == c.Account.User.account_sid);
            AskLeaderboardRankingRes reply = new AskLeaderboardRankingRes { status_code = (int)MsgCode.SUCCESS, leaderboard_type = request.request_type };
            reply.leaderboard.AddRange(board.Where(l => l.place >= request.start_index && l.place <= request.end_index));
            reply.user_leaderboard.AddRange(board.Skip(Math.Max(0, mine - 5)).Take(11));
            c.Send(2504, reply);
        }
    }
}
