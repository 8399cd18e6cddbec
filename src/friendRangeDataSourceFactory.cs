/*
 * Reads the ranged friend ranking from DataCenter and maps UI indexes to places. It reports no
 * user row, so a user place lookup always lands on the out-of-range result.
 */
using System;
using System.Collections.Generic;

public class friendRangeDataSourceFactory : dataSourceFactory
{

    public Dictionary<long, DataCenter.RankingData> getDataSource()
    {
        return DataCenter.Instance.m_Data.m_rangedFriendRankingList;
    }

    /// <summary>
    /// 來為Scrollview填充高度。
    /// </summary>
    public long getPlace(int UIIndex)
    {
        // Indexes below 0, or at Count and above, return the negated count; with 20 entries, index
        // -1 gives -20.
        if (UIIndex >= 0 && UIIndex < DataCenter.Instance.m_Data.rangedFriendRankUIIndexPlaceMapping.Count)
        {
            return DataCenter.Instance.m_Data.rangedFriendRankUIIndexPlaceMapping[UIIndex];
        }
        else
        {
            return -(DataCenter.Instance.m_Data.rangedFriendRankUIIndexPlaceMapping.Count);
        }
    }

    /// <summary>
    /// 取得Player.Instance.m_RemoteData.account_id在這邊對應的UI位置
    /// </summary>
    public int getUserIndex()
    {
        return -1;
    }
}
