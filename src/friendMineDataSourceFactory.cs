/*
 * Reads the mine friend ranking from DataCenter: the entry dictionary keyed by long, a mapping
 * from UI index to place, and the user index DataCenter holds for this list.
 */
using System;
using System.Collections.Generic;

public class friendMineDataSourceFactory : dataSourceFactory
{

    public Dictionary<long, DataCenter.RankingData> getDataSource()
    {
        return DataCenter.Instance.m_Data.m_mineFriendRanking;
    }

    /// <summary>
    /// 來為Scrollview填充高度。
    /// </summary>
    public long getPlace(int UIIndex)
    {
        // Only the upper end is checked. An index at or past Count returns the negated count, so
        // with 50 mapped entries index 50 gives -50.
        if (UIIndex < DataCenter.Instance.m_Data.mineFriendRankUIIndexPlaceMapping.Count)
        {
            return DataCenter.Instance.m_Data.mineFriendRankUIIndexPlaceMapping[UIIndex];
        }
        else
        {
            return -(DataCenter.Instance.m_Data.mineFriendRankUIIndexPlaceMapping.Count);
        }
    }

    /// <summary>
    /// 取得Player.Instance.m_RemoteData.account_id在這邊對應的UI位置
    /// </summary>
    public int getUserIndex()
    {
        return DataCenter.Instance.m_Data.mineIndexOfFriend;
    }
}
