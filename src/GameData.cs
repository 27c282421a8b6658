/*
 * Serializable save-data holders whose constructors set every field to a zero or empty starting
 * value.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class SettingPlayerData
{
    public int character;
    public int song;

    public SettingPlayerData()
    {
        character = 0;
        song = 0;
    }
}

[Serializable]
public class GameData
{
    public int totalGamePlay;
    public Dictionary<int, int> songDic;
    public List<ItemInfo> characterUnlock;

    public GameData()
    {
        totalGamePlay = 0;
        // Seeded with one entry mapping key 0 to value 0, so new save data never starts with an
        // empty song dictionary.
        songDic = new Dictionary<int, int>(){
            {0 , 0},
        };
        characterUnlock = new List<ItemInfo>();
    }
}
