/*
 * Base for components that move several ranking controllers onto a new data source at once through
 * changeDataSource.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class rangeTypeController : MonoBehaviour
{
    public abstract List<DataCenter.RankingData> getDataSource();
    public abstract void setFactory(dataSourceFactory dataSourceFactory);
    public abstract void changeDataSource();
}
