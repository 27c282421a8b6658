/*
 * Owns the single in-memory player profile: Init loads it from an encoded JSON file or builds a
 * default, and most change methods edit it and write the whole profile back through
 * SavePlayerData. Lives are tracked with timestamps in seconds since TimeHelper.dt1970, a 24-hour
 * unlimited-life window can be granted, and game results raise best stars and unlock the next song
 * and star-gated characters. OnLifeChange and OnInfinityLifeChange are raised so the top UI can
 * refresh. Init has to run first, since most members read playerData directly.
 */
using UnityEngine;
using FullSerializer;
using System.Text;
using DG.Tweening;
using System;
using Evvezo.Utils;
using System.Collections.Generic;

public class PlayerDataService : Singleton<PlayerDataService>
{
    //Fire all event top UI
    public Action OnLifeChange;
    public Action OnInfinityLifeChange;
    public PlayerDataModel playerData;
    public void Init()
    {
        // A profile already in memory is kept, so a second Init only refreshes the rate flag.
        if (playerData == null)
        {
            var data = FileUtilities.LoadFile("ProfileService", false);
            if (data != null)
            {
                var strData = Encoding.UTF8.GetString(data);
                // The file holds encoded text, decoded here before JSON parsing to match
                // EncodeData in SavePlayerData.
                var dataString = FileUtilities.DecodeData(strData);

                try
                {
                    fsData solidData = fsJsonParser.Parse(dataString);
                    // A failed deserialize or a parse exception falls back to a default profile,
                    // which unlike a first launch starts with 0 lives and no refill timestamp.
                    if (FileUtilities.JSONSerializer.TryDeserialize(solidData, ref playerData).Failed)
                    {
                        Debug.LogError("CAN NOT PARSE PROFILE DATA FROM LOCAL - CREATE DEFAULT");
                        playerData = new PlayerDataModel();
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("CAN NOT PARSE PROFILE DATA FROM LOCAL - CREATE DEFAULT - MESSAGE ERROR:" + e.Message);
                    playerData = new PlayerDataModel();
                }
            }
            else
            {
                // No file means a first launch: the new profile gets full lives and the refill
                // clock starts now.
                playerData = new PlayerDataModel();
                var currentTime = System.DateTime.Now - TimeHelper.dt1970;
                // Seconds are stored here despite the field name, and every other write to this
                // field uses the same unit.
                playerData.lastAddLifeMillisecond = (long)currentTime.TotalSeconds;
                playerData.live = new GameConfigs().PLAYER_MAX_LIFE;
            }
        }

        // The rate flag comes from the PlayerPrefs key RATEUS rather than the profile; any other
        // value, including a missing key, clears it.
        if (PlayerPrefs.GetInt("RATEUS") == 1)
        {
            GameConst.isRate = true;

        }
        else
        {
            GameConst.isRate = false;
        }
    }

    public PlayerDataModel GetPlayerData()
    {
        if (playerData == null)
        {
            // Only logs; the null is still returned to the caller.
            Debug.LogError("GET PLAYER DATA RETURN NULL - NEED INIT");
        }
        return playerData;
    }
    

    public void AddStar(int value, bool isForceSave = true)
    {
        if (isForceSave)
        {
            SavePlayerData();
        }
    }

    public void AddLive(int value, bool isForceSave = true)
    {
        // No cap on the total here, and the refill timer restarts from now.
        playerData.live += value;

        HUDSceneCtrl.Instance.CheckHeartStatus();

        var currentTime = System.DateTime.Now - TimeHelper.dt1970;
        playerData.lastAddLifeMillisecond = (long)currentTime.TotalSeconds;

        if (isForceSave)
        {
            SavePlayerData();
        }

        if (OnLifeChange != null)
        {
            OnLifeChange();
        }
    }

    public void AddLiveByCountDown(int value, bool isForceSave = true)
    {
        // Zero or negative amounts return before touching lives, the timestamp or the UI.
        if (value < 1) return;
        
        playerData.live += value;
        // Capped at PLAYER_MAX_LIFE, e.g. 4 lives plus 3 with a max of 5 gives 5.
        playerData.live = Mathf.Min(SingletonMono<MainGameManager>.instance.mainGameConfigs.PLAYER_MAX_LIFE, playerData.live);

        HUDSceneCtrl.Instance.CheckHeartStatus();

        var currentTime = System.DateTime.Now - TimeHelper.dt1970;
        playerData.lastAddLifeMillisecond = (long)currentTime.TotalSeconds;

        if (isForceSave)
        {
            SavePlayerData();
        }

        if (OnLifeChange != null)
        {
            OnLifeChange();
        }
    }

    public void Add50Lifes()
    {
        
        // Unlike the other add methods, this neither caps lives nor moves the refill timestamp.
        playerData.live += 50;

        HUDSceneCtrl.Instance.CheckHeartStatus();

        SavePlayerData();

        if (OnLifeChange != null)
        {
            OnLifeChange();
        }
    }

    public void Active24HourFreeLife()
    {
        var currentTime = System.DateTime.Now - TimeHelper.dt1970;
        // Starts the unlimited window now and fills lives to max; nothing is saved here, so the
        // change is stored only by the next save.
        playerData.last24HourFreeLifeActive = (long)currentTime.TotalSeconds;
        playerData.live = SingletonMono<MainGameManager>.Instance.mainGameConfigs.PLAYER_MAX_LIFE;

        if (OnInfinityLifeChange != null)
        {
            OnInfinityLifeChange();
        }
    }

    public void ActiveCharacter()
    {
        if (GetPlayerData().gameData.characterUnlock.Count == 0)
        {
            // An empty list is filled with copies of the config items, so flag changes stay in
            // the profile.
            GetPlayerData().gameData.characterUnlock = SingletonMono<MainGameManager>.Instance.mainGameConfigs.characterUnclock.ConvertAll(item => JsonUtility.FromJson<ItemInfo>(JsonUtility.ToJson(item)));
        }

        for (int i = 0; i< GetPlayerData().gameData.characterUnlock.Count; i++)
        {
            // Type 1 marks package characters; buying turns them into Type 0 with every flag set,
            // so they count as owned, unlocked and eligible for randomCharacter.
            if(GetPlayerData().gameData.characterUnlock[i].Type == 1)
            {
                GetPlayerData().gameData.characterUnlock[i].Type = 0;
                GetPlayerData().gameData.characterUnlock[i].isBuy = true;
                GetPlayerData().gameData.characterUnlock[i].isUnlock = true;
                GetPlayerData().gameData.characterUnlock[i].isCheck = true;
            }
        }
        GetPlayerData().isBuyPackage = true;
        SavePlayerData();
    }

    public bool SpendOneLive()
    {
        // During the unlimited window a play succeeds without spending a life.
        if (IsHaveInfinityLife())
        {
            return true;
        }
        if (playerData.live > 0)
        {
            playerData.live--;
            // Only when the count lands on exactly 9 is the refill timestamp reset; other counts
            // keep the old one.
            if(playerData.live== 9)
            {
                var currentTime = System.DateTime.Now - TimeHelper.dt1970;
                playerData.lastAddLifeMillisecond = (long)currentTime.TotalSeconds; 
            }
            

            SavePlayerData();
            return true;
        }
        else
        {
            // No lives and no unlimited window: false is returned and nothing is saved.
            return false;
        }
    }

    public bool IsHaveInfinityLife()
    {
        var currentTime = System.DateTime.Now - TimeHelper.dt1970;
        // Hours are truncated, so 24.9 hours gives 24 and still counts, and the window ends at 25
        // hours; a never-activated profile has timestamp 0, which gives a huge count and false.
        long hour = (long)((currentTime.TotalSeconds - playerData.last24HourFreeLifeActive) / 3600d); 
        if(hour <= 24)
        {
            return true;
        }

        return false;
    }

    public void SetPremiumVersion(bool isPremium = true)
    {
        playerData.isPremiumGame = isPremium;

        SavePlayerData();
    }

    public void SetCharacter(int characterID)
    {
        playerData.settingPlayerData.character = characterID;
        SavePlayerData();
    }

    public void SetSong(int songID)
    {
        playerData.settingPlayerData.song = songID;
        // Song 0 turns the tutorial on and any other song turns it off.
        if(songID == 0)
        {
            SingletonMono<MainGameManager>.instance.isNeedTutorial = true;
        }
        else
        {
            SingletonMono<MainGameManager>.instance.isNeedTutorial = false;
        }
        SavePlayerData();
    }


    public void AddResultGamePlay(ResultGamePlayData data, bool isForeceSave = true)
    {
        playerData.gameData.totalGamePlay += 1;
        // The best star count for the song is kept, e.g. a 1-star run after a 3-star best leaves
        // 3; the indexer throws if the current song has no entry in songDic.
        playerData.gameData.songDic[playerData.settingPlayerData.song] = Mathf.Max(data.star, playerData.gameData.songDic[playerData.settingPlayerData.song]);
        // Unlocks happen only while PlayerPrefs has no unlockTemporarySongID, which reads as -1.
        if (PlayerPrefs.GetInt("unlockTemporarySongID", -1) == -1)
        {
            // A new song comes only when the current song is the newest unlocked one and has at
            // least 2 stars; e.g. with 4 songs unlocked, scoring 2 on song 3 (3 + 1 == 4) unlocks
            // song 4.
            if ((playerData.gameData.songDic[playerData.settingPlayerData.song] >= 2 && playerData.settingPlayerData.song + 1 == playerData.gameData.songDic.Count))
            {
                AddNewSong();
            }
            // Characters are rechecked after every result, since each result can raise the star
            // total.
            AddNewCharacter();
        }
        if (isForeceSave)
        {
            SavePlayerData();
        }

    }

    public void AddNewSong()
    {
        // The next ID is the current count; once every configured song is unlocked nothing is
        // added, but the save still runs.
        if (playerData.gameData.songDic.Count < Singleton<ConfigManager>.Instance.configSongData.count)
        {
            int newSongID = playerData.gameData.songDic.Count;
            if (!playerData.gameData.songDic.ContainsKey(newSongID))
            {
                playerData.gameData.songDic.Add(newSongID, 0);
                CheckSongUnlockAnalytic(newSongID);
                // Sets the pending song gift that GiftSongCtrl shows and then clears.
                playerData.isGiftSong = true;
                playerData.IDSongGift = newSongID;
            }

        }
        SavePlayerData();

    }

    public void AddNewCharacter()
    {
        // The total is read once, before any unlock made in this call.
        int totalStar = GetTotalStar();
        if (GetPlayerData().gameData.characterUnlock.Count == 0)
        {
            GetPlayerData().gameData.characterUnlock = SingletonMono<MainGameManager>.Instance.mainGameConfigs.characterUnclock.ConvertAll(item => JsonUtility.FromJson<ItemInfo>(JsonUtility.ToJson(item)));
        }
        for (int i = 0; i < GetPlayerData().gameData.characterUnlock.Count; i++)
        {
            // Only locked Type 0 characters whose Star threshold is met unlock; several can unlock
            // in one call, IDCharacterGift ends on the last, and saving is left to the caller.
            if (!GetPlayerData().gameData.characterUnlock[i].isUnlock && GetPlayerData().gameData.characterUnlock[i].Type == 0 && totalStar >= GetPlayerData().gameData.characterUnlock[i].Star)
            {
                GetPlayerData().gameData.characterUnlock[i].isUnlock = true;
                GetPlayerData().IDCharacterGift = i;
                playerData.isGiftCharacter = true;
                SingletonMono<AnalycticService>.Instance.LogEvent("Unlock_Character", new Dictionary<string, object>() { { "ID", i.ToString() } }, ANALYTIC_MODULE.ALL);
            }
        }
    }

    public void SavePlayerData()
    {
        Debug.Log("SAVE PLAYER DATA");

        // The whole profile is serialized, encoded and written to the ProfileService file that
        // Init reads.
        FileUtilities.JSONSerializer.TrySerialize(playerData, out fsData data);
        var strData = data.ToString();
        var encodeString = FileUtilities.EncodeData(strData);

        FileUtilities.SaveFile(Encoding.UTF8.GetBytes(encodeString), "ProfileService", false);
    }

    public int GetTotalStar()
    {
        int total = 0;
        // Sums the best stars over every song entry in songDic.
        foreach (KeyValuePair<int, int> pair in playerData.gameData.songDic)
        {
            total += pair.Value;
        }

        return total;
    }

    public int Songstar(int index)
    {
        // Indexes at or past the count return 0, e.g. with 3 entries index 3 gives 0.
        if (index > playerData.gameData.songDic.Count - 1)
        {
            return 0;
        }

        return playerData.gameData.songDic[index];
    }

    public bool CheckSongUnlockById(int id)
    {
        if (playerData.gameData.songDic.ContainsKey(id))
        {
            return true;
        }

        return false;
    }

    public void IncreaseLTVDollar(float value)
    {

        playerData.IAPLTV += value;
        // The running lifetime total is sent with one decimal, e.g. 4.99 + 0.99 = 5.98 is sent as
        // 6.0.
        Singleton<UserPropertiesHelper>.Instance.ProcessDataBigQuery(TypeProcessBQ.BuyIAP, string.Format("{0:0.0}", playerData.IAPLTV), 0);
        SavePlayerData();
    }

    public void CheckSongUnlockAnalytic(int songID)
    {
        // Logs the configured name of the newly unlocked song.
        SingletonMono<AnalycticService>.Instance.LogEvent("Song_unlock", new Dictionary<string, object>() { { "SongName", Singleton<ConfigManager>.Instance.configSongData.GetSongDataById(songID).songName } }, ANALYTIC_MODULE.ALL);
    }
}
