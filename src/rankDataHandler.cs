/*
 * Turns leaderboard responses into ranking data stored in shared DataCenter collections.
 * rankDataHandler builds one reaction per leaderboard (world cycle, world integral, friend), and
 * its three public methods are passed to SocketNetManager as response callbacks. Each reaction is
 * bound at construction to DataCenter's ranked list, the user's own entries and two place-order
 * lists. On each response it clears those collections and refills them from the packet. It records
 * the user's row through setUserIndex. Then it fires its eventReceive callback, at most once, and
 * discards it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class rankDataHandler
{
    rankDataReaction worldCycle;
    rankDataReaction worldIntegral;
    rankDataReaction friend;
    LobbyStage lobbyStageRef;
    /// <summary>
    /// eventReceive is added to all three reactions, so the caller's callback can run up to three
    /// times; a null callback adds nothing.
    /// </summary>
    public rankDataHandler(LobbyStage lobbyStageRef, Action eventReceive)
    {
        worldCycle = new worldCycleReaction(lobbyStageRef);
        worldIntegral = new worldIntegralReaction(lobbyStageRef);
        friend = new friendReaction(lobbyStageRef);
        this.lobbyStageRef = lobbyStageRef;
        if (eventReceive != null)
        {
            worldCycle.eventReceive += eventReceive;
            worldIntegral.eventReceive += eventReceive;
            friend.eventReceive += eventReceive;
        }
    }
    public void worldCycleReaction(Packet.AskLeaderboardRankingRes _RespPak)
    {
        worldCycle.process(_RespPak);
    }
    public void worldIntegralReaction(Packet.AskLeaderboardRankingRes _RespPak)
    {
        worldIntegral.process(_RespPak);
    }
    public void friendReaction(Packet.AskLeaderboardRankingRes _RespPak)
    {
        friend.process(_RespPak);
    }
}

/// <summary>
/// Base for the three leaderboard reactions: subclasses supply the storage targets and where the
/// user's index is kept.
/// </summary>
abstract public class rankDataReaction : rankDataReactionInterface
{
    /// <summary>
    /// Set to null after its first invocation, so handlers added before then run at most once per
    /// reaction.
    /// </summary>
    public event Action eventReceive;
    /// <summary>
    /// Keyed by leaderboard place; the matching list keeps places in packet order, so a UI row
    /// index maps to a place.
    /// </summary>
    protected Dictionary<long, DataCenter.RankingData> rangedDataStorage;
    protected List<int> rangedIndexPlaceMapping;
    protected Dictionary<long, DataCenter.RankingData> mineDataStorage;
    protected List<int> mineIndexPlaceMapping;
    protected DataCenter dataCenter;
    protected LobbyStage lobbyStageRef;
    /// <summary>
    /// Subclass constructors call this first because setUserIndex reads dataCenter.
    /// </summary>
    public void init()
    {
        dataCenter = DataCenter.Instance;
    }
    public virtual void process(Packet.AskLeaderboardRankingRes _RespPak)
    {
        updateDataStorage(_RespPak);
    }
    protected virtual void updateDataStorage(Packet.AskLeaderboardRankingRes _RespPak)
    {
        // Clearing comes before the status check, so a negative status_code leaves all four
        // collections empty.
        rangedDataStorage.Clear();
        mineDataStorage.Clear();
        rangedIndexPlaceMapping.Clear();
        mineIndexPlaceMapping.Clear();
        
        if (_RespPak.status_code < 0)
        {
            return;
        }
        else
        {
            int i = 0;
            foreach (Packet.Leaderboard info in _RespPak.leaderboard)
            {
                var tmp = new DataCenter.RankingData();
                // A "-" SNS id is stored as an empty string in the ranked list.
                if (info.sns_access_id.Equals("-"))
                {
                    tmp.Name = info.account_nickname;
                    tmp.SNSID = string.Empty;
                }
                else
                {
                    tmp.Name = info.account_nickname;
                    tmp.SNSID = info.sns_access_id;
                }
                tmp.Score = (int)info.score;
                tmp.Rank = info.rank;
                tmp.place = info.place;
                tmp.Country = info.country;
                // Dictionary.Add throws if two entries share the same place.
                rangedDataStorage.Add(info.place, tmp);
                rangedIndexPlaceMapping.Add(info.place);

                // i counts packet rows, so a user on the third entry is recorded as index 2.
                if (info.account_sid == Player.Instance.m_RemoteAttData.account_sid)
                {
                    setUserIndex(i);
                }

                i++;
            }
            Debug.Log("排行榜數量1:" + rangedDataStorage.Count);    
            i = 0;
            foreach (Packet.Leaderboard info in _RespPak.user_leaderboard)
            {
                var tmp = new DataCenter.RankingData();
                tmp.Name = info.account_nickname;
                tmp.Rank = info.rank;
                tmp.Score = (int)info.score;
                tmp.Country = info.country;
                // Unlike the ranked list, the SNS id is copied here without treating "-"
                // specially.
                tmp.SNSID = info.sns_access_id;
                tmp.place = info.place;
                tmp.Country = info.country;
                mineDataStorage.Add(info.place, tmp);
                mineIndexPlaceMapping.Add(info.place);

                if (info.account_sid == Player.Instance.m_RemoteAttData.account_sid)
                {
                    // The user's place is also put at the front, so it appears twice. For example,
                    // places [10, 11, 12] with the user at 11 give [11, 10, 11, 12], and the index
                    // is set to 0.
                    mineIndexPlaceMapping.Insert(0, info.place);
                    setUserIndex(0);
                }
                i++;
            }
            Debug.Log("排行榜數量2:" + mineDataStorage.Count);
        }
    }
    /// <summary>
    /// Invokes the handlers, then drops them so a later response cannot call them again.
    /// </summary>
    protected virtual void cancelLobbyLoadingMask()
    {
        if (eventReceive != null) eventReceive();
        eventReceive = null;
    }
    abstract protected void setUserIndex(int place);
    abstract protected long getUserIndex();
}
/// <summary>
/// World cycle leaderboard, stored in DataCenter's world cycle collections. updateDataStorage fires
/// eventReceive after refilling, even when a negative status left the collections empty.
/// </summary>
public class worldCycleReaction : rankDataReaction
{
    public worldCycleReaction(LobbyStage lobbyStageRef)
    {
        init();
        rangedDataStorage = DataCenter.Instance.m_Data.m_rangedWorldCycleRankingList;
        rangedIndexPlaceMapping = DataCenter.Instance.m_Data.rangedWorldCycleRankUIIndexPlaceMapping;
        mineDataStorage = DataCenter.Instance.m_Data.m_mineWorldCycleRanking;
        mineIndexPlaceMapping = DataCenter.Instance.m_Data.mineWorldCycleRankUIIndexPlaceMapping;
        this.lobbyStageRef = lobbyStageRef;
    }
    override public void process(Packet.AskLeaderboardRankingRes _RespPak)
    {
        base.process(_RespPak);
    }
    override protected void updateDataStorage(Packet.AskLeaderboardRankingRes _RespPak)
    {
        base.updateDataStorage(_RespPak);
        cancelLobbyLoadingMask();
    }
    override protected void cancelLobbyLoadingMask()
    {
        base.cancelLobbyLoadingMask();
    }
    /// <summary>
    /// Stores the user's row in mineIndexOfWorldCycle.
    /// </summary>
    override protected void setUserIndex(int place)
    {
        dataCenter.m_Data.mineIndexOfWorldCycle = place;
    }
    override protected long getUserIndex()
    {
        return dataCenter.m_Data.mineIndexOfWorldCycle;
    }
}
/// <summary>
/// Same flow as the world cycle reaction, bound to the world integral collections and
/// mineIndexOfWorldIntegral.
/// </summary>
public class worldIntegralReaction : rankDataReaction
{
    public worldIntegralReaction(LobbyStage lobbyStageRef)
    {
        init();
        rangedDataStorage = DataCenter.Instance.m_Data.m_rangedWorldIntegralRankingList;
        rangedIndexPlaceMapping = DataCenter.Instance.m_Data.rangedWorldIntegralRankUIIndexPlaceMapping;
        mineDataStorage = DataCenter.Instance.m_Data.m_mineWorldIntegralRanking;
        mineIndexPlaceMapping = DataCenter.Instance.m_Data.mineWorldIntegralRankUIIndexPlaceMapping;
        this.lobbyStageRef = lobbyStageRef;
    }
    override public void process(Packet.AskLeaderboardRankingRes _RespPak)
    {
        base.process(_RespPak);
    }
    override protected void updateDataStorage(Packet.AskLeaderboardRankingRes _RespPak)
    {
        base.updateDataStorage(_RespPak);
        cancelLobbyLoadingMask();
    }
    override protected void cancelLobbyLoadingMask()
    {
        base.cancelLobbyLoadingMask();
    }
    override protected void setUserIndex(int place)
    {
        dataCenter.m_Data.mineIndexOfWorldIntegral = place;
    }
    override protected long getUserIndex()
    {
        return dataCenter.m_Data.mineIndexOfWorldIntegral;
    }
}


/// <summary>
/// Same flow as the world cycle reaction, bound to the friend collections and mineIndexOfFriend.
/// </summary>
public class friendReaction : rankDataReaction
{
    public friendReaction(LobbyStage lobbyStageRef)
    {
        init();
        rangedDataStorage = DataCenter.Instance.m_Data.m_rangedFriendRankingList;
        rangedIndexPlaceMapping = DataCenter.Instance.m_Data.rangedFriendRankUIIndexPlaceMapping;
        mineDataStorage = DataCenter.Instance.m_Data.m_mineFriendRanking;
        mineIndexPlaceMapping = DataCenter.Instance.m_Data.mineFriendRankUIIndexPlaceMapping;
        this.lobbyStageRef = lobbyStageRef;
    }

    override public void process(Packet.AskLeaderboardRankingRes _RespPak)
    {
        base.process(_RespPak);
    }

    override protected void updateDataStorage(Packet.AskLeaderboardRankingRes _RespPak)
    {
        base.updateDataStorage(_RespPak);
        cancelLobbyLoadingMask();
    }

    override protected void cancelLobbyLoadingMask()
    {
        base.cancelLobbyLoadingMask();
    }

    override protected void setUserIndex(int place)
    {
        dataCenter.m_Data.mineIndexOfFriend = place;
    }
    override protected long getUserIndex()
    {
        return dataCenter.m_Data.mineIndexOfFriend;
    }
}
