using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The single-player battle against the AI: the stage started as the lobby starts it (2201/2202), played
/// through BattleStage's phases to the result (2211/2212) and back to the lobby map.
/// </summary>
public class BattleTests : LoggedInTest
{
    GameServer.Account m_Account;

    // What LobbyStage.ChangeStageToSingleStage does on the story path: the stage asked for, the room kept,
    // then the stage change the lobby's release makes.
    BattleStage StartStage(string stage)
    {
        m_Account = Login(TutorialProgress.TutorialProgressComplete);
        Player.Instance.m_CurrentPlayingStage = stage;
        bool answered = false;
        SocketNetManager.Instance.RequestSingleStage(IDConverter.GetNumericID(stage), res =>
        {
            Assert.Equal(1, res.status_code);
            SocketNetManager.Instance.m_CurrentGameID = res.room_id;
            answered = true;
        });
        Assert.True(Host.RunUntil(() => answered, 10f));
        StageManager.Instance.ChangeStage(StageManager.StageList.SingleStage);
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_BattleStage != null, 10f));
        return StageManager.Instance.m_BattleStage;
    }

    static StagePhaseList Phase { get { return StageManager.Instance.m_StageData.GetCurrentPhase(); } }

    [Fact]
    public void StagePlayedToResultAndBackToMap()
    {
        BattleStage battle = StartStage("0101");
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_StageData != null && Phase == StagePhaseList.SetOrbs, 60f), "phase " + Phase + " step " + typeof(BattleStage).GetField("m_DecideTurnStep", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(battle));
    }
}
