using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The three leaderboards from the lobby's rank button to the panel's infinite scroll, the rank
/// scene and its reset countdown, against the stand-in game server's scores.
/// </summary>
public class RankTests : LoggedInTest
{
    static LobbyStage Lobby { get { return StageManager.Instance.m_LobbyStage; } }

    GameServer.Account m_Account;

    /// <summary>Twelve other players with cycle scores 1200..100 and totals the other way round; the player has 650 and 50.</summary>
    void MakePlayers()
    {
        m_Account = Login(TutorialProgress.TutorialProgressComplete);
        m_Account.User.standing_data.battle_rank = 3;
        m_Account.CycleScore = 650;
        m_Account.TotalScore = 50;
        for (int i = 1; i <= 12; i++)
        {
            GameServer.Account other = m_Server.Create("other-" + i, "P" + i);
            other.User.standing_data.battle_rank = 1;
            other.CycleScore = 1300 - 100 * i;
            other.TotalScore = 100 * i;
            if (i <= 2) { other.SnsId = "100" + i; m_Account.Friends.Add(other.SnsId); }
        }
    }

    static string[] Rows(VerticalInfiniteScroll board)
    {
        return board.content.Cast<Transform>().Where(t => t.gameObject.activeSelf)
            .Select(t => t.GetComponent<UIIconRank>().Name).ToArray();
    }

    [Fact]
    public void EachLeaderboardIsFilledInPlaceOrderAndScrollsOn()
    {
        MakePlayers();
        Assert.True(Host.RunUntil(() => Lobby != null && Lobby.m_CurrentPhase == LobbyStage.PhaseList.MainMenu, 20f));
        LobbyTests.Tap(UIMainPageButton.PageList.Rank);
        Assert.True(Host.RunUntil(() => Lobby.m_CurrentPhase == LobbyStage.PhaseList.Rank, 20f));
        DataCenter.Data data = DataCenter.Instance.m_Data;
        Assert.Equal(Enumerable.Range(1, 13), data.rangedWorldCycleRankUIIndexPlaceMapping);
        Assert.Equal(650, data.m_rangedWorldCycleRankingList[7].Score);
        Assert.Equal(new[] { 1200, 200, 100, 50 }, new long[] { 1, 11, 12, 13 }.Select(p => data.m_rangedWorldIntegralRankingList[p].Score));
        Assert.Equal(new[] { "P1", "P2", "" }, data.m_rangedFriendRankingList.Values.Select(r => r.Name));
        Assert.Equal(0, data.mineIndexOfWorldCycle);

        UIRankPanel panel = UIManager.Instance.m_UILobby.m_UIRankPanel;
        Host.Step();
        Assert.Equal(new[] { "P1", "P2", "P3", "P4", "P5", "P6", "", "P7" }, Rows(panel.leaderboard));

        // A drag upwards past the bound moves the top rows to the bottom with the next places.
        panel.leaderboard.OnBeginDrag(new PointerEventData() { position = Vector2.zero });
        panel.leaderboard.OnDrag(new PointerEventData() { position = new Vector2(0, 700) });
        Host.RunFor(0.2f);
        Assert.Equal(new[] { "P3", "P4", "P5", "P6", "", "P7", "P8", "P9" }, Rows(panel.leaderboard));
        panel.leaderboard.OnEndDrag(new PointerEventData());
        // A scroll button's move (setMoveOffset) is played over the next second, to the last places.
        panel.leaderboard.setMoveOffset(50f);
        Host.RunFor(1.1f);
        Assert.Equal(new[] { "P6", "", "P7", "P8", "P9", "P10", "P11", "P12" }, Rows(panel.leaderboard));
        // And back: the bottom rows go to the top with the places before, in order.
        panel.leaderboard.setMoveOffset(-50f);
        Host.RunFor(1.1f);
        Assert.Equal(new[] { "P5", "P6", "", "P7", "P8", "P9", "P10", "P11" }, Rows(panel.leaderboard));

        panel.clickOnWorldIntegralRankTab(true);
        Assert.Equal(new[] { "P12", "P11", "P10", "P9", "P8", "P7", "P6", "P5" }, Rows(panel.leaderboard));
        panel.clickOnFriendRankTab(true);
        Assert.Equal(new[] { "P1", "P2", "" }, Rows(panel.leaderboard));

        panel.GoToMainMenu();
        Assert.Equal(LobbyStage.PhaseList.RankEnd, Lobby.m_CurrentPhase);
        Assert.True(Host.RunUntil(() => Lobby.m_CurrentPhase == LobbyStage.PhaseList.MainMenu, 20f));
    }

