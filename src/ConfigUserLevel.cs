using UnityEngine;
using FileHelpers;
/// <summary>
/// Levels are indexed by the level column; the last row is taken as the max level.
/// </summary>
public class ConfigUserLevel : GConfigDataTable<ConfigUserLevelItem>
{
    public ConfigUserLevel() : base("ConfigUserLevel")
    {
    }

    protected override void OnDataLoaded()
    {
        RebuildIndexField<int>("level");
    }

    /// <summary>
    /// Levels above the max return the last row, and level 1 returns a fresh default item instead
    /// of a table row.
    /// </summary>
    public ConfigUserLevelItem GetConfigUserByLevel(int level)
    {
        if(level > GetMaxLevel()){
            return records[records.Count - 1];
        }else if(level == 1){
            return new ConfigUserLevelItem();
        }else{
            return FindRecordByIndex<int>("level", level);
        }
    }

    public int GetMaxLevel()
    {
        return records[records.Count - 1].level;
    }

    public int GetToatalExpMaxLevel()
    {
        return records[records.Count - 1].expTotal;
    }

    /// <summary>
    /// Starts at row currentLevel - 1. Above level 1 it counts rows whose expTotal the experience
    /// reaches. At level 1 it returns the index of the first row not reached, and the row count if
    /// every row is reached.
    /// </summary>
    public int GetTotalLevelUpAfterAddExp(int totalExp, int currentLevel)
    {
        int amount = records.Count;
        int index = currentLevel - 1;
        int levelUp = 0;
        for (int i = index; i < amount; i++)
        {
            if(currentLevel > 1)
            {
                if (totalExp - records[i].expTotal < 0)
                {
                    break;
                }
                levelUp++;
            }
            else
            {
                if (totalExp - records[i].expTotal < 0)
                {
                    levelUp = i;
                    break;
                }
                levelUp++;
            }
        }
        return levelUp;
    }
   }
