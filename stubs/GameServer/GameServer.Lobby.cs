// The stand-in game server's answers for the lobby: the story's stage list (2205), the player's
// map pages (1201 asking for the map, answered in pages by 1205), a stage's reward list (2209) and
// the start of a single stage (2201). Each reply is computed from the request and the account's
// own state (the stages it has cleared, user.map_stage).
using System;
using System.Linq;
using System.Threading;
using Packet;

public partial class GameServer
{
    /// <summary>The story world open now: its first stage (1101001 is world 01, stage 1).</summary>
    public int OpenStage = 1101001;
    /// <summary>The score at which the map counts a stage as cleared.</summary>
    public const int ClearScore = 5000;
    const int MapAskType = 8;

    /// <summary>Answers a lobby request; false if the packet is not one of the lobby's.</summary>
    bool AnswerLobby(Client c, int id, byte[] body)
    {
        UserData user = c.Account.User;
        switch (id)
        {
            case 2205:
            {
                // The story runs from a day ago for thirty days; the client reads the times as "yyyyMMddHHmm" at UTC+8.
                DateTime open = DateTime.UtcNow.AddHours(8);
                var reply = new ReplySingleStageList { status_code = (int)MsgCode.SUCCESS };
                reply.stage_list.Add(OpenStage);
                reply.single_list.Add(new SingleStageUnit
                {
                    stage_id = OpenStage,
                    starting_date = long.Parse(open.AddDays(-1).ToString("yyyyMMddHHmm")),
                    expiry_date = long.Parse(open.AddDays(30).ToString("yyyyMMddHHmm")),
                });
                c.Send(2206, reply);
                return true;
            }
            case 1201:
            {
                UserAskGameData ask = ProtoLoader.deserializeProtoObject<UserAskGameData>(body);
                if (ask.ask_type != MapAskType) return false;
                // Entries are numbered from 1; a page gives begin..end of them, and status 2 says more follow.
                HeaderBase h = ask.header_base;
                int total = user.map_stage.Count;
                int end = Math.Min(h.end, total);
                var reply = new ReplyUserMapStageData
                {
                    header_base = new HeaderBase { status_code = end < total ? 2 : (int)MsgCode.SUCCESS, begin = h.begin, end = end, sum = total },
                    attribute_data = Attribute(c.Account),
                };
                reply.map_stage.AddRange(user.map_stage.Skip(Math.Max(h.begin, 1) - 1).Take(Math.Max(0, end - Math.Max(h.begin, 1) + 1)));
                c.Send(1205, reply);
                return true;
            }
            case 2209:
            {
                AskSingleStageRewardList ask = ProtoLoader.deserializeProtoObject<AskSingleStageRewardList>(body);
                c.Send(2210, new ReplySingleStageRewardList { status_code = Playable(user, ask.stage_id) ? (int)MsgCode.SUCCESS : 0, stage_id = ask.stage_id });
                return true;
            }
            case 2201:
            {
                SinglePlayerStage ask = ProtoLoader.deserializeProtoObject<SinglePlayerStage>(body);
                bool playable = Playable(user, ask.stage_index);
                c.Send(2202, new SinglePlayerStageRes
                {
                    status_code = playable ? (int)MsgCode.SUCCESS : 0, stage_index = ask.stage_index,
                    room_id = playable ? Interlocked.Increment(ref m_LastRoom) : 0,
                });
                return true;
            }
        }
        return false;
    }

    int m_LastRoom;

    /// <summary>A stage of the open world whose earlier stages are all cleared.</summary>
    bool Playable(UserData user, int stage)
    {
        int world = (OpenStage - 1100000) / 1000;
        if ((stage - 1100000) / 1000 != world || stage % 1000 < 1) return false;
        int cleared = user.map_stage.Count(m => (m.map_id - 1100000) / 1000 == world && m.map_score >= ClearScore);
        return stage % 1000 <= cleared + 1;
    }
}
