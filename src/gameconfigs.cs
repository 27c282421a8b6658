/*
 * Serializable game settings: links and versions for remote config files, analytics and
 * attribution switches, player life and speed values, ad intervals, screen sizes, leaderboard
 * endpoints, and languages left out of a release. Each field has a default that stays in effect
 * unless the serializer fills it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// [Serializable] lets Unity's serializer, including JsonUtility, read and write the public fields.
/// </summary>
[Serializable]
public class GameConfigs
{
  public int version = 1;
  public int storeDataVersion = 0;

  public string StoreOfficalLink = "http://studio.example";
  
	/// <summary>
	/// Each config file has a link and a version, with song data split across two links, A and B.
	/// </summary>
	public string ConfigSongData_LinkA = string.Empty;
	public string ConfigSongData_LinkB = string.Empty;
	public int ConfigSongData_Version = 1;

  public string ConfigUserLevel_Link = string.Empty;
	public int ConfigUserLevel_Version = 1;

	public string ConfigDailyReward_Link = string.Empty;
	public int ConfigDailyReward_Version = 1;

	public string ConfigLocalization_Link = string.Empty;
	public int ConfigLocalization_Version = 1;
	
	public string ConfigIAPData_Link = string.Empty;
	public int ConfigIAPData_Version = 1;

	public bool ENABLE_LOG_ANALYTICS = false;

  public int BASE_PLAYER_SPEED = 4;
  public int PLAYER_MAX_LIFE = 10;
  /// <summary>
  /// 180 seconds, that is, three minutes.
  /// </summary>
  public int PLAYER_REFILL_LIFE_SECOND = 180;
  public int PLAYER_CONTINUE_COUNTDOWN_SECOND = 10;

  public int DIAMOND_VIDEO_REWARD = 50;

  public int TotalScoreGame = 0;

  public bool APPFLYER_ENABLE = true;
  public string APPFLYER_ANDROID_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";
  public string APPFLYER_IOS_DEV_KEY = string.Empty;

  public bool ENABLE_DIE_ADS_INTERVAL = true;
  public int INTERVAL_ADS_TIME = 120;
  public int DIE_INTERVAL_ADS_COUNT = 3;

  public string TS_ACC_NAME = "YOUR_TAPSTREAM_ACCOUNT";
	public string TS_SECRET_SDK = "YOUR_TAPSTREAM_SECRET";
  public string TS_IDFA_IOS = string.Empty;

  /// <summary>
  /// Portrait sizes: height exceeds width in both the HD and SD pairs.
  /// </summary>
  public int HD_WIDTH = 640;
  public int HD_HEIGHT = 1136;
  public int SD_WIDTH = 480;
  public int SD_HEIGHT = 854;

  public int NodeScore = 5;
  public List<ItemInfo> characterUnclock = new List<ItemInfo>();

  public string LoginLeaderBoardUrl = "https://functions.example/login";
  public string GetFriendInfoUrl = "https://functions.example/getFrinedInfo";
  public string UpdateUserDataUrl = "https://functions.example/updateUserData";
  public string GetEachSongRankingUrl = "https://functions.example/getEachSongRanking"; 
 

  /// <summary>
  /// Example: grep for usage of this variable  to see which language we will ignore when language release
  /// </summary>
  public List<string> IGNORE_LANGUAGE_LIST = new List<string>
  {
    "Vietnamese",
    "Japanese",
    "Korean",
    "ChineseSimplified",
    "ChineseTraditional"
  };
}
