/*
 * Holds the player's saved profile: lives and their timestamps, premium and purchase flags,
 * settings, game progress, leaderboard figures and pending song or character gifts. The
 * constructor sets defaults for a fresh profile, and randomCharacter picks a random usable
 * character from the progress data.
 */
using FullSerializer;
using System;
using System.Collections.Generic;
using UnityEngine;


public class PlayerDataModel
{
    public string deviceId;
    public int live;
    public long lastAddLifeMillisecond;
    public long last24HourFreeLifeActive;
    public bool isPremiumGame;
    public SettingPlayerData settingPlayerData;
    public GameData gameData;
    public List<int> characterList;
    public List<int> songList;
    public int level;
    public string FacebookId;
    public string FacebookName;
    public int UpdateIndexLeaderBoard;

    public int levelLeaderBoard;
    public int scoreLeaderBoard;
    public int topLeaderBoard;

    public int IDCharacterSelect;
    
    public int IDCharacterGift;
    public int IDSongGift;
    public bool isGiftSong;
    public bool isGiftCharacter;
    public bool isBuyPackage;
    public float IAPLTV;
    public PlayerDataModel()
    {
        // Adding the current tick count gives each profile made on the same device a different ID.
        deviceId = GetDeviceId();
        live = 0;
        isPremiumGame = false;
        settingPlayerData = new SettingPlayerData();
        gameData = new GameData();
        // A fresh profile starts with song 0 in songList and 0 lives.
        songList = new List<int>() { 0 };
        IAPLTV = 0;
    }

    private string GetDeviceId()
    {
        return "ANR_" + SystemInfo.deviceUniqueIdentifier + DateTime.Now.Ticks;
    }

    internal int randomCharacter()
    {
        List<int> charUnlockList = new List<int>();
        for(int i = 0; i < gameData.characterUnlock.Count; i++)
        {
            // A character is eligible only when it is both unlocked and checked.
            if(gameData.characterUnlock[i].isUnlock && gameData.characterUnlock[i].isCheck)
            {
                charUnlockList.Add(i);
            }
        }
        if(charUnlockList.Count == 0)
        {
            // With no eligible character, index 0 is returned; e.g. eligible indices 2 and 4 give
            // 2 or 4 with equal chance, since Range's upper bound is exclusive.
            charUnlockList.Add(0);
        }
        return charUnlockList[UnityEngine.Random.Range(0,charUnlockList.Count)];
    }
}
