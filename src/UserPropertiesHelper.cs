using Evvezo.Utils;
using UnityEngine;
using Facebook.Unity;
using ObserverPattern;

/// <summary>
/// Keeps play counters and times in PlayerPrefs and hands the running totals to SegmentProperties.
/// Counters are always stored locally, but most sending and all timing calls are gated by isInit.
/// </summary>
public class UserPropertiesHelper : Singleton<UserPropertiesHelper>
{

    public const string KEY_BQ_LEVEL = "lvl";//Level of player
    public const string KEY_BQ_ADS = "FAd";//Number of ads watched
    public const string KEY_BQ_REWARDED = "RAd";//Number of rewarded ads watched
    public const string KEY_BQ_IAPLTV = "IAPLTV";//Total amount spent in IAP
    public const string KEY_BQ_SESSIOIN = "Session";//Total Ses
    public const string KEY_BQ_SONG_START = "Songstart";//Total songs start
    public const string KEY_BQ_SONG_END = "Songend";//Total songs end
    public const string KEY_BQ_SONG_BUY = "Songbuy";//Total premium songs purchased
    public const string KEY_BQ_SOURCE = "Source";
    public const string KEY_BQ_CAMPAIGN = "Campaign";
    public const string KEY_BQ_TOTAL_TIME = "Totaltime";//Time played in game (The total amount of time in seconds the user spent within the app. This will cover the time spent actively using the app as well as the time spent just playing the app passively in the background. As long as the user didn't terminate the app or reset the device)
    public const string KEY_BQ_PLAY_TIME = "TimeSP";//Time played (In seconds) in-game. Since user start play Song/Exercise → Time play until pause Song/Exercise or Receive call or Press Home key or Finish the game → Reset
    public const string KEY_BQ_UID = "UID";// unique device id/ avertising id

    private bool isInit = false;

    /// <summary>
    /// Realtime at the start of the current play segment; durationTemp holds the seconds of
    /// segments already closed by Pause.
    /// </summary>
    private float tempTimeStart;
    private float durationTemp;
    /// <summary>
    /// Realtime of the last total-time sample; it stays 0 until the first sample or Resume.
    /// </summary>
    private float lastTimeResume;
    public bool IsInit{
        get{ return isInit;}
        set{ isInit = value;}
    }

    public void InitWhenOpenGame()
    {
        //If first time play initial defaut properties
        int firstTime = PlayerPrefs.GetInt("BQ_FirstTimeFirebase", 0); //0 is first time, 1 is not
        // The same flag is read by InitSegmentGame. SetDefaultValueFirstTime sets it to 1, so
        // defaults go out once per install for as long as PlayerPrefs is kept.
        if (firstTime == 0)
        {
            
            SetDefaultValueFirstTime();
        }
    }

    #region SegmentEvent
    /// <summary>
    /// Initial values add to Segment In Game service when game is opened (send 1 time).
    /// </summary>
    public void InitSegmentGame()
    {
         //If first time play is not initial, Because we need to ensure the order and correctly of send data to Segment
        int firstTime = PlayerPrefs.GetInt("BQ_FirstTimeFirebase", 0); //0 is first time, 1 is not
        // On a launch where the flag is still 0, nothing is sent and no session is counted.
        // InitWhenOpenGame must therefore run before this on the first launch.
        if (firstTime != 0)
        {
            // Stored totals are sent first, so Session goes out with the old count and then with
            // the count plus one.
            InitialSegmentInGame();
            ProcessSegmentOpenGame();
            return;
        }
    }

    /// <summary>
    /// Increase the total session of the player (Com 1) 
    ///     Processing                  Value                                       BQ normal           Segment
    ///    BQ_NumberSession           Number of Sessions                           BQ_NumberSession     KEY_BQ_SESSIOIN           
    ///                                                                     
    /// </summary>
    private void ProcessSegmentOpenGame()
    {
        //Processing Total session
        int numberSesion = PlayerPrefs.GetInt("BQ_NumberSession", 0) + 1;
        PlayerPrefs.SetInt("BQ_NumberSession", numberSesion);
        if (isInit)
            SegmentProperties(KEY_BQ_SESSIOIN, numberSesion.ToString());
    }