    [Fact]
    public void ADragOfSeveralRowsInOneFrameKeepsThePlacesInOrderBothWays()
    {
        MakePlayers();
        Assert.True(Host.RunUntil(() => Lobby != null && Lobby.m_CurrentPhase == LobbyStage.PhaseList.MainMenu, 20f));
        LobbyTests.Tap(UIMainPageButton.PageList.Rank);
        Assert.True(Host.RunUntil(() => Lobby.m_CurrentPhase == LobbyStage.PhaseList.Rank, 20f));
        VerticalInfiniteScroll board = UIManager.Instance.m_UILobby.m_UIRankPanel.leaderboard;
        Host.Step();
        board.OnBeginDrag(new PointerEventData() { position = Vector2.zero });
        board.OnDrag(new PointerEventData() { position = new Vector2(0, 700) });
        Host.RunFor(0.2f);
        board.OnEndDrag(new PointerEventData());
        board.setMoveOffset(50f);
        Host.RunFor(1.1f);
        Assert.Equal(new[] { "P6", "", "P7", "P8", "P9", "P10", "P11", "P12" }, Rows(board));

        // A drag down moves several bottom rows to the top in one frame; scrolled up again, the places follow on.
        board.OnBeginDrag(new PointerEventData() { position = Vector2.zero });
        board.OnDrag(new PointerEventData() { position = new Vector2(0, -700) });
        Host.Step();
        Assert.Equal(new[] { "P2", "P3", "P4", "P5", "P6", "", "P7", "P8" }, Rows(board));
        board.OnEndDrag(new PointerEventData());
        board.setMoveOffset(50f);
        Host.RunFor(1.1f);
        Assert.Equal(new[] { "P3", "P4", "P5", "P6", "", "P7", "P8", "P9" }, Rows(board));
    }

    [Fact]
    public void TheRankSceneIsEnteredAndLeftAndItsCountdownNeverRunsOut()
    {
        MakePlayers();
        // A save from an earlier week still holds that week's reset time.
        DataCenter.Instance.m_Data.m_NextRankingUpdateTime = DateTime.Now.AddDays(-3);
        DataCenter.Instance.SaveDataToMobile();
        DataCenter.Instance.LoadDataFromMobile();
        Assert.InRange(DataCenter.Instance.m_Data.m_NextRankingUpdateTime, DateTime.Now, DateTime.Now.AddDays(7));
        Assert.True(Host.RunUntil(() => Lobby != null && Lobby.m_CurrentPhase == LobbyStage.PhaseList.MainMenu, 20f));

        StageManager.Instance.ChangeStage(StageManager.StageList.RankStage);
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_RankStage != null && UIManager.Instance.m_UILobby != null
            && UIManager.Instance.m_UILobby.m_UIRankPanel != null, 10f));
        UIRankPanel panel = UIManager.Instance.m_UILobby.m_UIRankPanel;
        Host.RunFor(0.1f);
        // Days, else hours, else minutes left; a reset already past shows nothing.
        Assert.Matches(@"^\d+\D", ((Text)typeof(UIRankPanel).GetField("_timer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(panel)).text);

        StageManager.Instance.ChangeStage(StageManager.StageList.LobbyStage);
        Assert.True(Host.RunUntil(() => Lobby != null && !StageManager.Instance.m_RankStage, 10f));
        // The lobby loads its own UI in place of the rank page.
        Assert.True(Host.RunUntil(() => !panel, 10f));
    }
}
