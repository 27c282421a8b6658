/*
 * Connects the IronSource ad SDK to the game's AdsService for interstitial and rewarded video ads.
 * OnEnable wires SDK callback events to the handlers below and OnDisable removes them, while
 * Initialize starts the SDK with the configured app key. ShowInterstitial and ShowRewardedVideo
 * check readiness, then either show the ad or report a queue error to AdsService. The SDK
 * callbacks then feed results back into AdsService (state resets, ad counts, reward outcomes) and
 * start reloads. Every step also logs an analytics event under "interstitial_ads" or
 * "rewardedvideo_ads", with "from" and "status" keys, through one shared dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using Evvezo.Utils;

public class IronSourceAdsManager : MonoBehaviour
{
    /// <summary>
    /// Passed as is to IronSource.Agent.init in Initialize; its default is empty, so a real key has
    /// to be assigned before Initialize runs.
    /// </summary>
    public string ironSourceAppKey = string.Empty;
    /// <summary>
    /// Shared payload reused by every log call. Each call site clears it, then writes "from" and
    /// "status" before LogEvent, so entries from one event never carry into the next.
    /// </summary>
    Dictionary<string, object> paramData = new Dictionary<string, object>(5);
    /// <summary>
    /// Set by LoadInterstitial; while true, a load failure triggers a retry. The retry calls
    /// LoadInterstitial() with its default false, which clears this flag, so a second failure is
    /// not retried.
    /// </summary>
    private bool isFirstTime = false;

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Each handler subscribed here is removed in OnDisable, so disabling and re-enabling the
    /// component never attaches a handler twice.
    /// </summary>
    void OnEnable()
    {
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        IronSourceEvents.onInterstitialAdRewardedEvent += InterstitialAdRewardedEvent;

        //RV
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
    }
    void OnDisable()
    {
        IronSourceEvents.onInterstitialAdReadyEvent -= InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent -= InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent -= InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent -= InterstitialAdShowFailEvent;
        IronSourceEvents.onInterstitialAdClickedEvent -= InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent -= InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent -= InterstitialAdClosedEvent;
        IronSourceEvents.onInterstitialAdRewardedEvent -= InterstitialAdRewardedEvent;

        //RV
        IronSourceEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent -= RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent -= RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent -= RewardedVideoAdShowFailedEvent;
    }

    #region  CORE API
    /// <summary>
    /// Reports app start, turns on client-side callbacks, runs integration validation and sets the
    /// user id to the advertiser id, all before init is called with ironSourceAppKey. Adapter debug
    /// output is enabled only when AdsService allows logs.
    /// </summary>
    public void Initialize()
    {
        Debug.Log("IronSource Start Initialize");
        IronSource.Agent.reportAppStarted();
        IronSourceConfig.Instance.setClientSideCallbacks(true);

        string advertiserId = IronSource.Agent.getAdvertiserId();
        Debug.Log("IronSource.Agent.getAdvertiserId : " + advertiserId);
        Debug.Log("IronSource.Agent.validateIntegration");

        IronSource.Agent.validateIntegration();

        Debug.Log("unity version" + IronSource.unityVersion());

        Debug.Log("IronSource.Agent.init");
        IronSource.Agent.setUserId(advertiserId);
        if (AdsService.Instance.isCanShowLog)
        {
            IronSource.Agent.setAdaptersDebug(true);
        }

        IronSource.Agent.init(ironSourceAppKey);
    }

    /// <summary>
    /// Asks the SDK on every call instead of reusing the value read in Initialize.
    /// </summary>
    public string GetAdvertiserId()
    {
        return IronSource.Agent.getAdvertiserId();
    }

    /// <summary>
    /// Forwards Unity's pause and resume to the SDK.
    /// </summary>
    void OnApplicationPause(bool isPaused)
    {
        IronSource.Agent.onApplicationPause(isPaused);
    }
    #endregion

    #region InterstitialAd
    /// <summary>
    /// Starts an asynchronous load and logs "request_ads"; the result arrives later through
    /// InterstitialAdReadyEvent or InterstitialAdLoadFailedEvent. Passing true arms the single
    /// retry on failure.
    /// </summary>
    public void LoadInterstitial(bool isFirstTime = false)
    {
        if (AdsService.Instance.isCanShowLog)
        {
            Debug.Log("IronSourceAdsManager->LoadInterstitial");
        }
        this.isFirstTime = isFirstTime;
        IronSource.Agent.loadInterstitial();
        paramData.Clear();
        paramData["from"] = "IronSource";
        paramData["status"] = "request_ads";
        AdsService.Instance.LogEvent(eventInterstitial, paramData);
    }
    /// <summary>
    /// Shows only an already loaded interstitial. Otherwise it starts a new load, reports a queue
    /// error to AdsService and logs "request_ads_failed", so nothing is shown on this call.
    /// </summary>
    public void ShowInterstitial()
    {
        if (AdsService.Instance.isCanShowLog)
        {
            Debug.Log("IronSourceAdsManager->ShowInterstitial");
        }
        if (IronSource.Agent.isInterstitialReady())
        {
            // The AdsService routine reset happens only on the ready path, just before the show
            // call.
            AdsService.Instance.ResetRoutineAds();
            IronSource.Agent.showInterstitial();
        }
        else
        {
            IronSource.Agent.loadInterstitial();
            AdsService.Instance.AdsInterstitialQueueError();
            Debug.Log("IronSource.Agent.isInterstitialReady - False");
            paramData.Clear();
            paramData["from"] = "IronSource";
            paramData["status"] = "request_ads_failed";
            AdsService.Instance.LogEvent(eventInterstitial, paramData);
        }
    }
    /// <summary>
    /// Event name shared by every interstitial log; rewarded video logs use eventRewardedVideo
    /// instead.
    /// </summary>
    private const string eventInterstitial = "interstitial_ads";

    // Invoked when the setting interstitial ad was loaded succesfully.
    void InterstitialAdReadyEvent()
    {
        if (AdsService.Instance.isCanShowLog)
        {
            Debug.Log("IronSourceAdsManager->I got InterstitialAdReadyEvent");
        }

        paramData.Clear();
        paramData["from"] = "IronSource";
        paramData["status"] = "request_ads_success";
        AdsService.Instance.LogEvent(eventInterstitial, paramData);
    }
    // Invoked when the interstitial ad attempt fails to load.
    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
        if (AdsService.Instance.isCanShowLog)
        {
            Debug.Log("IronSourceAdsManager->I got InterstitialAdLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription());
        }
        // Example: LoadInterstitial(true) fails, so this calls LoadInterstitial(), which sets
        // isFirstTime false and logs the retry's "request_ads" before this handler logs
        // "request_ads_failed" for the failed attempt.
        if (isFirstTime)
        {
            LoadInterstitial();
        }

        paramData.Clear();
        paramData["from"] = "IronSource";
        paramData["status"] = "request_ads_failed";
        AdsService.Instance.LogEvent(eventInterstitial, paramData);
    }
    // Invoked when the Interstitial Ad Unit has opened
    void InterstitialAdShowSucceededEvent()
    {
        // On a successful show, AdsService resets its interstitial state and increments its
        // full-ad count before the event is logged.
        AdsService.Instance.ResetDefaultInterstitialAds();
        AdsService.instance.LogIncFullAds();
        paramData.Clear();
        paramData["from"] = "IronSource";
        paramData["status"] = "show_success";
        AdsService.Instance.LogEvent(eventInterstitial, paramData);
    }
    // Invoked when the ad fails to show.
    void InterstitialAdShowFailEvent(IronSourceError error)
    {
        if (AdsService.Instance.isCanShowLog)
        {
            Debug.Log("I got InterstitialAdShowFailEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
        }

        // Reported to AdsService the same way as a not-ready show in ShowInterstitial, but logged
        // with status "ads_expired".
        AdsService.Instance.AdsInterstitialQueueError();
        paramData.Clear();
        paramData["from"] = "IronSource";
        paramData["status"] = "ads_expired";
        AdsService.Instance.LogEvent(eventInterstitial, paramData);
    }
    // Invoked when end user clicked on the interstitial ad
    void InterstitialAdClickedEvent()
    {
        // A click resets AdsService interstitial state just as a successful show does.
        AdsService.Instance.ResetDefaultInterstitialAds();
        if (AdsService.Instance.isCanShowLog)
        {
            Debug.Log("I got InterstitialAdClickedEvent");
        }

        paramData.Clear();
        paramData["from"] = "IronSource";
        paramData["status"] = "ads_click";
        AdsService.Instance.LogEvent(eventInterstitial, paramData);
    }
    // Invoked when the ad opens
    void InterstitialAdOpenedEvent()
    {
        paramData.Clear();
        paramData["from"] = "IronSource";
        paramData["status"] = "ads_open";
        AdsService.Instance.LogEvent(eventInterstitial, paramData);
    }
    // Invoked when the interstitial ad closed and the user goes back to the application screen.
    void InterstitialAdClosedEvent()
    {
        if (AdsService.Instance.isCanShowLog)
        {
            Debug.Log("I got InterstitialAdClosedEvent");
        }
        // Closing immediately requests the next interstitial so a later ShowInterstitial can find
        // one ready. The reload logs "request_ads" before "ads_close" is logged here.
        AdsService.Instance.ResetDefaultInterstitialAds();
        LoadInterstitial();
        paramData.Clear();
        paramData["from"] = "IronSource";
        paramData["status"] = "ads_close";
        AdsService.Instance.LogEvent(eventInterstitial, paramData);
    }
    // Indicates that the ad has rewarded the user.
    void InterstitialAdRewardedEvent()
    {
        if (AdsService.Instance.isCanShowLog)
        {
            Debug.Log("I got InterstitialAdRewardedEvent");
        }

        // Same AdsService reset as on show, click and close.
        AdsService.Instance.ResetDefaultInterstitialAds();
        paramData.Clear();
        paramData["from"] = "IronSource";
        paramData["status"] = "ads_rewarded";
        AdsService.Instance.LogEvent(eventInterstitial, paramData);
    }
    #endregion

    #region RewardVideo
    /// <summary>
    /// Either shows an available video and resets the AdsService reward queue, or reports a reward
    /// queue error. The reward outcome arrives later through the rewarded and closed callbacks.
    /// </summary>
    public void ShowRewardedVideo()
    {
        if (AdsService.Instance.isCanShowLog)
        {
            Debug.Log("ShowRewardedVideo");
        }

        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo();
            AdsService.Instance.ResetQueueVideoReward();
            paramData.Clear();
            paramData["from"] = "IronSource";
            paramData["status"] = "ads_show";
            AdsService.Instance.LogEvent(eventRewardedVideo, paramData);
        }
        else
        {
            if (AdsService.Instance.isCanShowLog)
            {
                Debug.Log("IronSource.Agent.isRewardedVideoAvailable - False");
            }

            AdsService.Instance.AdsVideoRewardQueueError();
            paramData.Clear();
            paramData["from"] = "IronSource";
            paramData["status"] = "ads_request_failed";
            AdsService.Instance.LogEvent(eventRewardedVideo, paramData);
        }
        // Runs after either branch, so every call logs two events: "ads_show" or
        // "ads_request_failed" first, then "ads_request".
        paramData.Clear();
        paramData["from"] = "IronSource";
        paramData["status"] = "ads_request";
        AdsService.Instance.LogEvent(eventRewardedVideo, paramData);
    }

    /// <summary>
    /// Event name shared by every rewarded video log.
    /// </summary>
    private const string eventRewardedVideo = "rewardedvideo_ads";

    // Invoked when the availability of the rewarded video changes.
    void RewardedVideoAvailabilityChangedEvent(bool canShowAd)
    {
        if (AdsService.Instance.isCanShowLog)
        {
            Debug.Log("I got RewardedVideoAvailabilityChangedEvent, value = " + canShowAd);
        }

        // Availability is logged; RAd is counted when a video opens. Unavailability logs the same
        // "ads_request_failed" status as a show attempt with no video ready.
        if (canShowAd)
        {
            paramData.Clear();
            paramData["from"] = "IronSource";
            paramData["status"] = "ads_request_success";
            AdsService.Instance.LogEvent(eventRewardedVideo, paramData);
        }
        else
        {
            paramData.Clear();
            paramData["from"] = "IronSource";
            paramData["status"] = "ads_request_failed";
            AdsService.Instance.LogEvent(eventRewardedVideo, paramData);
        }
    }
    // Invoked when the RewardedVideo ad view has opened.
    // Your Activity will lose focus. Please avoid performing heavy 
    // tasks till the video ad will be closed.
    void RewardedVideoAdOpenedEvent()
    {
        if (AdsService.Instance.isCanShowLog)
        {
            Debug.Log("I got RewardedVideoAdOpenedEvent");
        }

        paramData.Clear();
        paramData["from"] = "IronSource";
        paramData["status"] = "ads_open";
        AdsService.Instance.LogEvent(eventRewardedVideo, paramData);

        // A video closed before the reward is granted still increments this count.
        AdsService.instance.LogIncVideoAds();
    }
    // Invoked when the user completed the video and should be rewarded. 
    void RewardedVideoAdRewardedEvent(IronSourcePlacement ssp)
    {
        if (AdsService.Instance.isCanShowLog)
        {
            Debug.Log("I got RewardedVideoAdRewardedEvent, amount = " + ssp.getRewardAmount() + " name = " + ssp.getRewardName());
        }

        // RewardedVideoAdClosedEvent also sends JUST_CLOSE, so one rewarded view can deliver both
        // results to AdsService; their order follows the order in which the SDK fires the two
        // events.
        AdsService.Instance.OnFinishRewardVideo(RewardVideoResult.FINISH_REWARD_ADS);
        paramData.Clear();
        paramData["from"] = "IronSource";
        paramData["status"] = "ads_success";
        AdsService.Instance.LogEvent(eventRewardedVideo, paramData);
        // The reward queue is reset here, on close, and when a video is shown.
        AdsService.Instance.ResetQueueVideoReward();
    }
    // Invoked when the RewardedVideo ad view is about to be closed.
    // Your activity will now regain its focus.
    void RewardedVideoAdClosedEvent()
    {
        if (AdsService.Instance.isCanShowLog)
        {
            Debug.Log("I got RewardedVideoAdClosedEvent");
        }

        // Sent on every close, whether or not the reward event fired for this view.
        AdsService.Instance.OnFinishRewardVideo(RewardVideoResult.JUST_CLOSE);
        paramData.Clear();
        paramData["from"] = "IronSource";
        paramData["status"] = "ads_close";
        AdsService.Instance.LogEvent(eventRewardedVideo, paramData);
        AdsService.Instance.ResetQueueVideoReward();
    }
    // Invoked when the video ad starts playing.
    void RewardedVideoAdStartedEvent()
    {
        if (AdsService.Instance.isCanShowLog)
        {
            Debug.Log("I got RewardedVideoAdStartedEvent");
        }

        paramData.Clear();
        paramData["from"] = "IronSource";
        paramData["status"] = "ads_start";
        AdsService.Instance.LogEvent(eventRewardedVideo, paramData);
    }
    // Invoked when the video ad finishes playing.
    void RewardedVideoAdEndedEvent()
    {
        if (AdsService.Instance.isCanShowLog)
        {
            Debug.Log("I got RewardedVideoAdEndedEvent");
        }

        paramData.Clear();
        paramData["from"] = "IronSource";
        paramData["status"] = "ads_end";
        AdsService.Instance.LogEvent(eventRewardedVideo, paramData);
    }
    // Invoked when the RewardedVideo ad has failed to show
    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        if (AdsService.Instance.isCanShowLog)
        {
            Debug.Log("I got RewardedVideoAdShowFailedEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
        }

        // Reported as a reward queue error, like the unavailable path in ShowRewardedVideo, but
        // logged with status "ads_show_failed".
        AdsService.Instance.AdsVideoRewardQueueError();
        paramData.Clear();
        paramData["from"] = "IronSource";
        paramData["status"] = "ads_show_failed";
        AdsService.Instance.LogEvent(eventRewardedVideo, paramData);
    }
    #endregion
}
