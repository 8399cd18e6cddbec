/*
 * Contract for one ranking list. It exposes entries keyed by long, the row prefab, and place
 * lookups by UI index, and setFactory picks the data source behind them.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class rankTypeController : MonoBehaviour
{
    public abstract Dictionary<long, DataCenter.RankingData> getDataSource();
    public abstract void setFactory(dataSourceFactory dataSourceFactory);
    public abstract void setPrefabItem(UIIconRank prefabItem);
    public abstract UIIconRank getPrefabItem();
    public abstract long getFirstPlace();
    public abstract long getPlace(int UIIndex);
    public abstract long getUserPlace();
    public abstract int getUserIndex();

}
