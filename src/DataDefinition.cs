/*
 * Contracts for leaderboard ranking: one consumes a ranking response packet, the other supplies
 * entries, places and the user's index.
 */
using System.Collections.Generic;
using ProtoBuf;

public interface rankDataReactionInterface
{
    void process(Packet.AskLeaderboardRankingRes _RespPak);
}


public interface dataSourceFactory
{
    Dictionary<long, DataCenter.RankingData> getDataSource();

    long getPlace(int UIIndex);

    int getUserIndex();
}
