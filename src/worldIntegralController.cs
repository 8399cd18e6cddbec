/*
 * Sends every world integral ranking query to its current dataSourceFactory. Awake starts it on
 * the ranged factory, setFactory swaps the factory, and setPrefabItem stores the row prefab that
 * getPrefabItem hands back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class worldIntegralController : rankTypeController
{
    private dataSourceFactory dataSource;

    private UIIconRank prefabItem;

    private void Awake()
    {
        // A factory passed to setFactory before Awake runs is replaced here, so swaps have to come
        // after Awake.
        dataSource = new worldIntegralRangeDataSourceFactory();
    }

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
        return prefabItem;
    }

    public override long getFirstPlace()
    {
        return getPlace(0);
    }

    public override long getPlace(int UIIndex)
    {
        return dataSource.getPlace(UIIndex);
    }

    public override long getUserPlace()
    {
        // With the ranged factory getUserIndex gives -1, and getPlace(-1) returns the negated
        // mapping count.
        return dataSource.getPlace(getUserIndex());
    }

    public override int getUserIndex()
    {
        return dataSource.getUserIndex();
    }
}
