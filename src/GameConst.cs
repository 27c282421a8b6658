/*
 * Collects shared game settings: a few mutable static flags, build identifiers, analytics event
 * names for ads, keys for PlayerPrefs and saved user data, local config file names, and links.
 * Most members are compile-time constants. The secret key is the one value looked up at run time,
 * through the GlobalKey singleton.
 */
using Evvezo;
using Evvezo.Utils;

public class GameConst
{
  /// <summary>
  /// A mutable static shared by all callers; a change lasts until the class is loaded again.
  /// </summary>
  public static bool IS_AUTO_PLAY = false;

  public const string unityServiceId = "YOUR_UNITY_SERVICE_ID";
  /// <summary>
  /// IsEncypt below always returns false because this field is a const.
  /// </summary>
  private const bool isEncypt = false;

  public static bool IsEncypt
  {
    get
    {
      return isEncypt;
    }
  }

  /// <summary>
  /// Not cached here: each read asks the GlobalKey singleton, which loads the GameKey prefab on
  /// first use and then returns its key field.
  /// </summary>
  public static string SecretKey
  {
    get
    {
      /// Global config
      return SingletonMono<GlobalKey>.Instance.GetGlobalKey();

    }
  }

  public static bool isRate = false;
  public static int RateMaxLate = 4;
  public static int RateLater = 0;

  /// <summary>
  /// These are read-only statics rather than consts, so other assemblies read the current value at
  /// run time instead of a copy fixed when they were compiled.
  /// </summary>
  public static readonly string VERSION = "2.9.0";
  public static readonly string BUILD_NUMBER = "1801251142";

  /// <summary>
  /// Event names for the FullAds lifecycle, from request through show, finish, click and expiry.
  /// </summary>
  public const string ADS_GAME_READY = "FullAds_Game_Ready";
  public const string ADS_REQUEST = "FullAds_Request";
  public const string ADS_REQUEST_FAILED = "FullAds_Request_Failed";
  public const string ADS_REQUEST_SUCCESS = "FullAds_Request_Success";
  public const string ADS_BEGIN_SHOW = "FullAds_Show";
  public const string ADS_FINISH = "FullAds_Finish";
  public const string ADS_CLICK = "FullAds_Click";
  public const string ADS_EXPIRED = "FullAds_Expired";
  public const string GAMEPLAY_BUTTON_BONUS = "bonus";
  public const string GAMEPLAY_BUTTON_START = "start";
  /// <summary>
  /// These two end in an underscore, unlike the bonus and start names.
  /// </summary>
  public const string GAMEPLAY_BUTTON_SIMPLE = "simple_";
  public const string GAMEPLAY_BUTTON_MULTI = "multi_";

  /// <summary>
  /// The same lifecycle names for video ads, plus a show error, a cancel and a reward type.
  /// </summary>
  public const string VIDEOADS_REQUEST = "VideoAds_Request";
  public const string VIDEOADS_REQUEST_FAILED = "VideoAds_Request_Failed";
  public const string VIDEOADS_REQUEST_SUCCESS = "VideoAds_Request_Success";
  public const string VIDEOADS_SHOW = "VideoAds_Show";
  public const string VIDEOADS_SHOW_ERROR = "VideoAds_ShowError";
  public const string VIDEOADS_FINISH = "VideoAds_Finish";
  public const string VIDEOADS_CANCEL = "VideoAds_Cancel";
  public const string VIDEOADS_CLICK = "VideoAds_Click";
  public const string VIDEOADS_EXPIRED = "VideoAds_Expired";
  public const string VIDEOADS_REWARD_TYPE = "VideoAds_RewardType";

   /// <summary>
  /// Chartboost tags
  /// </summary>
  public const string CB_CR_SONGLIST = "CR_SONG_LIST";
  public const string CB_CR_LEADERBOARD = "CR_LEADERBOARD";

  public const string UNITYADS = "unity";
  public const string OGURYADS = "ogury";
  public const string IRONSOURCE = "ironsrc";

  /// <summary>
  /// Permissions key
  /// </summary>
  public const string PERMISSION_REQUEST = "PERMISSION_REQUEST";
  /// <summary>
  /// The Android permission string for reading external storage.
  /// </summary>
  public const string STORAGE_PERMISSION = "android.permission.READ_EXTERNAL_STORAGE";

  /// <summary>
  /// Profile key
  /// </summary>
  public const string LocalRankLevel = "LocalRankCache";
  /// <summary>
  /// Contains a {0} placeholder to fill with string.Format before use.
  /// </summary>
  public const string Link_Graph_Avatar_FB = "https://graph.facebook.com/{0}/picture?type=large";

  /// <summary>
  /// Live config for console build
  /// </summary>
  public const bool BUILD_LIVE = false;

  /// <summary>
  /// Any code can read this, but only code in the same assembly can set it.
  /// </summary>
  public static int CountCharacterChecked { get; internal set; }

  public const string iconNotify = "notify_icon_small1";
  /// <summary>
  /// DailyReward uses this alpha icon as app_icon on its reminder notifications.
  /// </summary>
  public const string iconNotifyAlpha = "notify_icon_small_alpha";

