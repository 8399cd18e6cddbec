/*
 * Reads the ranged world cycle ranking from DataCenter and maps UI indexes to places. It reports
 * no user row, so a user place lookup always lands on the out-of-range result.
 */
using System;
using System.Collections.Generic;

public class worldCycleRangeDataSourceFactory : dataSourceFactory
{

    public Dictionary<long, DataCenter.RankingData> getDataSource()
    {
        return DataCenter.Instance.m_Data.m_rangedWorldCycleRankingList;

    }

    /// <summary>
    /// 來為Scrollview填充高度。
    /// </summary>
    public long getPlace(int UIIndex)
    {
        // Indexes below 0, or at Count and above, return the negated count; with 20 entries, index
        // -1 gives -20.
        if (UIIndex >= 0 && UIIndex < DataCenter.Instance.m_Data.rangedWorldCycleRankUIIndexPlaceMapping.Count)
        {
            return DataCenter.Instance.m_Data.rangedWorldCycleRankUIIndexPlaceMapping[UIIndex];
        }
        else
        {
            return -(DataCenter.Instance.m_Data.rangedWorldCycleRankUIIndexPlaceMapping.Count);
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