    /// <summary>
    /// Set data values to each event bigquery, including: Level;FAd;  RAd; REV; IAPLTV; Session; TimeSP; Totaltime; UUID; IAPLTV;
    /// </summary>
    /// <param name="type"> Type of action process, include the play state; </param>
    /// <param name="valueOptional"> When processing public information like Level, IAPLTV, value will be set Additional by this field </param>
    /// <param name="valueChange"> Not used by the processing, Default is 0</param>
    public void ProcessDataBigQuery(TypeProcessBQ type, string valueOptional = "", int valueChange = 0)
    {
        // If application has the upper version, upload data to Segment
        if (isInit)
        {
            //Temporary called before get data
            ProcessTimeInGame(StateGameProcess.UpdateNow);
            switch (type)
            {
                case TypeProcessBQ.ShowResultSingle: //Call when end play and show the result song normally
                    UpdateBigQueryIncredementalProperties("BQ_SongEnd", KEY_BQ_SONG_END);//Total songs end
                    ProcessTimePlaying(StateOfPlaying.End);
                    break;

                case TypeProcessBQ.PauseInGamePlay://Exit to Menu or Pause Screen or Finish Online play
                    ProcessTimePlaying(StateOfPlaying.Pause);
                    break;

                case TypeProcessBQ.ResumeInGamePlay://Play Strat or Continous play
                    ProcessTimePlaying(StateOfPlaying.Resume);
                    break;
                case TypeProcessBQ.StartPlaySingle: //Call when press start play
                    UpdateBigQueryIncredementalProperties("BQ_SongStart", KEY_BQ_SONG_START);//Total songs start
                    ProcessTimePlaying(StateOfPlaying.Start);
                    break;

                /* Call update request server */
                case TypeProcessBQ.BuyIAP:
                    // IAP and premium-song values are passed through from the caller; no local
                    // counter is kept for them, unlike ads and songs.
                    SegmentProperties(KEY_BQ_IAPLTV, valueOptional);
                    break;
                case TypeProcessBQ.BuyPremiumSong:
                    SegmentProperties(KEY_BQ_SONG_BUY, valueOptional);
                    break;
                case TypeProcessBQ.ShowAdsFullScreen:
                    UpdateBigQueryIncredementalProperties("BQ_NumberAds", KEY_BQ_ADS);
                    break;
                case TypeProcessBQ.ShowVideoRewardAds:
                    UpdateBigQueryIncredementalProperties("BQ_NumberRewards", KEY_BQ_REWARDED);
                    break;
                case TypeProcessBQ.ChangeLevel:
                    SegmentProperties(KEY_BQ_LEVEL, valueOptional);
                    break;

                /**Pause and Resume Time in game*/
                case TypeProcessBQ.ApplicationPauseState:
                    // Nothing more is needed here because UpdateNow above has already added the
                    // elapsed time.
                    break;
                case TypeProcessBQ.ApplicationResumeState:
                    // Background time is counted: UpdateNow has just added the span since the last
                    // sample, and Resume then sets the mark to the same moment.
                    ProcessTimeInGame(StateGameProcess.Resume);
                    break;
            }
        }
    }


    /// <summary>
    /// Process the Time user playing (value in seconds)
    ///     Processing          Value       BQ normal 
    /// </summary>
    private void ProcessTimePlaying(StateOfPlaying state)
    {
        // Expects Start, then pairs of Pause and Resume, then End. Example: Start at 10 s, Pause
        // at 40 s (30 s kept), Resume at 100 s, End at 120 s gives 30 + 20 = 50 s.
        switch(state)
        {
            case StateOfPlaying.Start:
                tempTimeStart = Time.realtimeSinceStartup;
                durationTemp = 0;
            break;
            case StateOfPlaying.Pause:
                float timePause = Time.realtimeSinceStartup;
                durationTemp += timePause - tempTimeStart;
                break;
            case StateOfPlaying.Resume:
                tempTimeStart = Time.realtimeSinceStartup;
                break;
            case StateOfPlaying.End:
                float timeEnd = Time.realtimeSinceStartup;
                float durationEnd = durationTemp + timeEnd - tempTimeStart;
                durationTemp = 0;
                UpdateTotalPlayingTime(durationEnd);
                break;
        }
    }

    /// <summary>
    /// Update the total Playing time (Value store in seconds in PlayerPref)
    ///     Processing          Value       BQ normal 
    ///    BQ_PlayingTime      TimePlaying    TimePlaying (value is second playing game) 
    /// </summary>
    private void UpdateTotalPlayingTime(float duration)
    {
        // Playing time is summed across sessions, and the whole running total is sent, not the
        // added span.
        float timeInGame = PlayerPrefs.GetFloat("BQ_PlayingTime", 0f);
        float timeUpdate = timeInGame + duration;
        PlayerPrefs.SetFloat("BQ_PlayingTime", timeUpdate);
        SegmentProperties(KEY_BQ_PLAY_TIME, timeUpdate.ToString());
    }

    /// <summary>
    /// Process the Total Time In Game (value in seconds). Store and update real time use the game (Seconds)
    ///     Processing          Value       BQ normal 
    /// </summary>
    private void ProcessTimeInGame(StateGameProcess state)
    {
        float timeHitPause = Time.realtimeSinceStartup;
        switch(state)
        {
            case StateGameProcess.Pause:
            case StateGameProcess.UpdateNow:
                // The first sample before any Resume measures from 0, which is all the time since
                // startup.
                float timeDuration = timeHitPause - lastTimeResume;
                UpdateTimeInGame(timeDuration);
                // Moving the mark to the sample time means the same span is never added twice.
                lastTimeResume = timeHitPause;
                break;
            case StateGameProcess.Resume:
                lastTimeResume = timeHitPause;
                break;
        }
    }

