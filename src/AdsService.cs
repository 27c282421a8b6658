using System;
using System.Collections.Generic;
using Evvezo.Utils;
using UnityEngine;

/// <summary>
/// The game's ad layer over IronSourceAdsManager, which it starts once and which keeps loading
/// ads. A rewarded video that pays out raises callbackRewardedVideo with the reward asked for;
/// one that ends without reward (closed early, none available, no network) raises
/// requestMessageUIAction. Interstitials are skipped while isCanShowAds is false (premium);
/// rewarded videos always play.
/// </summary>
public class AdsService : SingletonMono<AdsService>
{
    public static event Action<TypeReward> callbackRewardedVideo;
    public static event Action<RewardVideoResult> requestMessageUIAction;

    public bool isCanShowAds = true;
    public bool isCanShowLog = false;
    public IronSourceAdsManager ironSourceAdsManager;

    /// <summary>
    /// Set while an interstitial has the ad space (a result screen asked for one).
    /// </summary>
    public bool isConditionalSpaceShowAds;
    /// <summary>
    /// Set from an interstitial request until it is shown, closed or fails.
    /// </summary>
    public bool isInterstitialQueued;
    /// <summary>
    /// Set from a rewarded video request until the SDK has taken it or it fails.
    /// </summary>
    public bool isVideoRewardQueued;
    /// <summary>
    /// Time.realtimeSinceStartup of the last interstitial that went out.
    /// </summary>
    public float lastInterstitialTime;

    private TypeReward currentReward;
    private bool isRewarded;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        ironSourceAdsManager.Initialize();
        ironSourceAdsManager.LoadInterstitial(true);
    }

    #region Interstitial
    public void ShowInterstitialAds()
    {
        // One interstitial at a time: a request waits until the last one was shown or failed.
        if (!isCanShowAds || isInterstitialQueued)
        {
            return;
        }
        isInterstitialQueued = true;
        ironSourceAdsManager.ShowInterstitial();
    }

    /// <summary>
    /// used = true marks the ad space as taken before an interstitial; false frees it.
    /// </summary>
    public void SetConditionalSpaceShowAds(bool used)
    {
        isConditionalSpaceShowAds = used;
    }

    /// <summary>
    /// An interstitial goes out now.
    /// </summary>
    public void ResetRoutineAds()
    {
        lastInterstitialTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// No interstitial could be shown: the request and the ad space are dropped.
    /// </summary>
    public void AdsInterstitialQueueError()
    {
        isInterstitialQueued = false;
        isConditionalSpaceShowAds = false;
    }

    /// <summary>
    /// The interstitial was shown (or clicked, closed): the next one may be asked for.
    /// </summary>
    public void ResetDefaultInterstitialAds()
    {
        isInterstitialQueued = false;
    }

    public void LogIncFullAds()
    {
        UserPropertiesHelper.Instance.ProcessDataBigQuery(TypeProcessBQ.ShowAdsFullScreen);
    }
    #endregion

    #region Rewarded video
    public void ShowRewardedVideoAds(TypeReward type)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            RaiseNoReward(RewardVideoResult.NO_INTERNET);
            return;
        }
        if (isVideoRewardQueued)
        {
            return;
        }
        currentReward = type;
        isRewarded = false;
        isVideoRewardQueued = true;
        ironSourceAdsManager.ShowRewardedVideo();
    }

    public void ResetQueueVideoReward()
    {
        isVideoRewardQueued = false;
    }

    /// <summary>
    /// No video was available or it failed to show: the request ends without reward.
    /// </summary>
    public void AdsVideoRewardQueueError()
    {
        isVideoRewardQueued = false;
        RaiseNoReward(RewardVideoResult.NOT_AVAILABLE);
    }

    public void LogIncVideoAds()
    {
        UserPropertiesHelper.Instance.ProcessDataBigQuery(TypeProcessBQ.ShowVideoRewardAds);
    }

    /// <summary>
    /// The SDK reports the reward and then the close (JUST_CLOSE); a close without a reward before
    /// it ends the video without reward.
    /// </summary>
    public void OnFinishRewardVideo(RewardVideoResult result)
    {
        if (result == RewardVideoResult.FINISH_REWARD_ADS)
        {
            if (!isRewarded)
            {
                isRewarded = true;
                if (callbackRewardedVideo != null)
                {
                    callbackRewardedVideo(currentReward);
                }
            }
            return;
        }
        if (!isRewarded)
        {
            RaiseNoReward(result);
        }
        isRewarded = false;
    }

    private void RaiseNoReward(RewardVideoResult result)
    {
        if (requestMessageUIAction != null)
        {
            requestMessageUIAction(result);
        }
    }
    #endregion

    public void LogEvent(string eventName, Dictionary<string, object> param)
    {
        AnalycticService.Instance.LogEvent(eventName, param);
    }

    public string GetAdvertiseId()
    {
        return ironSourceAdsManager.GetAdvertiserId();
    }
}
