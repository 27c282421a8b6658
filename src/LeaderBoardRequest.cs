/*
 * Builds leaderboard payloads from the local player data and the main game config, and posts them
 * with HttpRequestApi.SendMicroChallenge to URLs from that config. Each send method wraps its
 * payload in a DataMicroservice container and hands the raw HTTPResponse to an optional callback.
 * No method in this class reads the response classes, so they only describe reply shapes. All
 * sends go through a lazily created singleton.
 */
using BestHTTP;
using System;
using System.Collections.Generic;
using UnityEngine;
using Evvezo.Utils;

public class LeaderBoardRequest : MonoBehaviour
{
    public class SyncLocalData
    {
    }
    /// <summary>
    /// Response counterpart of InforChange: the same level, isVip and updatedIndex plus
    /// totalRanking, totalStar and totalCrown.
    /// </summary>
    public class Changed
    {
        public int updatedIndex { get; set; }
        public int level { get; set; }
        public int totalRanking { get; set; }
        public int totalStar { get; set; }
        public int totalCrown { get; set; }
        public int isVip { get; set; }
    }
    /// <summary>
    /// Per-song entry stored in songData under the song id as a string.
    /// </summary>
    public class Id
    {
        public int crown { get; set; }
        public int score { get; set; }
        public int star { get; set; }
        public int id { get; set; }
        public int isFavorite { get; set; }
    }
    public class Unchanged
    {
        public string deviceID { get; set; }
        public string fbID { get; set; }
        public string fbName { get; set; }
    }


    #region Data
    
    /// <summary>
    /// Shared by the login and update requests; every nested part is created up front so the send
    /// methods only assign values.
    /// </summary>
    public class DataLogin
    {
        public DataRequest userData = new DataRequest();
    }

    /// <summary>
    /// Request side: InforChange here carries fewer fields than the Changed returned in
    /// DataResponse.
    /// </summary>
    public class DataRequest
    {
        public Unchanged unchanged = new Unchanged();
        public InforChange changed = new InforChange();
        public SyncLocalData syncLocalData = new SyncLocalData();
        public Dictionary<string, Id> songData = new Dictionary<string, Id>();
    }
    public class InforChange
    {
        public int level;
        public int isVip;
        public int updatedIndex;
    }
    #endregion

    #region response
    public class SystemInfo
    {
        public DateTime updatedAt { get; set; }
        public DateTime createdAt { get; set; }
    }
    public class DataResponse
    {
        public Unchanged unchanged = new Unchanged();
        public SystemInfo systemInfo = new SystemInfo();
        public SyncLocalData syncLocalData = new SyncLocalData();
        public Changed changed = new Changed();
        public Dictionary<string, Id> songData = new Dictionary<string, Id>();
    }
    public class DataReturn
    {
        /// <summary>
        /// isNew sits beside the returned data rather than inside it.
        /// </summary>
        public bool isNew;
        public DataResponse data = new DataResponse();
    }
    public class LoginResponse
    {
        public int resultCode;
        public long serverTime;
        public DataReturn dataReturn = new DataReturn();
    }
    #endregion

    
    #region leaderBoard for each song
    public  class DataGetEachSong
    {
        public string fbID;
        public int score;
        public int songID;
        public int level;
        public string fbName;
    }
    [Serializable]
    public class ListUsers
    {
        public int score { get; set; }
        public int isVip { get; set; }
        public string fbID { get; set; }
        public int level { get; set; }
        public string fbName { get; set; }
        public int index { get; set; }
    }
    public class DataReturnEachSong
    {
        public ListUsers[] listUsersUp { get; set; }
        public ListUsers[] listUsersDown { get; set; }
    }
    /// <summary>
    /// Holds two ListUsers arrays and indexMe alongside the usual resultCode and serverTime.
    /// </summary>
    public class DataEachSongResponse
    {    
        public int resultCode { get; set; }
        public long serverTime { get; set; }
        public DataReturnEachSong dataReturn = new DataReturnEachSong();
        public int indexMe { get; set; }
    }
    #endregion

    static LeaderBoardRequest instance;
    LeaderBoardRequest () { }