    private void UpdateTimeInGame(float timeUpdate)
    {
        float timeInGame = PlayerPrefs.GetFloat("BQ_TotalTime", 0f);
        float timeWillUpdate = timeInGame + timeUpdate;
        PlayerPrefs.SetFloat("BQ_TotalTime", timeWillUpdate);
        SegmentProperties(KEY_BQ_TOTAL_TIME, timeWillUpdate.ToString());
    }

    /// <summary>
    /// Update the value of increased types, such as BQ_NumberAds, update data int to store in playerpref. Call update BQ to server
    ///     Processing          Value       BQ normal 
    ///    BQ_NumberAds         FAd           AdsFullScreen
    ///    BQ_NumberRewards     RAd           ADSRewards
    ///    BQ_SongStart         Songstart     Total songs previews started
    ///    BQ_SongEnd           Songend       Total songs previews ended
    /// </summary>
    /// <param name="prefer"> The PlayerPref need to changed value </param>
    /// <param name="key"> keyname identify the variavble will process </param>
    /// <param name="valueChange"> value need to change, default is increase 1 </param>
    private void UpdateBigQueryIncredementalProperties(string prefer, string key, int valueChange = 1)
    {
        // A missing key reads as 0, so the first full-screen ad stores and sends FAd as 1.
        int incr = PlayerPrefs.GetInt(prefer, 0);
        incr = incr + valueChange;
        PlayerPrefs.SetInt(prefer, incr);
        SegmentProperties(key,incr.ToString());
    }

    

    /// <summary>
    /// Entry point for sending a property to Segment; only active once initialised.
    /// </summary>
    /// <param name="segmentName"> The type/name identify the data type </param>
    /// <param name="value"> The data value that need to segment </param>
    private void SegmentProperties(string segmentName, string value)
    {
        // If the application is not new version to use the Segment. Do not use
        if (isInit)
        {
        }
    }

    #endregion


    /// <summary>
    /// Initial the values type first time play Game. Call At Startup Game;
    /// </summary>
    private void SetDefaultValueFirstTime()
    {
        SegmentProperties(KEY_BQ_LEVEL, "0");
        SegmentProperties(KEY_BQ_ADS, "0");
        SegmentProperties(KEY_BQ_REWARDED, "0");
        SegmentProperties(KEY_BQ_IAPLTV, "0");
        SegmentProperties(KEY_BQ_SESSIOIN, "0");
        SegmentProperties(KEY_BQ_SONG_START, "0");
        SegmentProperties(KEY_BQ_SONG_END, "0");
        SegmentProperties(KEY_BQ_SONG_BUY, "0");
        // Setting this flag to 1 makes this method run only once per install.
        PlayerPrefs.SetInt("BQ_FirstTimeFirebase",1); //1 is not first time, 0 is first time
        SingletonMono<AnalycticService>.Instance.LogEvent("FBQ_InGameFirstTime", null, ANALYTIC_MODULE.ALL);
    }

     /// <summary>
    /// Nitial values add to Segment In Game service when game is opened (Called 1 times, use for identify player.
    /// </summary>
    private void InitialSegmentInGame()
    {
        // Every value is read back from PlayerPrefs, so the totals from earlier sessions are sent
        // again on each launch.
        if (isInit)
        {
            SegmentProperties(KEY_BQ_ADS, PlayerPrefs.GetInt("BQ_NumberAds", 0).ToString());
            SegmentProperties(KEY_BQ_REWARDED, PlayerPrefs.GetInt("BQ_NumberRewards", 0).ToString());
            SegmentProperties(KEY_BQ_SESSIOIN, PlayerPrefs.GetInt("BQ_NumberSession", 0).ToString());
            SegmentProperties(KEY_BQ_SONG_START, PlayerPrefs.GetInt("BQ_SongStart", 0).ToString());
            SegmentProperties(KEY_BQ_SONG_END, PlayerPrefs.GetInt("BQ_SongEnd", 0).ToString());
            // A missing source or campaign is sent as an empty string.
            string source = PlayerPrefs.GetString("BQ_ReferSource", string.Empty); //ref source, id ads, type 
            SegmentProperties(KEY_BQ_SOURCE, source);
            string campaign = PlayerPrefs.GetString("BQ_ReferCampaign", string.Empty);//ref campaign particular ship campaign
            SegmentProperties(KEY_BQ_CAMPAIGN, campaign);
            SegmentProperties(KEY_BQ_TOTAL_TIME, PlayerPrefs.GetFloat("BQ_TotalTime", 0f).ToString()); //total time in game seconds
            SegmentProperties(KEY_BQ_PLAY_TIME, PlayerPrefs.GetFloat("BQ_PlayingTime", 0f).ToString());
            SegmentProperties(KEY_BQ_UID, SingletonMono<AdsService>.Instance.GetAdvertiseId()); //Unique Device ID
        }
    }

    private enum StateOfPlaying
    {
        Start,
        Pause,
        Resume,
        End
    }

    private enum StateGameProcess
    {
        Pause,
        Resume,
        UpdateNow
    };
}
