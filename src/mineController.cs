/*
 * Points the world cycle, world integral and friend ranking controllers at their mine factories
 * and assigns each the matching row prefab in one changeDataSource call. Factories and prefabs are
 * set together so each controller's rows suit its new data. Only changeDataSource does any work
 * here.
 */
using System.Collections.Generic;

public class mineController : rangeTypeController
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
        this.worldCycleController.setFactory(new worldCycleMineDataSourceFactory());
        this.worldIntegralController.setFactory(new worldIntegralMineDataSourceFactory());
        this.friendController.setFactory(new friendMineDataSourceFactory());

        this.worldCycleController.setPrefabItem(worldCyclePrefab);
        this.worldIntegralController.setPrefabItem(worldIntegralPrefab);
        this.friendController.setPrefabItem(friendPrefab);
    }
}
