/*
 * Song table keyed by song id; a duplicate id makes Dictionary.Add throw during loading.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfigSongData : GConfigDataTable<ConfigSongItem>
{
    Dictionary<int, ConfigSongItem> songData = new Dictionary<int, ConfigSongItem>();

    public ConfigSongData() : base("ConfigSongData") { }

    protected override void OnDataLoaded()
    {
        for (int i = 0; i < records.Count; ++i)
        {
            songData.Add(records[i].id, records[i]);
        }
    }

    public Dictionary<int, ConfigSongItem> GetSongData()
    {
        return songData;
    }

    public ConfigSongItem GetSongDataById(int id)
    {
        // The range check treats ids as 0 to Count - 1; with 10 songs, id 10 is logged and song 0
        // is returned.
        if(id >= songData.Count || id < 0)
        {
            Debug.LogError("CAN NOT FIND ID[" + id + "] IN SONG DIC");
            return songData[0];
        }
        return songData[id];
    }
}