  #region PlayerPref Key
  public const string DEVICE_ID_PREF = "cache_id";

  public const string PREF_CONFIG_SONGDATA_VERSION = "pref_config_songdata_version";
  public const string PREF_CONFIG_LEVEL_VERSION = "pref_config_level_version";
  public const string PREF_CONFIG_LOCALIZATION_VERSION = "pref_config_localization_version";
  public const string PREF_CONFIG_DAILY_REWARD_VERSION = "pref_config_daily_reward";
  public const string PREF_CONFIG_IAP_DATA_VERSION = "pref_config_iap_data";
  #endregion

  #region  Local Config
  public const string FILE_NAME_LOCAL_CONFIG_MAIN = "gameconfig";

  public const string FILE_NAME_LOCAL_CONFIG_SONGDATA = "";
  public const string FILE_NAME_LOCAL_CONFIG_SONGDATAA = "configsongdataff003A_v3";
  public const string FILE_NAME_LOCAL_CONFIG_SONGDATAB = "configsongdataff003B_v3";

  public const string FILE_NAME_LOCAL_CONFIG_LEVEL = "configlevel";
  public const string FILE_NAME_LOCAL_CONFIG_LOCALIZATION = "configLocalization";
  public const string FILE_NAME_LOCAL_CONFIG_DAILYREWARD = "configdailyreward";
  public const string FILE_NAME_LOCAL_CONFIG_IAP_DATA = "configIapData";

  public const string FILE_NAME_LOCAL_CONFIG_OPTION = "configOption";
  #endregion

  #region UserData key
  public const string USER_DATA_ACHIVEMENT = "ArchivementService";
  public const string USER_DATA_DAILYQUEST = "DailyQuestService";
  public const string USER_DATA_PROFILE = "ProfileService";
  public const string USER_LOG_ACTION = "ActionService";
  public const string USER_INBOX_DATA = "InboxService";

  public const string USER_INVITABLE_FRIENDS = "InvitableFriends";
  public const string USER_INVITABLE_FRIENDS_FB_AFTER_PAGING_TOKEN = "AfterPagingToken";

  public const string USER_INVITED_FRIENDS = "InvitedFriends";
  #endregion

  #region References Link
  public const string LINK_FACEBOOK_APP = "https://fb.me/YOUR_FACEBOOK_APP_LINK_ID";
  public const string APP_ICON_URL = "https://assets.example/topbillboard.png";
  #endregion

  #region AB Content
  /// <summary>
  /// Both end in an underscore, so they serve as prefixes joined with another part to form a key.
  /// </summary>
  public const string AB_CONTENT_CACHE = "AB_CONTENT_CACHE_";
  public const string AB_CONTENT_VERSION = "AB_CONTENT_VERSION_";
  public static long secondAdd;
  #endregion

  public const string CACHE_THEME_PREF = "CACHE_THEME_PREF";

  public static bool isAuto = false;

  #region Option Level key
  public const string OPTION_SOUND = "OPTION_SOUND";
  public const string OPTION_MUSIC = "OPTION_MUSIC";
  /// <summary>
  /// LanguageItemCtrl reads and writes this key, with 0 as the default when it is unset.
  /// </summary>
  public const string OPTION_LANGUAGE = "OPTION_LANGUAGE";
  public const string PREFER_RateUs = "RATEUS";
  /// <summary>
  /// DailyReward stores the last close time under this key as an MMddHHmm int; the same text is
  /// also its notification event name.
  /// </summary>
  public const string PREFER_DateTimeClose = "DATETIMECLOSE";

  public const string PREFER_BQ_FIRST_TIME_FIREBASE = "BQ_FirstTimeFirebase";
  public const string PREFER_BQ_INCREMENTAL_ADS = "BQ_NumberAds";
  public const string PREFER_BQ_INCREMENTAL_REWARDS = "BQ_NumberRewards";
  public const string PREFER_BQ_INCREMENTAL_IAPLTV = "BQ_NumberIAPLTV";
  public const string PREFER_BQ_INCREMENTAL_SESSION = "BQ_NumberSession";
  public const string PREFER_BQ_INCREMENTAL_SONG_START = "BQ_SongStart";
  public const string PREFER_BQ_INCREMENTAL_SONG_END = "BQ_SongEnd";
  public const string PREFER_BQ_INCREMENTAL_RUBY_RECEIVE = "BQ_RubyReceive";
  public const string PREFER_BQ_REFER_SOURCE = "BQ_ReferSource";
  public const string PREFER_BQ_REFER_CAMPAIGN = "BQ_ReferCampaign";
  public const string PREFER_BQ_TOTAL_TIME = "BQ_TotalTime";
  public const string PREFER_BQ_TIME_PLAY = "BQ_PlayingTime";

  public const string PREFER_FBQ_StartFirst = "FBQ_Start_First";
  public const string PREFER_FBQ_FinishCountDownFirst = "FBQ_FinishSongFirst";
  public const string PREFER_FBQ_ShowResultFirst = "FBQ_ShowResultFirst";
  #endregion
}
