// The stand-in game server's missions: the mission list (3017, answered by 3018) and a claim (3019,
// answered by 3020). Each account's missions follow from its own state: the daily login mission is
// reached by the login of the day, the story mission by the stages the account has cleared. A claimed
// mission leaves the list and its gold or emerald goes to the account, which the server then tells the
// client of with the attribute update (1101), as no reply of the claim carries the attributes.
using System.Collections.Generic;
using System.Linq;
using Packet;

public partial class GameServer
{
    public partial class Account
    {
        /// <summary>The missions this account has claimed.</summary>
        public HashSet<int> ClaimedMissions = new HashSet<int>();
    }

    const int RewardGold = 6, RewardEmerald = 7;

    /// <summary>The account's open missions: id, code, type (1 daily, 2 achievement), target, reached, reward.</summary>
    List<mission> Missions(Account a)
    {
        UserData u = a.User;
        var all = new List<mission>
        {
            Mission(a, 1, "001", 1, 1, u.login_date / 1000000 == Now() / 1000000 ? 1 : 0, RewardGold, 100, 1),
            Mission(a, 2, "002", 2, 3, u.map_stage.Count(m => m.map_score >= ClearScore), RewardEmerald, 5, 2),
        };
        return all.Where(m => !a.ClaimedMissions.Contains(m.mission_id)).ToList();
    }

    static mission Mission(Account a, int id, string code, int type, int times, int reached, int rewardType, int amount, int sequence)
    {
        return new mission
        {
            mission_id = id, mission_code = code, mission_type = type, mission_times = times, reach_times = reached, sequence = sequence,
            mission_reward = new UserReward { account_sid = a.User.account_sid, reward_type = rewardType, reward_amount = amount },
        };
    }

    /// <summary>Answers a mission request; false if the packet is not one of the missions'.</summary>
    bool AnswerMissions(Client c, int id, byte[] body)
    {
        Account a = c.Account;
        switch (id)
        {
            case 3017:
            {
                var reply = new MissionListRes { status_code = (int)MsgCode.SUCCESS };
                lock (a) reply.mission.AddRange(Missions(a));
                c.Send(3018, reply);
                return true;
            }
            case 3019:
            {
                MissionExecution ask = ProtoLoader.deserializeProtoObject<MissionExecution>(body);
                var reply = new MissionExecutionRes { mission_id = ask.mission_id };
                AttributeUnit changed = null;
                lock (a)
                {
                    mission m = Missions(a).FirstOrDefault(x => x.mission_id == ask.mission_id);
                    if (m != null && m.reach_times >= m.mission_times)
                    {
                        a.ClaimedMissions.Add(m.mission_id);
                        if (m.mission_reward.reward_type == RewardGold) a.User.account_gold += m.mission_reward.reward_amount;
                        if (m.mission_reward.reward_type == RewardEmerald) a.User.account_emerald += m.mission_reward.reward_amount;
                        reply.status_code = (int)MsgCode.SUCCESS;
                        changed = Attribute(a);
                    }
                }
                c.Send(3020, reply);
                if (changed != null) c.Send(1101, new UpdateAttributeUnit { attribute_data = changed });
                return true;
            }
        }
        return false;
    }
}
