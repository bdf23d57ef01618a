/*
 * Adapts the static ironSource SDK to IIronSourceWrapper. The five ad events forward straight to
 * IronSourceEvents, so subscribing here subscribes there. Each load or show attaches a success and
 * a failure handler before asking the SDK, and whichever fires first removes both, so one call's
 * callbacks run at most once. Ads handed to success are built with the placement name and this
 * wrapper.
 */
using System;
using Garvotor.Ads.Formats;
using UniRx;

namespace Garvotor.Ads.IronSource
{
    /// <summary>
    /// Over IronSource.Agent and IronSourceEvents: each load or show waits for the SDK's first answer
    /// (ready or failed, opened or failed) and then lets go of it.
    /// </summary>
    public class IronSourceWrapper : IIronSourceWrapper
    {
        /// <summary>
        /// Add and remove go to the SDK's static event, so a handler added here stays attached to
        /// it until removed through this accessor.
        /// </summary>
        public event Action OnInterstitialAdClickedEvent
        {
            add { IronSourceEvents.onInterstitialAdClickedEvent += value; }
            remove { IronSourceEvents.onInterstitialAdClickedEvent -= value; }
        }

        public event Action OnInterstitialAdClosedEvent
        {
            add { IronSourceEvents.onInterstitialAdClosedEvent += value; }
            remove { IronSourceEvents.onInterstitialAdClosedEvent -= value; }
        }

        public event Action<IronSourcePlacement> OnRewardedVideoAdClickedEvent
        {
            add { IronSourceEvents.onRewardedVideoAdClickedEvent += value; }
            remove { IronSourceEvents.onRewardedVideoAdClickedEvent -= value; }
        }

        public event Action OnRewardedVideoAdClosedEvent
        {
            add { IronSourceEvents.onRewardedVideoAdClosedEvent += value; }
            remove { IronSourceEvents.onRewardedVideoAdClosedEvent -= value; }
        }

        public event Action<IronSourcePlacement> OnRewardedVideoAdRewardedEvent
        {
            add { IronSourceEvents.onRewardedVideoAdRewardedEvent += value; }
            remove { IronSourceEvents.onRewardedVideoAdRewardedEvent -= value; }
        }

        public void Init(string appId)
        {
            global::IronSource.Agent.init(appId);
        }

        public void LoadInterstitial(string placementName, Action<IInterstitial> success, Action<IronSourceError> fail)
        {
            // Declared as null first so the lambdas below can name each other; detach reads both
            // variables when it runs, by which time they hold the subscribed delegates.
            Action ready = null;
            Action<IronSourceError> failed = null;
            Action detach = () =>
            {
                IronSourceEvents.onInterstitialAdReadyEvent -= ready;
                IronSourceEvents.onInterstitialAdLoadFailedEvent -= failed;
            };
            // Detaching before success means a later ready event cannot reach this caller a second
            // time.
            ready = () =>
            {
                detach();
                success(new IronSourceInterstitial(placementName, this));
            };
            failed = error =>
            {
                detach();
                fail(error);
            };
            // Handlers go on before loadInterstitial so an answer raised during that call is not
            // missed.
            IronSourceEvents.onInterstitialAdReadyEvent += ready;
            IronSourceEvents.onInterstitialAdLoadFailedEvent += failed;
            // The SDK call takes no placement; placementName only travels into the ad handed to
            // success.
            global::IronSource.Agent.loadInterstitial();
        }

        /// <summary>
        /// The SDK loads rewarded videos by itself: an available one is handed over on the next frame
        /// (the provider subscribes after this call returns), otherwise when it becomes available.
        /// </summary>
        public void LoadRewardedVideo(string placementName, Action<IRewardedVideo> success, Action<IronSourceError> fail)
        {
            // Example: with a video already available, success runs one frame later and no
            // availability handler is attached.
            if (global::IronSource.Agent.isRewardedVideoAvailable())
            {
                Observable.NextFrame().Subscribe(_ => success(new IronSourceRewardedVideo(placementName, this)));
                return;
            }
            Action<bool> availabilityChanged = null;
            availabilityChanged = available =>
            {
                // A change to unavailable is ignored and the handler stays attached, waiting for
                // the next true.
                if (!available)
                {
                    return;
                }
                // Removed before success so only the first availability hands out an ad.
                IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= availabilityChanged;
                success(new IronSourceRewardedVideo(placementName, this));
            };
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += availabilityChanged;
        }

        public void ShowInterstitial(string placementName, Action started, Action<IronSourceError> fail)
        {
            // Same one-shot pattern as LoadInterstitial: show-succeeded calls started, show-failed
            // calls fail, and either one removes both handlers.
            Action opened = null;
            Action<IronSourceError> failed = null;
            Action detach = () =>
            {
                IronSourceEvents.onInterstitialAdShowSucceededEvent -= opened;
                IronSourceEvents.onInterstitialAdShowFailedEvent -= failed;
            };
            opened = () =>
            {
                detach();
                started();
            };
            failed = error =>
            {
                detach();
                fail(error);
            };
            IronSourceEvents.onInterstitialAdShowSucceededEvent += opened;
            IronSourceEvents.onInterstitialAdShowFailedEvent += failed;
            // Unlike the load, the show names the placement.
            global::IronSource.Agent.showInterstitial(placementName);
        }

        public void ShowRewardedVideo(string placementName, Action started, Action<IronSourceError> fail)
        {
            Action opened = null;
            Action<IronSourceError> failed = null;
            Action detach = () =>
            {
                // For rewarded videos the start is the ad-opened event rather than a
                // show-succeeded one.
                IronSourceEvents.onRewardedVideoAdOpenedEvent -= opened;
                IronSourceEvents.onRewardedVideoAdShowFailedEvent -= failed;
            };
            opened = () =>
            {
                detach();
                started();
            };
            failed = error =>
            {
                detach();
                fail(error);
            };
            IronSourceEvents.onRewardedVideoAdOpenedEvent += opened;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += failed;
            global::IronSource.Agent.showRewardedVideo(placementName);
        }
    }
}
