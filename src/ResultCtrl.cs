/*
 * Drives the overlays around a song run: the result window with its continue countdown, the pause
 * window and the tap-to-start window, plus the star milestone effect and interstitial ad pacing. A
 * failed run enters ShowFail, which either offers a continue with a three-second countdown or
 * shows the final result. The countdown's timeout, a skip or a reward video closed without reward
 * lead back into ShowFail, while a paid-out rewarded video closes the overlays and resumes play.
 * StartGame reads the flags _isPause and _isContinuing, set by the pause and continue paths, to
 * decide whether to clear the score and whether to unpause or start.
 */
#region

using System;
using System.Collections.Generic;
using Evvezo.Utils;
using DG.Tweening;
using Facebook.Unity;
using MoreMountains.Tools;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class ResultCtrl : MonoBehaviour
{
    /// <summary>
    /// Lit in order from index 0, one per star earned; CloseUI turns off indices 0 to 2, so the
    /// array needs at least three entries.
    /// </summary>
    public GameObject[] activeStars;

    public GameObject btnContinue;

    public GameObject btnRestart;

    public GameObject btnEndless;

    public GameObject btnLeaderBoard;

    public GameObject btnPause;

    public GameObject btnHome;
    
    public Text resultTitle;

    public Text lbSong;

    public Text lbTapToStart;

    public Text completePercent, perfectPercent, maxCombo;

    public Text countdownContinue;

    public CanvasGroup window;

    public CanvasGroup pauseWindow;

    public CanvasGroup startWindow; //từ để bắt đầu

    public Image continueCountDownFill;

    public GameObject continueCountObj;
    public Text continueCountDownText;

    [SerializeField] public Text ScoreText;

    [SerializeField] private GameObject endLessTitle; //từ endless

    [SerializeField] private ShowAnimBpm showAnimBpm;
    [SerializeField] private LeaderBoardUICtrl leaderBoardUICtrl;

    [SerializeField] private SkeletonAnimation playAnimation;

    [SerializeField] private Transform starMileStone, beginStarEffect, middleStarEffect;

    [SerializeField] private Transform[] starPointEffect;

    public GiftSongCtrl giftSongLayer;

    [SerializeField] private GameObject bgStar;

    /// <summary>
    /// Set while a continue is being taken or once the final result is shown; while set, a
    /// countdown timeout does not call ShowFail, and StartGame keeps the score.
    /// </summary>
    private bool _isContinuing; //tiếp tục

    /// <summary>
    /// True while the continue countdown runs or is frozen by a rewarded video; ShowFail then
    /// reuses the stored star count instead of recording the result again, and SkipContinue works
    /// only while it is set.
    /// </summary>
    private bool _isShowContinue; //tiếp tục

    private bool _isPause;
    /// <summary>
    /// Whether sending the app to the background may auto-pause; false from when the result, pause
    /// or start window opens until CloseUI.
    /// </summary>
    private bool _isAbleToPause;

    /// <summary>
    /// Set once ShowFail opens the result window and cleared by CloseUI; OnApplicationPause does
    /// nothing while it is set.
    /// </summary>
    private bool _delayShowFail;

    private long _quantityCurrent, _quantityRaise;
    /// <summary>
    /// Holds the continue countdown's fill tween; it is killed before each restart so only one
    /// tween drives the bar.
    /// </summary>
    private Tweener _tweenCurrencyRaise;
    private Tweener _tweenTapToStart;

    /// <summary>
    /// cooldownDefault is the continue length in seconds, set to 3 in OnEnable; the countdown
    /// converts between fill amount and seconds through it.
    /// </summary>
    private int cooldownDefault = 0, cooldownCurrent = 0;

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means reward callbacks reach only an
        // enabled controller, and an enable after a disable does not add a second handler.
        AdsService.callbackRewardedVideo += OnWatchVideoFinish;
        AdsService.requestMessageUIAction += OnCloseVideoReward;
        cooldownDefault = 3;
        cooldownCurrent = 0;
        SetResolution();
    }

    /// <summary>
    /// Keeps the width at 640 and derives the height from the screen's aspect ratio, unless the
    /// screen is within 0.02 of 9:16, where 1136 stays. A 1080x2160 screen has aspect 0.5, 0.0625
    /// from 0.5625, so the height becomes 640 / 0.5 = 1280; a 3:4 screen gives 853.33, cast to 853.
    /// Heights within one pixel of 1280, 853 or 960 snap to that value.
    /// </summary>
    void SetResolution()
    {
        //标准分辨率
        var stdWidth = 640f;
        var stdHeight = 1136f;
        //标准比例
        var stdAspectRatio = 9 / 16f;
        //获取当前屏幕分辨率
        var sceenAspect = (float) Screen.width / (float) Screen.height;
        //比较计算相近比例
        var _stdHeight = (int) stdHeight;
        if (Mathf.Abs(stdAspectRatio - sceenAspect) > 0.02f)
        {
            _stdHeight = (int) (stdWidth / sceenAspect);
            if (Mathf.Abs(_stdHeight - 1280) < 2)
                _stdHeight = 1280;
            else if (Mathf.Abs(_stdHeight - 853) < 2)
                _stdHeight = 853;
            else if (Mathf.Abs(_stdHeight - 960) < 2) _stdHeight = 960;
        }

        Debug.LogError("Set Screen Resolution:" + (int) stdWidth + "," + _stdHeight);
        Screen.SetResolution((int) stdWidth, _stdHeight, true);
    }

    private void OnDisable()
    {
        AdsService.callbackRewardedVideo -= OnWatchVideoFinish;
        AdsService.requestMessageUIAction -= OnCloseVideoReward;
    }

    /// <summary>
    /// With three stars already earned, a call that is not a win returns without showing anything.
    /// Otherwise it opens the result window; with isContinue it shows only the continue button and
    /// starts the countdown, and without it shows the final stats, stars and buttons, and on a loss
    /// may show an interstitial.
    /// </summary>
    public void ShowFail(bool isContinue, bool win = false)
    {
        if (PlayerInput.Instance.data.star == 3)
        {
            if (!win)
            {
                return;
            }
        }

        _delayShowFail = true;
        UserPropertiesHelper.instance.ProcessDataBigQuery(TypeProcessBQ.ShowResultSingle, string.Empty, 0);
        window.gameObject.SetActive(true);
        endLessTitle.gameObject.SetActive(false);
        StartCoroutine(MMFade.FadeCanvasGroup(window, 1, 1f));
        window.blocksRaycasts = true;
        // The pause button is hidden and auto-pause disabled while the result window is up;
        // CloseUI restores both.
        btnPause.gameObject.SetActive(false);
        _isAbleToPause = false;
        pauseWindow.gameObject.SetActive(false);
        var currentPlayerSong = PlayerDataService.instance.GetPlayerData().settingPlayerData.song;
        resultTitle.text = ConfigManager.Instance.configSongData.GetSongDataById(currentPlayerSong).songName;
        // Cleared so that a new countdown's timeout is allowed to show the result.
        _isContinuing = false;
        btnEndless.SetActive(false);
        // Records the result before either branch, so the game is counted whether or not the
        // player is offered a continue. The continue countdown's timeout comes back here with the
        // result already recorded.
        var totalStar = _isShowContinue ? PlayerInput.Instance.data.star : PlayerInput.Instance.AddResultGame(false);
        //Check result
        if (isContinue)
        {
            //Cho user continue
            btnContinue.SetActive(true);
            btnRestart.SetActive(false);
            btnHome.SetActive(false);
            btnLeaderBoard.SetActive(false);
            maxCombo.gameObject.SetActive(false);
            bgStar.SetActive(false);
            // The bar is refilled only here; the countdown reads the fill to know how many seconds
            // remain, so later restarts resume from where it stopped.
            continueCountDownFill.fillAmount = 1f;
            completePercent.gameObject.SetActive(false);
            perfectPercent.gameObject.SetActive(false);

            CountDownSecond(cooldownDefault, 0);
        }
        else
        {
            //Show kết quả
            window.GetComponent<Animation>().Play();
            // Stops a countdown that may still be running, so its completion cannot call back into
            // ShowFail after the result is shown.
            _tweenCurrencyRaise.Kill();
            _isShowContinue = false;

            // nếu win thì không hiện quảng cáo
            if (!win)
            {
                ShowAds();
            }

            //deactive star active old record
            if (starMileStone.gameObject.activeInHierarchy)
            {
                starMileStone.gameObject.SetActive(false);
            }

            // Any later countdown timeout now sees a continue in progress and does not rebuild the
            // result.
            _isContinuing = true;
            btnContinue.SetActive(false);
            btnRestart.SetActive(true);
            btnHome.SetActive(true);
            completePercent.gameObject.SetActive(true);
            perfectPercent.gameObject.SetActive(true);
            maxCombo.gameObject.SetActive(true);
            bgStar.SetActive(true);
            
            completePercent.text = "Completed: " + RoadManager.Instance.GetCompletedPercent();
            // Divides the best perfect count by the road point count minus two, then rounds the
            // percentage to a whole number.
            perfectPercent.text = "Perfect: " +
                                  Math.Round(
                                      PlayerInput.Instance.maxPerfectScore /
                                      (RoadManager.Instance.RoadPoint.Count - 2) * 100f, 0) + "%";
            maxCombo.text = "Max Combo: X" + EffectController.instance.curMaxCombo;
            // Stars, leaderboard and gift layer are shown only when no temporary unlock song is
            // stored; the default of -1 means none.
            if (PlayerPrefs.GetInt("unlockTemporarySongID", -1) == -1)
            {
                btnLeaderBoard.SetActive(true);

                var hightScoreCount =
                    PlayerDataService.instance.GetPlayerData().gameData.songDic.Count;
                //Check gify song
                if (PlayerDataService.instance.GetPlayerData().isGiftSong)
                {
                    giftSongLayer.gameObject.SetActive(true);
                    // The gift layer is given the current song id plus one.
                    giftSongLayer.OnShow(PlayerDataService.instance.GetPlayerData().settingPlayerData.song +
                                         1);
                }
                else
                {
                    giftSongLayer.gameObject.SetActive(false);
                }

                // A pitch rate above 1 marks endless play, so a result there logs the song as
                // finished and awards three stars, written back into the player's data.
                if (RoadManager.Instance.pitchRate > 1)
                {
                    CheckSongFinishAnalytic();
                    totalStar = 3;
                    PlayerInput.Instance.data.star = totalStar;
                }
                
                // With totalStar at 2, indices 0 and 1 turn on.
                for (int i = 0; i < totalStar; i++)
                {
                    activeStars[i].SetActive(true);
                }
            }
            else
            {
                btnLeaderBoard.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Labels the window with the song name and shows the endless title, then after one second
    /// enters endless mode; the sequence kills itself when done.
    /// </summary>
    public void ShowWin()
    {
        var currentPlayerSong = PlayerDataService.instance.GetPlayerData().settingPlayerData.song;
        resultTitle.text = ConfigManager.Instance.configSongData.GetSongDataById(currentPlayerSong).songName;
        endLessTitle.gameObject.SetActive(true);

        var sequence = DOTween.Sequence();
        sequence.AppendInterval(1).OnComplete(() =>
        {
            sequence.Kill();
            EnterEndlessMode();
        });
    }

    /// <summary>
    /// Only shows the window; PauseGame is what stops play.
    /// </summary>
    public void ShowPauseWindow()
    {
        StartCoroutine(MMFade.FadeCanvasGroup(pauseWindow, 0.25f, 1f));
        pauseWindow.gameObject.SetActive(true);
        pauseWindow.blocksRaycasts = true;
    }

    /// <summary>
    /// Clears the song play time before leaving for the main menu scene.
    /// </summary>
    public void BackToMainMenu()
    {
        var currentSong = PlayerDataService.instance.GetPlayerData().settingPlayerData.song;
        GameManager.Instance.timeplaysong = 0f;
        SoundPalette.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
        MainGameManager.instance.ComeBackMainMenuSceneUnity();
    }

    /// <summary>
    /// Restarts the song from zero: logs a song start, clears play time, score text and score
    /// total, drops a pending pause and lets the game manager reset; the ad service's
    /// conditional-space flag that ShowAds sets is cleared here.
    /// </summary>
    public void ResetGame()
    {
        var currentSong = PlayerDataService.instance.GetPlayerData().settingPlayerData.song;
        CheckSongStartAnalytic();
        GameManager.Instance.timeplaysong = 0f;
        PlayerInput.Instance.playerChatBox.gameObject.SetActive(false);
        ScoreText.text = "0";
        _isPause = false;
        MainGameManager.Instance.mainGameConfigs.TotalScoreGame = 0;
        GameManager.Instance.StartResetGame();
        SoundPalette.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
        AdsService.instance.SetConditionalSpaceShowAds(false);
    }

    private void CheckSongStartAnalytic()
    {
        var Song = PlayerDataService.instance.GetPlayerData().settingPlayerData.song;
        SingletonMono<AnalycticService>.instance.LogEvent("Song_start", new Dictionary<string, object>
        {
            {"SongName", ConfigManager.Instance.configSongData.GetSongDataById(Song).songName}
        });
    }

    /// <summary>
    /// Starts endless play and leaves the endless title up for two seconds.
    /// </summary>
    public void EnterEndlessMode()
    {
        endLessTitle.gameObject.SetActive(true);
        GameManager.Instance.StartEndLessMode();

        var sequence = DOTween.Sequence();
        sequence.AppendInterval(2).OnComplete(() =>
        {
            sequence.Kill();
            endLessTitle.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Sets _isContinuing and stops the countdown first, so the bar freezes and no timeout fires
    /// while the video plays. The reward callback then restarts play, and a video closed without
    /// reward restarts the countdown. With no network no video is requested.
    /// </summary>
    public void ContinueGame()
    {
        SoundPalette.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
        _isContinuing = true;
        SingletonMono<AnalycticService>.instance.LogEvent("Die_Continue");
        // A continue restarts the death count used by CheckDieIntervalAds, so the next
        // interstitial needs a full count of deaths again.
        MainGameManager.instance.DieIntervalAdsCount = 0;
        _tweenCurrencyRaise.Kill();
        if (Application.internetReachability != NetworkReachability.NotReachable)
            SingletonMono<AdsService>.Instance.ShowRewardedVideoAds(TypeReward.Ruby);
    }

    /// <summary>
    /// Hides the result, pause and start windows, clears the result and countdown flags, gives back
    /// the pause button and turns off the first three stars. Pass false to keep the current
    /// background colour, as StartGame does.
    /// </summary>
    public void CloseUI(bool resetBackgroundColor = true)
    {
        StartCoroutine(MMFade.FadeCanvasGroup(window,
            0.25f,
            0f));
        // Raycasts are cut at once, so the fading windows stop catching taps right away.
        window.blocksRaycasts = false;

        StartCoroutine(MMFade.FadeCanvasGroup(pauseWindow,
            0.25f,
            0f));
        pauseWindow.blocksRaycasts = false;

        StartCoroutine(MMFade.FadeCanvasGroup(startWindow,
            0.25f,
            0f));
        startWindow.blocksRaycasts = false;

        var currentPlayerData = PlayerDataService.instance.GetPlayerData();
        var currentSong = currentPlayerData.settingPlayerData.song;
        var roadId = ConfigManager.Instance.configSongData.GetSongDataById(currentSong).roadID;
        if (resetBackgroundColor)
            FollowCamera.Instance.TransferBackgroundColor(false, false);
        window.gameObject.SetActive(false);
        _delayShowFail = false;
        _isShowContinue = false;
        pauseWindow.gameObject.SetActive(false);
        btnPause.gameObject.SetActive(true);
        _isAbleToPause = true;
        startWindow.gameObject.SetActive(false);
        for (var i = 0; i < 3; i++) activeStars[i].SetActive(false);
    }

    public void closePauseWindow()
    {
        pauseWindow.blocksRaycasts = false;
        pauseWindow.gameObject.SetActive(false);
    }

    /// <summary>
    /// A paid-out rewarded video asks the game manager to continue the run and closes the overlays.
    /// </summary>
    private void OnWatchVideoFinish(TypeReward obj)
    {
        GameManager.Instance.StartContinueGame();
        CloseUI();
    }

    //Callback khi coi vừa xem xong video
    private void OnCloseVideoReward(RewardVideoResult obj)
    {
        // Called when the reward video closes without a reward. The continue is over, so the
        // countdown restarts from the current fill, without refilling the bar, and its timeout
        // shows the result.
        _isContinuing = false;
        CountDownSecond(cooldownDefault, 0);
    }

    public void SetSongName(string title)
    {
        lbSong.text = title;
    }

    /// <summary>
    /// Swaps the pause window for the start window; play resumes only on tap, where StartGame sees
    /// _isPause and unpauses instead of starting a new run.
    /// </summary>
    public void ResumeGame()
    {
        SoundPalette.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
        closePauseWindow();
        ShowStartWindow();
    }

    public void PauseGame()
    {
        // Ignored once the journey percent is exactly 1, when the road is complete.
        if (RoadManager.Instance.currentJourneyPercent == 1f)
        {
            return;
        }

        endLessTitle.gameObject.SetActive(false);
        GameManager.Instance.PauseGame();

        _isPause = true;
        ShowPauseWindow();
        btnPause.gameObject.SetActive(false);
        _isAbleToPause = false;
        SoundPalette.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
    }

    /// <summary>
    /// Shows the tap-to-start window and keeps the game paused until StartGame; in endless play the
    /// endless title also shows for two seconds.
    /// </summary>
    public void ShowStartWindow()
    {
        startWindow.gameObject.SetActive(true);
        StartCoroutine(MMFade.FadeCanvasGroup(startWindow,
            0.25f,
            1f));
        startWindow.blocksRaycasts = true;

        // One endless blink for the window's life, started the first time it shows.
        if (_tweenTapToStart == null)
            _tweenTapToStart = lbTapToStart.DOColor(Color.white, 1f).SetLoops(-1, LoopType.Yoyo).Play();
        GameManager.Instance.PauseGame();
        btnPause.gameObject.SetActive(false);
        _isAbleToPause = false;
        if (RoadManager.Instance.pitchRate > 1)
        {
            endLessTitle.gameObject.SetActive(true);

            var sequence = DOTween.Sequence();
            sequence.AppendInterval(2).OnComplete(() =>
            {
                sequence.Kill();
                endLessTitle.gameObject.SetActive(false);
            });
        }
    }

    /// <summary>
    /// Closes every overlay without resetting the background, then unpauses if a pause is pending
    /// or starts the run otherwise.
    /// </summary>
    public void StartGame()
    {
        CloseUI(false);
        // Only a normal-speed run clears the score, and only when this is not a continue or a
        // resume. Endless, continued and resumed runs keep their score.
        if (RoadManager.Instance.pitchRate == 1f)
        {
            if (!_isContinuing && !_isPause)
            {
                ScoreText.text = "0";
                MainGameManager.instance.mainGameConfigs.TotalScoreGame = 0;
            }

            endLessTitle.gameObject.SetActive(false);
        }

        if (_isPause)
        {
            GameManager.Instance.UnPauseGame();
            _isPause = false;
        }
        else
        {
            GameManager.Instance.StartGame();
        }
    }

    /// <summary>
    /// Derives the seconds left as fill times cooldownDefault, subtracts timeSkip, then either
    /// times out or tweens the bar to zero over the remaining seconds. From a full bar with a skip
    /// of 1: 3 - 1 = 2 seconds, the bar drops to 0.667 and drains in 2 seconds. From a fill of 0.2
    /// with a skip of 1: 0.6 - 1 is negative, so ContinueTimeoutCallback runs at once.
    /// </summary>
    private void CountDownSecond(int totalSecond, int timeSkip = 0)
    {
        _tweenCurrencyRaise.Kill();

        //Lấy ra thời gian hiện tại
        float curfillAmnt = continueCountDownFill.fillAmount;
        float currTime = curfillAmnt * cooldownDefault;
        currTime -= timeSkip;
        // The label shows rounded whole seconds, clamped to 0 through cooldownDefault.
        countdownContinue.text = Mathf.Clamp((float) System.Math.Round(currTime), 0f, cooldownDefault).ToString();
        var fillTime = (float) timeSkip / cooldownDefault;

        if (currTime < 0)
        {
            _tweenCurrencyRaise.Kill();
            ContinueTimeoutCallback();
        }
        else
        {
            _isShowContinue = true;
            continueCountDownFill.fillAmount = curfillAmnt - fillTime;
            _tweenCurrencyRaise = continueCountDownFill.DOFillAmount(0f, currTime).SetEase(Ease.Linear)
                .OnUpdate(() =>
                    countdownContinue.text =
                        System.Math.Round(continueCountDownFill.fillAmount * cooldownDefault, 0).ToString())
                .OnComplete(() =>
                {
                    _tweenCurrencyRaise.Kill();
                    ContinueTimeoutCallback();
                });
        }
    }

    //Hết Countdown
    private void ContinueTimeoutCallback()
    {
        // A timeout after the player chose to continue, or after the result is shown, is ignored;
        // otherwise the final result replaces the continue offer.
        if (!_isContinuing)
        {
            ShowFail(false);
        }
    }

    //Bấm vào buql bỏ qua quảng cáo
    public void SkipContinue()
    {
        // Each press while the countdown shows takes one second off it through CountDownSecond.
        if (!_isShowContinue) return;
        SoundPalette.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
        CountDownSecond(cooldownDefault, 1);
    }

    /// <summary>
    /// Plays the BPM animation every time seconds, rescheduling itself after each play for as long
    /// as the player's gesture input stays enabled.
    /// </summary>
    private void ShowAnimBPM(float time)
    {
        var sequenceDelay = DOTween.Sequence();
        sequenceDelay.AppendInterval(time).OnComplete(() =>
        {
            sequenceDelay.Kill();
            showAnimBpm.ShowAnim();
            if (PlayerInput.Instance.gesture.enabled)
                ShowAnimBPM(time);
        });
    }

    /// <summary>
    /// Hides the home button while the current song's leaderboard is open, and logs the access as
    /// coming from the result screen.
    /// </summary>
    public void OnClickLeaderBoard()
    {
        btnHome.gameObject.SetActive(false);
        leaderBoardUICtrl.gameObject.SetActive(true);
        var currentPlayerSong = PlayerDataService.instance.GetPlayerData().settingPlayerData.song;
        leaderBoardUICtrl.OnShow(currentPlayerSong, LeaderBoardUICtrl.TypeUpdate.Update);
        SingletonMono<AnalycticService>.instance.LogEvent("LBAccess", new Dictionary<string, object>
        {
            {"Value", "Result_screen"}
        });

        SoundPalette.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
    }


    /// <summary>
    /// Returns whether an interstitial was requested; the ad service's conditional-space flag is
    /// set before showing it.
    /// </summary>
    private bool ShowAds()
    {
        var result = IsNeedShowAds();
        if (result)
        {
            AdsService.instance.SetConditionalSpaceShowAds(true);
            AdsService.instance.ShowInterstitialAds();
        }

        return result;
    }

    private void CheckSongFinishAnalytic()
    {
        var Song = PlayerDataService.instance.GetPlayerData().settingPlayerData.song;
        SingletonMono<AnalycticService>.instance.LogEvent("Song_finish", new Dictionary<string, object>
        {
            {"SongName", ConfigManager.Instance.configSongData.GetSongDataById(Song).songName}
        });
    }

    /// <summary>
    /// No interstitial while the player's total plays are 1 or fewer; after that the config picks
    /// pacing by deaths or by elapsed time.
    /// </summary>
    private bool IsNeedShowAds()
    {
        //check xem lần đầu tiên chơi có hiện quảng cáo hay không
        if (PlayerDataService.instance.GetPlayerData().gameData.totalGamePlay <= 1)
        {
            return false;
        }

        if (MainGameManager.instance.mainGameConfigs.ENABLE_DIE_ADS_INTERVAL)
        {
            return CheckDieIntervalAds();
        }
        else
        {
            return CheckTimeIntervalAds();
        }
    }

    /// <summary>
    /// True when more than INTERVAL_ADS_TIME seconds passed since the last ad, restarting the clock
    /// then. With an interval of 60 and an ad 75 seconds ago it returns true and stores now; at 40
    /// seconds it returns false and keeps the old time.
    /// </summary>
    private bool CheckTimeIntervalAds()
    {
        var time = DateTime.Now.Subtract(MainGameManager.instance.lastTimeShowAds);
        if (time.TotalSeconds > MainGameManager.instance.mainGameConfigs.INTERVAL_ADS_TIME)
        {
            MainGameManager.instance.lastTimeShowAds = DateTime.Now;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Each call counts a death and fires on reaching DIE_INTERVAL_ADS_COUNT; with a count of 3,
    /// calls return false, false, true, and the counter restarts at 0.
    /// </summary>
    private bool CheckDieIntervalAds()
    {
        MainGameManager.instance.DieIntervalAdsCount += 1;
        if (MainGameManager.instance.DieIntervalAdsCount >= MainGameManager.instance.mainGameConfigs.DIE_INTERVAL_ADS_COUNT)
        {
            MainGameManager.instance.DieIntervalAdsCount = 0;
            return true;
        }
        else
        {
            return false;
        }
    }
    
    /// <summary>
    /// Flies a star from a world position to its milestone slot: placed at the position's screen
    /// point, it grows to 3x while moving to the middle marker in 0.3 s, holds until 0.7 s, then
    /// shrinks back and moves to its slot in 0.2 s. star is 1-based, so star 1 goes to
    /// starPointEffect[0].
    /// </summary>
    public void EffectStarMileStone(Vector3 positionBegin, int star, bool isEndGame)
    {
        starMileStone.gameObject.SetActive(true);
        var screenPoint = Camera.main.WorldToScreenPoint(positionBegin);
        starMileStone.transform.position = screenPoint;
        
        var sequence = DOTween.Sequence();
        sequence.AppendCallback(() =>
        {
            starMileStone.DOScale(3f, 0.3f);
            starMileStone.DOMove(middleStarEffect.transform.position, 0.3f);
        }).AppendInterval(0.7f).AppendCallback(() =>
        {
            starMileStone.DOScale(1f, 0.2f);
            starMileStone.DOMove(starPointEffect[star - 1].transform.position, 0.2f).OnComplete(() =>
            {
                sequence.Kill();
                starMileStone.gameObject.SetActive(false);
                OnCompleteEffect(star, isEndGame);
            });
        });
    }

    /// <summary>
    /// Swaps milestone star - 1 to the active sprite, pops it to 1.3 over 0.2 s, waits 0.3 s and
    /// settles it at 0.55; only with isEndGame is the FinishGame event raised, after that wait.
    /// </summary>
    void OnCompleteEffect(int star, bool isEndGame)
    {
        RoadManager.Instance.milestones[star - 1].sprite = RoadManager.Instance.starActiveSprite;
        var sequence = DOTween.Sequence();
        sequence.Append(RoadManager.Instance.milestones[star - 1].gameObject.transform
                .DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.2f))
            .AppendInterval(0.3f).AppendCallback(() =>
            {
                sequence.Kill();
                RoadManager.Instance.milestones[star - 1].gameObject.transform.DOScale(
                    new Vector3(0.55f, 0.55f, 0.55f), 0.2f);
                if (isEndGame)
                {
                    MMEventManager.TriggerEvent(new MMGameEvent("FinishGame"));
                }
            });
    }
    
    /// <summary>
    /// When the app goes to the background mid-run it opens the pause window, but not while the
    /// result is up or while an overlay has pausing turned off.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (!_delayShowFail)
            {
                if (_isAbleToPause)
                {
                    PauseGame();
                }
            }
        }
    }
}