    public static LeaderBoardRequest Instance
    {
        get
        {
            // Created with new rather than AddComponent, so this instance is not attached to any
            // GameObject; Unity's == null is always true for it, so the reference is checked.
            if (ReferenceEquals(instance, null))
            {
                instance = new LeaderBoardRequest();


            }
            return instance;
        }
    }
    
   
    /// <summary>
    /// Posts fbID, fbName, device id, level and update index, plus one songData entry for the
    /// selected song, to LoginLeaderBoardUrl.
    /// </summary>
    public void SendLoginApi(Action<HTTPResponse> callBack = null)
    {
        HttpRequestApi.DataMicroservice<DataLogin> dataPost = new HttpRequestApi.DataMicroservice<DataLogin>();
        DataLogin data = new DataLogin();
      
        data.userData.unchanged.deviceID = SystemHelper.deviceUniqueID;
        data.userData.unchanged.fbID = PlayerDataService.Instance.GetPlayerData().FacebookId;
        data.userData.unchanged.fbName = PlayerDataService.Instance.GetPlayerData().FacebookName;

        data.userData.changed.level = PlayerDataService.Instance.GetPlayerData().level;
        // isVip is always sent as 0, whatever the player data holds.
        data.userData.changed.isVip = 0;
        data.userData.changed.updatedIndex = PlayerDataService.Instance.GetPlayerData().UpdateIndexLeaderBoard;
      
        Id Id = new Id();
        Id.id = PlayerDataService.Instance.GetPlayerData().settingPlayerData.song;
        // star, crown and isFavorite are fixed values; only id and score come from data, the score
        // being the config's TotalScoreGame.
        Id.star = 3;
        Id.crown = 0;
        Id.isFavorite = 0;
        Id.score = MainGameManager.Instance.mainGameConfigs.TotalScoreGame;
        // Add would throw on a repeated key, but this dictionary is new and gets a single entry.
        data.userData.songData.Add(Id.id.ToString(), Id);

        dataPost.data = data;
        // The null check lets callers omit the callback; the response is passed on unchanged.
        HttpRequestApi.SendMicroChallenge<DataLogin>(MainGameManager.Instance.mainGameConfigs.LoginLeaderBoardUrl, dataPost, (resp) => {
            if (callBack != null)
            {
                callBack(resp);
            }
        });
    }

    public void SendGetFriendInfo(Action<HTTPResponse> callback = null)
    {
    }
    /// <summary>
    /// Builds the same payload as SendLoginApi but posts it to UpdateUserDataUrl.
    /// </summary>
    public void SendUpdateUserData(Action<HTTPResponse> callBack = null)
    {
        HttpRequestApi.DataMicroservice<DataLogin> dataPost = new HttpRequestApi.DataMicroservice<DataLogin>();
        DataLogin data = new DataLogin();

        data.userData.unchanged.deviceID = SystemHelper.deviceUniqueID;
        data.userData.unchanged.fbID = PlayerDataService.Instance.GetPlayerData().FacebookId;
        data.userData.unchanged.fbName = PlayerDataService.Instance.GetPlayerData().FacebookName;

        data.userData.changed.level = PlayerDataService.Instance.GetPlayerData().level;
        data.userData.changed.isVip = 0;
        data.userData.changed.updatedIndex = PlayerDataService.Instance.GetPlayerData().UpdateIndexLeaderBoard;
   
        Id Id = new Id();
        Id.id = PlayerDataService.Instance.GetPlayerData().settingPlayerData.song;
        Id.star = 3;
        Id.crown = 0;
        Id.isFavorite = 0;
        Id.score = MainGameManager.Instance.mainGameConfigs.TotalScoreGame;
        data.userData.songData.Add(Id.id.ToString(), Id);

        dataPost.data = data;
        HttpRequestApi.SendMicroChallenge<DataLogin>(MainGameManager.Instance.mainGameConfigs.UpdateUserDataUrl, dataPost, (resp) => {
            if (callBack != null)
            {
                callBack(resp);
            }
        });
    }

    /// <summary>
    /// Sends a flat payload for the selected song with fbID, fbName, level and score, without the
    /// unchanged/changed split of the login payload.
    /// </summary>
    public void SendGetEachSongRanking(Action<HTTPResponse> callback = null)
    {
        HttpRequestApi.DataMicroservice<DataGetEachSong> dataPost = new HttpRequestApi.DataMicroservice<DataGetEachSong>();
        DataGetEachSong data = new DataGetEachSong();
        data.fbID = PlayerDataService.Instance.GetPlayerData().FacebookId;
        data.fbName = PlayerDataService.Instance.GetPlayerData().FacebookName;
        data.songID = PlayerDataService.Instance.GetPlayerData().settingPlayerData.song;
        data.level = PlayerDataService.Instance.GetPlayerData().level;
        data.score = MainGameManager.Instance.mainGameConfigs.TotalScoreGame;

        dataPost.data = data;
        // Posted to GetEachSongRankingUrl; the callback receives the raw response.
        HttpRequestApi.SendMicroChallenge<DataGetEachSong>(MainGameManager.Instance.mainGameConfigs.GetEachSongRankingUrl, dataPost, (resp) => {
            if(callback != null)
            {
                callback(resp);
            }
        }); 
    }
 
}
