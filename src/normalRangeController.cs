/*
 * Points the world cycle, world integral and friend ranking controllers at their ranged factories,
 * whose user index is -1, and assigns each its row prefab in one changeDataSource call. Only
 * changeDataSource does any work here.
 */
using System.Collections.Generic;

public class normalRangeController : rangeTypeController
{
    public worldCycleController worldCycleController;
    public worldIntegralController worldIntegralController;
    public friendController friendController;


    public UIIconRank worldCyclePrefab;
    public UIIconRank worldIntegralPrefab;
    public UIIconRank friendPrefab;

    public override List<DataCenter.RankingData> getDataSource()
    {
        return null;
    }

    public override void setFactory(dataSourceFactory dataSourceFactory)
    {
    }

    public override void changeDataSource()
    {     
        this.worldCycleController.setFactory(new worldCycleRangeDataSourceFactory());
        this.worldIntegralController.setFactory(new worldIntegralRangeDataSourceFactory());
        this.friendController.setFactory(new friendRangeDataSourceFactory());

        this.worldCycleController.setPrefabItem(worldCyclePrefab);
        this.worldIntegralController.setPrefabItem(worldIntegralPrefab);
        this.friendController.setPrefabItem(friendPrefab);
    }
}
