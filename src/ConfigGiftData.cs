/*
 * Keeps gift rows keyed by their zero-based position in the file, for lookups by index.
 */
using FileHelpers;
using System.Collections.Generic;
using UnityEngine;

public class ConfigGiftData : GConfigDataTable<ConfigGiftItem>
{
    Dictionary<int, ConfigGiftItem> datas = new Dictionary<int, ConfigGiftItem>(10);
    public ConfigGiftData() : base("ConfigGiftData")
    {
    }

    protected override void OnDataLoaded()
    {
        int index = 0;
        foreach (var item in records)
        {
            datas.Add(index, item);
            index++;
        }
    }

    /// <summary>
    /// Returns 0 for an index at or past the row count, such as index 3 with 3 rows; a negative
    /// index throws KeyNotFoundException.
    /// </summary>
    public int GetTotalTimeByIndex(int index)
    {
        if(index >= datas.Count)
        {
            return 0;
        }
        return datas[index].totalSecond;
    }

    public ConfigGiftItem GetGiftItemByIndex(int index)
    {
        if(index > datas.Count)
        {
            return datas[index];
        }
        return datas[index];
    }
}
