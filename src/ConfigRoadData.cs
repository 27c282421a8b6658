/*
 * Road table indexed by id, with queries on which roads a player level unlocks.
 */
using FileHelpers;
using System.Collections.Generic;
using UnityEngine;

public class ConfigRoadData : GConfigDataTable<ConfigRoadItem>
{
    private List<ConfigRoadItem> roadData = new List<ConfigRoadItem>();

    public ConfigRoadData() : base("ConfigRoadData")
    {
    }

    protected override void OnDataLoaded()
    {
        RebuildIndexField<int>("id");
    }

    /// <summary>
    /// Copies records into a cached list on the first call and returns that same list afterwards,
    /// so changes callers make to it persist. With no records, the copy is retried on each call.
    /// </summary>
    public List<ConfigRoadItem> GetRoadData()
    {
        if (roadData.Count <= 0)
        {
            foreach (var item in records)
            {
                roadData.Add(item);
            }
        }

        return roadData;
    }

    public int GetNumberRoadUserHaveByLevel(int level)
    {
        int numberRoad = 0;
        List<ConfigRoadItem> productRoads = GetRoadData();
        foreach (var road in productRoads)
        {
            // Counts roads unlocked at or below the level; unlock levels 1, 1, 3 with level 2 give
            // 2.
            if(road.levelUnlock <= level)
            {
                numberRoad++;
            }
        }
        return numberRoad;
    }

    public List<int> GetRoadListByLevel(int level){
        List<int> roads = new List<int>(5);
        foreach (var item in records)
        {
            if(item.levelUnlock == level){
                roads.Add(item.id);
            }
        }

        return roads;
    }
}
