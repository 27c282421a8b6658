using FileHelpers;
using System.Collections.Generic;
using UnityEngine;

public class ConfigBallData : GConfigDataTable<ConfigBallItem>
{
    List<ConfigBallItem> gachaBalls             = new List<ConfigBallItem>();
    List<ConfigBallItem> levelBalls             = new List<ConfigBallItem>();
    List<ConfigBallItem> allBalls               = new List<ConfigBallItem>();
    protected override void OnDataLoaded()
    {
        int amount = records.Count;
		for (int i = 0; i < amount; ++i)
		{
            allBalls.Add(records[i]);
            if(records[i].type == 5) levelBalls.Add(records[i]);
            else gachaBalls.Add(records[i]);
        }
    }
    
    public List<ConfigBallItem> GetGachaBalls()
    {
        return gachaBalls;
    }

    public List<ConfigBallItem> GetLevelBalls()
    {
        return levelBalls;
    }

    public List<ConfigBallItem> GetAllBalls()
    {
        return allBalls;
    }

    public List<int> GetBallListByLevel(int level){
        List<int> balls = new List<int>(5);
        foreach (var item in records)
        {
            if(item.levelUnlock == level){
                balls.Add(item.id);
            }
        }

        return balls;
    }

    public ConfigBallItem GetBallDataByID(int id)
    {
        return allBalls.Find(match => match.id == id);
    }

    public List<ConfigBallItem> GetGachaBallsRemain()
    {
        List<ConfigBallItem> itemList = new List<ConfigBallItem>();
        foreach (var item in gachaBalls)
        {
        }
#if UNITY_EDITOR
        Debug.LogError("Tong so vat pham chua unlock: " + itemList.Count);
#endif
        return itemList;
    }

    public List<ConfigBallItem> GetGachaBallsRemainWithType(BALL_LOCK_TYPE type)
    {
        List<ConfigBallItem> itemList = new List<ConfigBallItem>();
        foreach (var item in gachaBalls)
        {
        }
#if UNITY_EDITOR
        Debug.LogError("Tong so vat pham chua unlock theo type: " + type + " là " + itemList.Count);
#endif
        return itemList;
    }

    public List<int> GetWeightList(List<ConfigBallItem> balls)
    {
        List<int> weightList = new List<int>();
        List<ConfigBallItem> _gachaRemain = GetGachaBallsRemain();
        foreach (var item in balls)
        {
            weightList.Add(item.weight);
        }
        return weightList;
    }

}
