/*
 * Sends every friend-ranking query to its current dataSourceFactory. Awake starts it on the ranged
 * factory, setFactory swaps the factory, and setPrefabItem stores the row prefab that
 * getPrefabItem hands back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class friendController : rankTypeController
{

    private dataSourceFactory dataSource;

    private UIIconRank prefabItem;

    public override Dictionary<long, DataCenter.RankingData> getDataSource()
    {
        return dataSource.getDataSource();
    }

    public override void setFactory(dataSourceFactory dataSourceFactory)
    {
        this.dataSource = dataSourceFactory;
    }

    public override void setPrefabItem(UIIconRank prefabItem)
    {
        this.prefabItem = prefabItem;
    }

    public override UIIconRank getPrefabItem()
    {
        return this.prefabItem;
    }

    private void Awake()
    {
        // A factory passed to setFactory before Awake runs is replaced here, so swaps have to come
        // after Awake.
        dataSource = new friendRangeDataSourceFactory();
    }




    public override long getFirstPlace()
    {
        // The first place is whatever the factory maps UI index 0 to.
        return getPlace(0);
    }

    public override long getPlace(int UIIndex)
    {
        return dataSource.getPlace(UIIndex);
    }

    /// <summary>
    /// Uses the factory's user index. With ranged factories that index is -1, and getPlace(-1)
    /// returns the out-of-range place.
    /// </summary>
    public override long getUserPlace()
    {
        return dataSource.getPlace(getUserIndex());
    }

    public override int getUserIndex()
    {
        return dataSource.getUserIndex();
    }
}
