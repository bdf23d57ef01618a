// Stands in for the ironSource SDK for Unity's agent (IronSource.Agent: init, interstitial and rewarded video
// loading and showing) and its callbacks (IronSourceEvents), the ones the game's IronSourceWrapper calls. No ad
// network is reached: an interstitial loads on the next frame of the engine stand-in, shows and closes on the
// frame after; a rewarded video is available the frame after init, and a shown one plays to its end on the next
// frame (its reward, then the close) and is available again a frame later.
using System;
using UnityEngine;

public class IronSource
{
    private static readonly IronSource agent = new IronSource();

    private bool initialized;
    private bool interstitialReady;
    private bool rewardedVideoAvailable;

    private IronSource()
    {
    }

    public static IronSource Agent
    {
        get { return agent; }
    }

    /// <summary>Starts loading a rewarded video unless one is available (a second init, as after a restart).</summary>
    public void init(string appKey)
    {
        // The app key is ignored here, unlike the SDK, which uses it to identify the app when it
        // starts.
        initialized = true;
        if (!rewardedVideoAvailable)
        {
            FrameLoop.Post(() => SetRewardedVideoAvailable(true));
        }
    }

    public void loadInterstitial()
    {
        FrameLoop.Post(() =>
        {
            if (!initialized)
            {
                IronSourceEvents.Raise(IronSourceEvents.InterstitialLoadFailed, new IronSourceError(508, "Init failure"));
                return;
            }
            interstitialReady = true;
            IronSourceEvents.Raise(IronSourceEvents.InterstitialReady);
        });
    }

    public bool isInterstitialReady()
    {
        return interstitialReady;
    }

    public void showInterstitial(string placementName)
    {
        // The placement name is ignored here, while the SDK applies the named placement's
        // settings, such as capping and pacing.
        if (!interstitialReady)
        {
            IronSourceEvents.Raise(IronSourceEvents.InterstitialShowFailed, new IronSourceError(509, "No ads to show"));
            return;
        }
        interstitialReady = false;
        IronSourceEvents.Raise(IronSourceEvents.InterstitialShowSucceeded);
        FrameLoop.Post(() => IronSourceEvents.Raise(IronSourceEvents.InterstitialClosed));
    }

    public bool isRewardedVideoAvailable()
    {
        return rewardedVideoAvailable;
    }

    public void showRewardedVideo(string placementName)
    {
        if (!rewardedVideoAvailable)
        {
            IronSourceEvents.Raise(IronSourceEvents.RewardedVideoShowFailed, new IronSourceError(509, "No ads to show"));
            return;
        }
        SetRewardedVideoAvailable(false);
        IronSourceEvents.Raise(IronSourceEvents.RewardedVideoOpened);
        FrameLoop.Post(() =>
        {
            // The reward name and amount are fixed here, unlike the SDK, where they come from the
            // placement's settings on the ironSource side.
            IronSourceEvents.Raise(IronSourceEvents.RewardedVideoRewarded, new IronSourcePlacement(placementName, "reward", 1));
            IronSourceEvents.Raise(IronSourceEvents.RewardedVideoClosed);
            FrameLoop.Post(() => SetRewardedVideoAvailable(true));
        });
    }

    private void SetRewardedVideoAvailable(bool available)
    {
        rewardedVideoAvailable = available;
        IronSourceEvents.Raise(IronSourceEvents.RewardedVideoAvailabilityChanged, available);
    }
}

public static class IronSourceEvents
{
    internal static Action InterstitialReady;
    internal static Action<IronSourceError> InterstitialLoadFailed;
    internal static Action InterstitialShowSucceeded;
    internal static Action<IronSourceError> InterstitialShowFailed;
    internal static Action InterstitialClicked;
    internal static Action InterstitialClosed;
    internal static Action<bool> RewardedVideoAvailabilityChanged;
    internal static Action RewardedVideoOpened;
    internal static Action<IronSourceError> RewardedVideoShowFailed;
    internal static Action<IronSourcePlacement> RewardedVideoClicked;
    internal static Action<IronSourcePlacement> RewardedVideoRewarded;
    internal static Action RewardedVideoClosed;

    public static event Action onInterstitialAdReadyEvent
    {
        add { InterstitialReady += value; }
        remove { InterstitialReady -= value; }
    }

    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent
    {
        add { InterstitialLoadFailed += value; }
        remove { InterstitialLoadFailed -= value; }
    }

    public static event Action onInterstitialAdShowSucceededEvent
    {
        add { InterstitialShowSucceeded += value; }
        remove { InterstitialShowSucceeded -= value; }
    }

    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent
    {
        add { InterstitialShowFailed += value; }
        remove { InterstitialShowFailed -= value; }
    }

    /// <summary>No one taps an ad here, so the stand-in never raises the click events.</summary>
    public static event Action onInterstitialAdClickedEvent
    {
        add { InterstitialClicked += value; }
        remove { InterstitialClicked -= value; }
    }

    public static event Action onInterstitialAdClosedEvent
    {
        add { InterstitialClosed += value; }
        remove { InterstitialClosed -= value; }
    }

    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent
    {
        add { RewardedVideoAvailabilityChanged += value; }
        remove { RewardedVideoAvailabilityChanged -= value; }
    }

    public static event Action onRewardedVideoAdOpenedEvent
    {
        add { RewardedVideoOpened += value; }
        remove { RewardedVideoOpened -= value; }
    }

    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent
    {
        add { RewardedVideoShowFailed += value; }
        remove { RewardedVideoShowFailed -= value; }
    }

    public static event Action<IronSourcePlacement> onRewardedVideoAdClickedEvent
    {
        add { RewardedVideoClicked += value; }
        remove { RewardedVideoClicked -= value; }
    }

    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent
    {
        add { RewardedVideoRewarded += value; }
        remove { RewardedVideoRewarded -= value; }
    }

    public static event Action onRewardedVideoAdClosedEvent
    {
        add { RewardedVideoClosed += value; }
        remove { RewardedVideoClosed -= value; }
    }

    internal static void Raise(Action handlers)
    {
        if (handlers != null)
        {
            handlers();
        }
    }

    internal static void Raise<T>(Action<T> handlers, T value)
    {
        if (handlers != null)
        {
            handlers(value);
        }
    }
}
