// Stand-in for the ironSource ads SDK (IronSource, IronSource.Agent, IronSourceEvents, IronSourceConfig,
// IronSourceError, IronSourcePlacement): after init, interstitials load and show at once and rewarded videos
// are available; each step is reported through IronSourceEvents on the next frames (Engine.Post).
using System;
using UnityEngine;

public static class IronSource
{
    private static IronSourceIAgent agent = new IronSourceIAgent();

    public static IronSourceIAgent Agent
    {
        get { return agent; }
    }

    public static string pluginVersion()
    {
        // A fixed text, where the SDK gives its plugin version.
        return "stand-in";
    }

    public static string unityVersion()
    {
        return "stand-in";
    }
}

public class IronSourceIAgent
{
    // Test-only: the next rewarded video is closed by the user before its reward (opened, started, closed).
    public static bool SkipNextReward;

    private static bool initialized;
    private static bool interstitialReady;
    private static bool rewardedAvailable;

    static IronSourceIAgent()
    {
        Engine.Resetting += () =>
        {
            initialized = false;
            interstitialReady = false;
            rewardedAvailable = false;
            SkipNextReward = false;
        };
    }

    public void reportAppStarted()
    {
    }

    public string getAdvertiserId()
    {
        // Unity's device identifier stands in here; the SDK returns the platform advertising id.
        return SystemInfo.deviceUniqueIdentifier;
    }

    public void validateIntegration()
    {
    }

    /// <summary>
    /// The id is dropped; the SDK passes it on for its server-to-server reward callbacks.
    /// </summary>
    public void setUserId(string userId)
    {
    }

    public void setAdaptersDebug(bool enabled)
    {
    }

    /// <summary>
    /// Does nothing; in the SDK this passes the app's pause and resume on to the native layer.
    /// </summary>
    public void onApplicationPause(bool pause)
    {
    }

    // A rewarded video is loaded as soon as the SDK is up.
    public void init(string appKey)
    {
        initialized = true;
        Engine.Post(() => SetRewardedAvailable(true));
    }

    public void loadInterstitial()
    {
        Engine.Post(() =>
        {
            if (initialized)
            {
                interstitialReady = true;
                IronSourceEvents.InterstitialAdReady();
            }
            else
            {
                IronSourceEvents.InterstitialAdLoadFailed(new IronSourceError(508, "Not initialized"));
            }
        });
    }

    public bool isInterstitialReady()
    {
        return interstitialReady;
    }

    public void showInterstitial()
    {
        if (!interstitialReady)
        {
            Engine.Post(() => IronSourceEvents.InterstitialAdShowFailed(new IronSourceError(509, "No ads to show")));
            return;
        }
        interstitialReady = false;
        Engine.Post(() =>
        {
            IronSourceEvents.InterstitialAdOpened();
            Engine.Post(() =>
            {
                IronSourceEvents.InterstitialAdShowSucceeded();
                Engine.Post(() => IronSourceEvents.InterstitialAdClosed());
            });
        });
    }

    public bool isRewardedVideoAvailable()
    {
        return rewardedAvailable;
    }

    // Opened, started, ended, rewarded, closed, one a frame; then the next video is loaded.
    public void showRewardedVideo()
    {
        if (!rewardedAvailable)
        {
            Engine.Post(() => IronSourceEvents.RewardedVideoAdShowFailed(new IronSourceError(509, "No ads to show")));
            return;
        }
        rewardedAvailable = false;
        bool rewarded = !SkipNextReward;
        SkipNextReward = false;

        Action close = () =>
        {
            IronSourceEvents.RewardedVideoAdClosed();
            Engine.Post(() => SetRewardedAvailable(true));
        };
        Engine.Post(() =>
        {
            IronSourceEvents.RewardedVideoAdOpened();
            Engine.Post(() =>
            {
                IronSourceEvents.RewardedVideoAdStarted();
                if (!rewarded)
                {
                    Engine.Post(close);
                    return;
                }
                Engine.Post(() =>
                {
                    IronSourceEvents.RewardedVideoAdEnded();
                    Engine.Post(() =>
                    {
                        IronSourceEvents.RewardedVideoAdRewarded(new IronSourcePlacement("Reward", 1));
                        Engine.Post(close);
                    });
                });
            });
        });
    }

