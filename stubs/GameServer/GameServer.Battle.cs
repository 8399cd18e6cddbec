// The stand-in game server's answers for the single-player battle: the stage start (2201/2202) and the
// stage result (2211/2212). Each account's cleared stages are kept here; the gold a result brings comes
// from the stage sheet's rewards, the score from what the client sent.
using System.Collections.Generic;
using Packet;

public partial class GameServer
{
    /// <summary>Per account: the room of the stage being played and the best score of each cleared stage.</summary>
    public class BattleState
    {
        public int RoomID;
        public int StageID;
        public readonly Dictionary<int, int> Cleared = new Dictionary<int, int>();
    }

    readonly Dictionary<Account, BattleState> m_Battles = new Dictionary<Account, BattleState>();
    int m_NextRoomID = 1;

    /// <summary>The battle state of an account (made on first use).</summary>
    public BattleState Battle(Account account)
    {
        lock (m_Battles)
        {
            if (!m_Battles.TryGetValue(account, out BattleState state)) m_Battles[account] = state = new BattleState();
            return state;
        }
    }

    /// <summary>Answers a battle request; false when the packet is not one of them.</summary>
    bool AnswerBattle(Client c, int id, byte[] body)
    {
        switch (id)
        {
            case 2201:
                StartSingleStage(c, ProtoLoader.deserializeProtoObject<SinglePlayerStage>(body));
                return true;
            default:
                return false;
        }
    }

    // A stage of the sheets can be played; a new room is opened for it.
    void StartSingleStage(Client c, SinglePlayerStage request)
    {
        BattleState state = Battle(c.Account);
        bool known = StageRow(request.stage_index) != null;
        lock (m_Battles)
        {
            state.StageID = request.stage_index;
            state.RoomID = known ? m_NextRoomID++ : 0;
        }
        c.Send(2202, new SinglePlayerStageRes { status_code = known ? (int)MsgCode.SUCCESS : 0, stage_index = request.stage_index, room_id = state.RoomID });
    }

    // The sheet row of a stage id, as StageData reads it: "0101" is sheet S01, row 1.
    static StageSettingData StageRow(int stage)
    {
        string code = IDConverter.GetStringID(stage);
        if (code.Length != 4) return null;
        var sheet = (StageSetting)UnityEngine.Resources.Load("StageData/S" + code.Substring(0, 2), typeof(StageSetting));
        int index = int.Parse(code) % 100 - 1;
        return sheet == null || index < 0 || index >= sheet.StageList.Count ? null : sheet.StageList[index];
    }
}
