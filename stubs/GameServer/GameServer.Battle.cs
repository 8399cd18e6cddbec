// The stand-in game server's answers for the single-player battle: the stage result (2211/2212). The
// stage start (2201/2202) is the lobby's answer (GameServer.Lobby.cs). A result records the stage in the
// account's user.map_stage with the best score the client sent, as the lobby map reads it; the gold it
// brings comes from the stage sheet's rewards.
using Packet;

public partial class GameServer
{
    /// <summary>Answers a battle request; false when the packet is not one of them.</summary>
    bool AnswerBattle(Client c, int id, byte[] body)
    {
        switch (id)
        {
            case 2211:
                StageResult(c, ProtoLoader.deserializeProtoObject<AskSingleStageRewardClearance>(body));
                return true;
            default:
                return false;
        }
    }

    // A won stage (score above 0) brings the sheet's play and pass gold, a lost one the play gold; the
    // stars count the sheet's score levels the score reaches, one at least for a win.
    void StageResult(Client c, AskSingleStageRewardClearance ask)
    {
        UserData user = c.Account.User;
        StageSettingData row = StageRow(ask.stage_id);
        var reply = new ReplySingleStageRewardClearance { status_code = row != null ? (int)MsgCode.SUCCESS : 0, stage_id = ask.stage_id, room_id = ask.room_id, stage_score = ask.stage_score };
        if (row != null)
        {
            bool won = ask.stage_score > 0;
            int gold = row.PlayBonus.Money + (won ? row.PassBonus.Money : 0);
            if (won)
            {
                int stars = 1;
                foreach (int level in row.ScoreLevel) if (ask.stage_score >= level) stars++;
                reply.start_number = System.Math.Min(stars, 3);
            }
            lock (c.Account)
            {
                MapStage map = user.map_stage.Find(m => m.map_id == ask.stage_id);
                if (map == null) user.map_stage.Add(map = new MapStage { map_id = ask.stage_id });
                if (ask.stage_score > map.map_score) map.map_score = ask.stage_score;
                user.account_gold += gold;
            }
            if (gold > 0) reply.stage_reward.Add(new UserReward { reward_type = (int)BonusType.TYPE_MONEY, reward_code = 600000, reward_amount = gold });
        }
        reply.attribute_data = Attribute(c.Account);
        c.Send(2212, reply);
    }

    // The sheet row of a stage id, as StageData reads it: 1101001 is "0101", sheet S01, row 1.
    static StageSettingData StageRow(int stage)
    {
        string code = IDConverter.GetStringID(stage);
        if (code.Length != 4) return null;
        var sheet = (StageSetting)UnityEngine.Resources.Load("StageData/S" + code.Substring(0, 2), typeof(StageSetting));
        int index = int.Parse(code) % 100 - 1;
        return sheet == null || index < 0 || index >= sheet.StageList.Count ? null : sheet.StageList[index];
    }
}