    private void SetRewardedAvailable(bool available)
    {
        if (!initialized)
        {
            return;
        }
        rewardedAvailable = available;
        IronSourceEvents.RewardedVideoAvailabilityChanged(available);
    }
}

public static class IronSourceEvents
{
    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;
    public static event Action onInterstitialAdRewardedEvent;

    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    // A new start of the app has no subscribers from the previous one.
    static IronSourceEvents()
    {
        Engine.Resetting += () =>
        {
            onInterstitialAdReadyEvent = null;
            onInterstitialAdLoadFailedEvent = null;
            onInterstitialAdShowSucceededEvent = null;
            onInterstitialAdShowFailedEvent = null;
            onInterstitialAdClickedEvent = null;
            onInterstitialAdOpenedEvent = null;
            onInterstitialAdClosedEvent = null;
            onInterstitialAdRewardedEvent = null;
            onRewardedVideoAdOpenedEvent = null;
            onRewardedVideoAdClosedEvent = null;
            onRewardedVideoAvailabilityChangedEvent = null;
            onRewardedVideoAdStartedEvent = null;
            onRewardedVideoAdEndedEvent = null;
            onRewardedVideoAdRewardedEvent = null;
            onRewardedVideoAdShowFailedEvent = null;
        };
    }

    // The stand-in agent raises the events through these.
    internal static void InterstitialAdReady() => onInterstitialAdReadyEvent?.Invoke();
    internal static void InterstitialAdLoadFailed(IronSourceError error) => onInterstitialAdLoadFailedEvent?.Invoke(error);
    internal static void InterstitialAdShowSucceeded() => onInterstitialAdShowSucceededEvent?.Invoke();
    internal static void InterstitialAdShowFailed(IronSourceError error) => onInterstitialAdShowFailedEvent?.Invoke(error);
    internal static void InterstitialAdOpened() => onInterstitialAdOpenedEvent?.Invoke();
    internal static void InterstitialAdClosed() => onInterstitialAdClosedEvent?.Invoke();
    internal static void RewardedVideoAdOpened() => onRewardedVideoAdOpenedEvent?.Invoke();
    internal static void RewardedVideoAdClosed() => onRewardedVideoAdClosedEvent?.Invoke();
    internal static void RewardedVideoAvailabilityChanged(bool available) => onRewardedVideoAvailabilityChangedEvent?.Invoke(available);
    internal static void RewardedVideoAdStarted() => onRewardedVideoAdStartedEvent?.Invoke();
    internal static void RewardedVideoAdEnded() => onRewardedVideoAdEndedEvent?.Invoke();
    internal static void RewardedVideoAdRewarded(IronSourcePlacement placement) => onRewardedVideoAdRewardedEvent?.Invoke(placement);
    internal static void RewardedVideoAdShowFailed(IronSourceError error) => onRewardedVideoAdShowFailedEvent?.Invoke(error);
}

public class IronSourceConfig
{
    private static IronSourceConfig instance = new IronSourceConfig();

    public static IronSourceConfig Instance
    {
        get { return instance; }
    }

    public void setClientSideCallbacks(bool status)
    {
    }
}

public class IronSourceError
{
    private int code;
    private string description;

    public IronSourceError(int errorCode, string errorDescription)
    {
        code = errorCode;
        description = errorDescription;
    }

    public int getCode()
    {
        return code;
    }

    public string getDescription()
    {
        return description;
    }
}

public class IronSourcePlacement
{
    private string rewardName;
    private int rewardAmount;

    public IronSourcePlacement(string rewardName, int rewardAmount)
    {
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }

    public string getRewardName()
    {
        return rewardName;
    }

    public int getRewardAmount()
    {
        return rewardAmount;
    }
}
