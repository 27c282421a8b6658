/*
 * Drives the main menu HUD: it shows the player's lives with a refill countdown, a 24-hour
 * infinite-heart timer, a popup message and buttons that open scenes or child layers. Enabling the
 * object subscribes to rewarded-video and player-data events and redraws the life display, and
 * disabling it unsubscribes. Life refill and the infinite-heart timer run as coroutines started by
 * name, so each restart stops the running one first. A finished rewarded video, gated by the
 * tryThisSong flag, sets trySongID as the current song, opens the play scene and records that song
 * as played.
 */
using Evvezo.CrossPromotion;
using Evvezo.Utils;
using DG.Tweening;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HUDSceneCtrl : MoreMountains.Tools.PersistentSingleton<HUDSceneCtrl>
{
    [Header("HUD")]
    public GameObject profileHUD;
    private bool isShowHUD = false;


    #region LIFE
    [Header("Life Properties")]
    public Text lbLife;
    public GameObject settingBtn;
    public GameObject lifeCountDownObj;
    public Image lifeCountDownFill;
    #endregion
    #region Premium Layer
    [Header("BuyPremiumLayer")]
    public GameObject premiumLayerPrefab;
    /// <summary>
    /// Nothing in this class reads or sets this flag or premiumLayerCtrl; ShowPremiumLayer opens
    /// the shop scene instead.
    /// </summary>
    private bool isInitPremiumLayer = false;
    private PremiumLayerCtrl premiumLayerCtrl;
    #endregion
    #region Buy MoreDiamond
    [Header("BuyMoreDiamond")]
    public GameObject buyDiamondLayerPrefab;
    /// <summary>
    /// Set on the first ShowBuyDiamondLayer call so the prefab is instantiated once and reused
    /// afterwards.
    /// </summary>
    private bool isInitBuyDiamondLayer = false;
    private BuyDiamondLayerCtrl buyDiamondLayerCtrl;
    #endregion
    #region Dialog
    [Header("Popup Message")]
    public CanvasGroup CGMessage;
    public TextMeshProUGUI lbMessage;
    public GameObject btnPlayMessage;
    public GameObject btnConfirmMessage;
    public GameObject DailyReward;
    
    #endregion

    #region Script Controll
    [Header("Script Controller")]
    private int previousIdSong;

    [SerializeField]
    private LeaderBoardUICtrl leaderBoardUICtrl;
    [SerializeField]
    private CharacterLayerCtrl characterLayerCtrl;
    [SerializeField]
    private GiftSongCtrl giftSongCtrl;
    [SerializeField]
    private GiftCharacterCtrl giftCharacterCtrl;
    [SerializeField]
    private NoticeUnlockCtrl noticeUnlockCtrl;
    [SerializeField]
    private ExitCtrl exitCtrl;
    [Header("PermissionAndroid")]
    [SerializeField]
    private PermissionAndroidLayerCtrl permissionAndroidLayerCtrl;

    [Header("Infinity Heart")]
    [SerializeField]
    private Text lbHeartDuration;
    [SerializeField]
    private GameObject infinityHeartObj;
    [SerializeField]
    private GameObject normalHeartObj;
    /// <summary>
    /// Cached once and reused by the infinite-heart coroutine on every tick.
    /// </summary>
    private WaitForSeconds timeDelayPerSecond = new WaitForSeconds(1f);
    #endregion
    [Header("Try this song")]
    [SerializeField]
    public int trySongID;
    [HideInInspector]
    public bool tryThisSong = false;
    /// <summary>
    /// Shows cross-promotion ads and activates the daily reward object once, when the singleton
    /// starts.
    /// </summary>
    private void Start()
    {
        SingletonMono<InHouseCrossPromotion>.Instance.ShowCrossAds();
        DailyReward.SetActive(true);
    }
    void OnEnable()
    {
        // Paired with the removal in OnDisable so a disabled HUD gets no video callbacks.
        AdsService.callbackRewardedVideo += OnWatchVideoFinish;
        RefreshUI();
        RegisterDataEvent();
    }
    void OnDisable()
    {
        AdsService.callbackRewardedVideo -= OnWatchVideoFinish;
        UnRegisterDataEvent();
    }
    #region Life
    /// <summary>
    /// Whole refill periods since the last life was added become new lives, and the remainder is
    /// the time already spent on the next one. With a 600 second refill and 1450 seconds elapsed,
    /// lifeAdd is 2 and cooling is 250.
    /// </summary>
    void CheckCurrentLife()
    {
        long cacheLastAddLifeMillisecond = Singleton<PlayerDataService>.instance.GetPlayerData().lastAddLifeMillisecond;
        TimeSpan dt = (DateTime.Now - TimeHelper.dt1970);
        // The stored value is subtracted directly from whole seconds since the 1970 reference, so
        // both are in the same unit here.
        int second = (int)(dt.TotalSeconds - cacheLastAddLifeMillisecond);

        int lifeAdd = second / SingletonMono<MainGameManager>.instance.mainGameConfigs.PLAYER_REFILL_LIFE_SECOND;
        int cooling = second - lifeAdd * SingletonMono<MainGameManager>.instance.mainGameConfigs.PLAYER_REFILL_LIFE_SECOND;
        AddPlayerLife(lifeAdd, cooling);
    }

    /// <summary>
    /// Adds the lives, then counts down only the part of the refill period still missing. With a
    /// 600 second refill and cooling 250, the countdown starts at 350 seconds. At or above the
    /// maximum the countdown is stopped and hidden.
    /// </summary>
    void AddPlayerLife(int lifeAdd, int coolingSecond)
    {
        Singleton<PlayerDataService>.instance.AddLiveByCountDown(lifeAdd, true);

        int totalSecond = SingletonMono<MainGameManager>.instance.mainGameConfigs.PLAYER_REFILL_LIFE_SECOND - coolingSecond;
        if (Singleton<PlayerDataService>.instance.GetPlayerData().live < SingletonMono<MainGameManager>.instance.mainGameConfigs.PLAYER_MAX_LIFE)
        {
            // Stopping by name first keeps a single countdown running even when called again
            // before the last one ended.
            StopCoroutine("CountDownSecond");
            StartCoroutine("CountDownSecond", totalSecond);
        }
        else
        {
            StopCoroutine("CountDownSecond");
            lifeCountDownObj.SetActive(false);
        }
    }

    public int TimeCountDown;
    /// <summary>
    /// Ticks once a second; the fill grows from the share already spent toward full. Starting at
    /// 350 of 600, the first tick shows 1 - 349/600, about 0.42.
    /// </summary>
    IEnumerator CountDownSecond(int totalSecond)
    {
        TimeCountDown = totalSecond;
        lifeCountDownObj.SetActive(true);
        while (TimeCountDown > 0)
        {
            TimeCountDown--;
            lifeCountDownFill.fillAmount = 1f - (float)TimeCountDown / (float)SingletonMono<MainGameManager>.instance.mainGameConfigs.PLAYER_REFILL_LIFE_SECOND;
            yield return new WaitForSeconds(1f);
        }

        lifeCountDownObj.SetActive(false);
        // Adding one life with zero cooling makes the next countdown, if still below the maximum,
        // last a full refill period.
        AddPlayerLife(1, 0);
    }
    #endregion

    /// <summary>
    /// The confirm button moves left to make room when the play button is shown and is centred when
    /// it is hidden; the group then fades in over half a second.
    /// </summary>
    public void ShowMessage(string text, bool isShowButtonOK = true)
    {
        CGMessage.gameObject.SetActive(true);
        lbMessage.text = text;

        CGMessage.blocksRaycasts = true;
        btnPlayMessage.SetActive(isShowButtonOK);
        if (isShowButtonOK)
        {
            btnConfirmMessage.transform.localPosition = new Vector3(-225, -100, 0);
        }
        else
        {
            btnConfirmMessage.transform.localPosition = new Vector3(0, -100, 0);
        }
        CGMessage.DOFade(1, 0.5f);
    }
    public void CheckAndroidPermission()
    {
        // Shows the request only if the stored preference is still 0, it has not been shown this
        // session and the storage permission is not granted.
        if (PlayerPrefs.GetInt("PERMISSION_REQUEST", 0) == 0 && !SingletonMono<MainGameManager>.Instance.IsShowPermissionRequest && !AndroidPermissionsManager.IsPermissionGranted("android.permission.READ_EXTERNAL_STORAGE"))
        {
            permissionAndroidLayerCtrl.ShowRequestPermission();
            // Marks the request as shown so later calls in the same session skip it.
            SingletonMono<MainGameManager>.Instance.IsShowPermissionRequest = true;
        }
    }
    public void SetupPreviousSong(int id)
    {
        // Stored here so PlayPreviousSong can restart that song later.
        previousIdSong = id;
    }
    public void PlayPreviousSong()
    {
        Singleton<PlayerDataService>.Instance.SetSong(previousIdSong);
        SingletonMono<MainGameManager>.Instance.OpenPlaySceneUnity();
    }
    /// <summary>
    /// Redraws the life label and heart state from the saved player data, called on enable and on
    /// every life change event.
    /// </summary>
    void RefreshUI()
    {
        PlayerDataModel playerData = Singleton<PlayerDataService>.Instance.GetPlayerData();

        // Below the maximum the elapsed time is turned into lives and a new countdown; otherwise
        // the countdown is hidden.
        if (Singleton<PlayerDataService>.instance.GetPlayerData().live < SingletonMono<MainGameManager>.instance.mainGameConfigs.PLAYER_MAX_LIFE)
        {
            CheckCurrentLife();
        }
        else
        {
            StopCoroutine("CountDownSecond");
            lifeCountDownObj.SetActive(false);
        }
        lbLife.text = string.Format("{0:#,0.#}", Singleton<PlayerDataService>.instance.GetPlayerData().live.ToString());
        CheckHeartStatus();
    }
    void OnLifeChange()
    {
        RefreshUI();
    }
    public void CheckHeartStatus()
    {
        TimeSpan dt = (DateTime.Now - TimeHelper.dt1970);
        // This value is the seconds elapsed since the free-life activation, not the time
        // remaining.
        long timeLeft = (long) ( dt.TotalSeconds - Singleton<PlayerDataService>.Instance.GetPlayerData().last24HourFreeLifeActive);
        // 86400 seconds is the 24-hour window; inside it the infinite heart replaces the normal
        // one.
        if (timeLeft <= 86400)
        {
            infinityHeartObj.SetActive(true);
            normalHeartObj.SetActive(false);
            
            // Started by its name, so the countdown of an earlier refresh is stopped first.
            StopCoroutine("IERunInfinityHeartCountDown");
            StartCoroutine("IERunInfinityHeartCountDown", timeLeft);
        }
        else
        {
            infinityHeartObj.SetActive(false);
            normalHeartObj.SetActive(true);
        }
    }

    /// <summary>
    /// Counts down the rest of the 24 hours. Activated 3600 seconds ago, remainTime starts at 82800
    /// and the label reads 22:59:59 after the first tick. The label stays blank during that first
    /// second.
    /// </summary>
    IEnumerator IERunInfinityHeartCountDown(long timeLeft)
    {
        lbHeartDuration.text = string.Empty;

        long remainTime = (long) 86400 - timeLeft;
        while (remainTime > 0)
        {
            yield return timeDelayPerSecond;
            remainTime--;
            TimeSpan time = TimeSpan.FromSeconds(remainTime);
            lbHeartDuration.text = string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
        }

        // When the window runs out, the normal heart comes back without another data check.
        infinityHeartObj.SetActive(false);
        normalHeartObj.SetActive(true);
    }
    void OnInfinityLifeChange()
    {
        // RefreshUI may start the life countdown again, so it is stopped and hidden afterwards.
        RefreshUI();
        StopCoroutine("CountDownSecond");
        lifeCountDownObj.SetActive(false);
    }
    /// <summary>
    /// Both handlers only call RefreshUI, so any life or infinite-life change in the data service
    /// redraws the HUD.
    /// </summary>
    void RegisterDataEvent()
    {
        Singleton<PlayerDataService>.Instance.OnLifeChange += OnLifeChange;
        Singleton<PlayerDataService>.Instance.OnInfinityLifeChange += OnInfinityLifeChange;
    }

    void UnRegisterDataEvent()
    {
        Singleton<PlayerDataService>.Instance.OnLifeChange -= OnLifeChange;
        Singleton<PlayerDataService>.Instance.OnInfinityLifeChange -= OnInfinityLifeChange;
    }
    public void ShowPremiumLayer()
    {
        MoreMountains.Tools.Singleton<SoundPalette>.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
        SingletonMono<MainGameManager>.instance.OpeneScene(SCENE_NAME.ShopScene.ToString(), false);
    }
    /// <summary>
    /// The prefab is instantiated under this transform on the first call only; later calls show the
    /// same instance.
    /// </summary>
    public void ShowBuyDiamondLayer()
    {
        if (!isInitBuyDiamondLayer)
        {
            GameObject go = GameObject.Instantiate(buyDiamondLayerPrefab, transform);
            go.transform.localPosition = Vector3.zero;
            buyDiamondLayerCtrl = go.GetComponent<BuyDiamondLayerCtrl>();
            buyDiamondLayerCtrl.Show();
            isInitBuyDiamondLayer = true;
        }
        else
        {
            buyDiamondLayerCtrl.Show();
        }
    }
    public void HideBuyDiamondLayer()
    {
        // buyDiamondLayerCtrl is only set by ShowBuyDiamondLayer, so this must follow at least one
        // call to it.
        buyDiamondLayerCtrl.Hide();
    }
    /// <summary>
    /// A song gift and a character gift are checked on their own, so both panels can open in one
    /// call.
    /// </summary>
    public void CheckGiftResult()
    {
        if (Singleton<PlayerDataService>.Instance.GetPlayerData().isGiftSong)
        {
            OnShowGiftSong();
        }
        if (Singleton<PlayerDataService>.Instance.GetPlayerData().isGiftCharacter)
        {
            OnShowGiftCharacter();
        }
    }
    public void OnBuyDiamondClicked()
    {
        ShowPremiumLayer();
    }
    public void OnPlayClicked()
    {
        SingletonMono<MainGameManager>.Instance.OpeneScene(SCENE_NAME.PlayScene.ToString(), false);
    }
   
    public void OnSettingClicked()
    {
        SingletonMono<MainGameManager>.Instance.OpeneScene(SCENE_NAME.SettingScene.ToString(), false);
        MoreMountains.Tools.Singleton<SoundPalette>.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
    }
    public void OnShowLeaderBoard(int currentIndex)
    {
        leaderBoardUICtrl.gameObject.SetActive(true);
        leaderBoardUICtrl.OnShow(currentIndex, LeaderBoardUICtrl.TypeUpdate.NoUpdate);
        MoreMountains.Tools.Singleton<SoundPalette>.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
    }
    public void ShowExitLayer()
    {
        exitCtrl.gameObject.SetActive(true);
        MoreMountains.Tools.Singleton<SoundPalette>.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
    }
    public void OnShowCharacterlayer()
    {
        characterLayerCtrl.OnShow();
        MoreMountains.Tools.Singleton<SoundPalette>.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
    }
    public void OnShowGiftSong()
    {
        giftSongCtrl.OnShow();
        MoreMountains.Tools.Singleton<SoundPalette>.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);

    }
    public void OnShowGiftCharacter()
    {
        giftCharacterCtrl.OnShow();
        MoreMountains.Tools.Singleton<SoundPalette>.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);

    }
    public void OnShowNoticeUnlock(string songName,Sprite bgSongItem,bool isUnlock,int currStar,int songID)
    {
        noticeUnlockCtrl.OnShow(songName, bgSongItem, isUnlock, currStar,songID);
        MoreMountains.Tools.Singleton<SoundPalette>.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
    }
    public void startUnlockByVideoReward()
    {
        MoreMountains.Tools.Singleton<SoundPalette>.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
        MoreMountains.Tools.Singleton<SoundPalette>.Instance.StopBGM(0.5f);
        Singleton<PlayerDataService>.Instance.SetSong(trySongID);
        // If the play scene does not open, the method returns before logging, storing the ID or
        // saving.
        if (!SingletonMono<MainGameManager>.Instance.OpenPlaySceneUnity())
            return;
        SingletonMono<AnalycticService>.Instance.LogEvent("End_Game", new System.Collections.Generic.Dictionary<string, object>() { { "SongName",  Singleton<ConfigManager>.Instance.configSongData.GetSongDataById(trySongID).songName} }, ANALYTIC_MODULE.ALL);
        // The chosen song ID is kept in preferences under this key.
        UnityEngine.PlayerPrefs.SetInt("unlockTemporarySongID", trySongID);
        // A song not yet in the dictionary is added with a value of 0 and its unlock is reported;
        // an existing entry keeps its value.
        if (!Singleton<PlayerDataService>.instance.playerData.gameData.songDic.ContainsKey(trySongID))
        {
           
            Singleton<PlayerDataService>.instance.playerData.gameData.songDic.Add(trySongID, 0);
            Singleton<PlayerDataService>.instance.CheckSongUnlockAnalytic(trySongID);
        }
        Singleton<PlayerDataService>.instance.SavePlayerData();
    }
    /// <summary>
    /// The reward type is ignored; only the tryThisSong flag decides whether to act.
    /// </summary>
    public void OnWatchVideoFinish(TypeReward rewardType)
    {
        if (tryThisSong)
        {
            // Cleared before starting so a second callback for the same video does not open the
            // song again.
            tryThisSong = false;
            startUnlockByVideoReward();
        }
    }
}
