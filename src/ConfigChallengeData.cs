#if UNITY_EDITOR
#endif

using System.Collections.Generic;
using UnityEngine;
using FileHelpers;

public class ConfigChallengeData : GConfigDataTable<ConfigChallengeItem>
{

    Dictionary<int, ConfigChallengeItem> challengeDatas = new Dictionary<int, ConfigChallengeItem>();

    public ConfigChallengeData() : base("ConfigChallengeData")
    {
    }

    protected override void OnDataLoaded()
    {
        for (int i = 0; i < records.Count; ++i)
        {
            challengeDatas.Add(records[i].id, records[i]);
        }
    }

    public ConfigChallengeItem GetChallengeItemById(int id)
    {
        if (challengeDatas.ContainsKey(id))
        {
            return challengeDatas[id];
        }
        Debug.LogError("CAN NOT FIND KEY " + id + " IN CHALLENGE DICTIONARY");
        return challengeDatas[0];
    }
}
