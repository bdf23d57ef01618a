/*
 * Requests and shows rewarded videos for placements given on each call. It turns the ad service's
 * callbacks into onRewarded or onCancel/onSkipped and reports to Metrics and AdCounterService.
 * Show tracks the reward through local flags in TryToShow. ShowNew hands the same work to a
 * PlatformRewardedVideoShowRequest, which waits briefly after close for a late reward. Both report
 * whether the ad was shown and count successful shows.
 */
using Garvotor.Ads.Framework;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Ads.Infrastructure
{
    public class PlatformRewardedVideoService : RewardedVideoService
    {
        private readonly PlatformAdService adsService;

        private readonly AdCounterService adCounterService;

        private readonly Metrics metrics;

        /// <summary>
        /// This protected empty constructor leaves all fields null, so only a subclass that
        /// overrides the members using them can work with it.
        /// </summary>
        protected PlatformRewardedVideoService()
        {
        }

        public PlatformRewardedVideoService(PlatformAdService adsService, AdCounterService adCounterService, Metrics metrics)
        {
            this.adsService = adsService;
            this.adCounterService = adCounterService;
            this.metrics = metrics;
        }

        public virtual void Request(string placementId)
        {
            Debug.Log("[Ads] Requesting rewarded video...");

            adsService.RxRequest(placementId).Subscribe(() =>
            {
                metrics.RewardedVideoRequested(placementId);
            }, exception =>
            {
                metrics.RewardedVideoRequestError(placementId, exception.Message);
            });
        }

        /// <summary>
        /// Besides answering, this logs a not-available metric on every false result, so the call
        /// from TryToShow reports it too.
        /// </summary>
        public virtual bool IsAvailable(string placementId)
        {
            var ready = adsService.Has(placementId);
            if (!ready)
            {
                metrics.VideoRewardNotAvailable(placementId);
            }
            return ready;
        }

        public virtual void Show(string placementId, System.Action onRewarded, System.Action onCancel)
        {
            var showedAds = TryToShow(placementId, onRewarded, onCancel);

            metrics.VideoRewardShown(placementId, showedAds);

            if (showedAds)
            {
                adCounterService.TrackVideoRewardShow();
            }
        }

        private bool TryToShow(string placementId, System.Action onRewarded, System.Action onCancel)
        {
            var ready = IsAvailable(placementId);

            Debug.Log("[Ads] Attempting to show rewarded video, available: " + ready);
            if (!ready)
            {
                return false;
            }

            // These flags are captured by the callbacks below, and the outcome depends on whether
            // OnReward fired before OnClose. Example: a reward then a close calls onRewarded, and
            // a close alone calls onCancel. A reward arriving after the close still sets the flag
            // but only records a not-granted metric, since onCancel already ran.
            var videoWatched = false;
            var closed = false;

            return adsService.Show(placementId, new AdEvents
            {
                OnClose = () =>
                {
                    closed = true;

                    metrics.RewardedVideoClosed(placementId, videoWatched);
                    if (videoWatched)
                    {
                        onRewarded();
                    }
                    else
                    {
                        onCancel();
                    }
                },
                OnLeavingApplication = () =>
                {
                    adCounterService.TrackVideoRewardClick();
                },
                OnReward = _ =>
                {
                    videoWatched = true;
                    if (closed)
                    {
                        metrics.TrackRewardNotGranted();
                    }
                }
            });
        }

        public virtual void ShowNew(string placementId, System.Action onRewarded, System.Action onSkipped)
        {
            // A new request is made per call, so its subjects and finished flag are not shared
            // between shows. The handlers are subscribed before Show so that events raised by the
            // ad are not missed, because the plain subjects do not replay.
            var request = new PlatformRewardedVideoShowRequest(adsService);
            request.OnClick().Subscribe(_ =>
            {
                adCounterService.TrackVideoRewardClick();
            });
            request.OnRewardFail().Subscribe(_ =>
            {
                metrics.TrackRewardNotGranted();
            });
            request.OnClose().Subscribe();
            // Fires after close with the reward result, or with false if no reward came within the
            // request's wait, and chooses between onRewarded and onSkipped.
            request.OnFinished().Subscribe(rewarded =>
            {
                metrics.RewardedVideoClosed(placementId, rewarded);
                if (rewarded)
                {
                    onRewarded();
                }
                else
                {
                    onSkipped();
                }
            });
            var showedAds = request.Show(placementId);

            metrics.VideoRewardShown(placementId, showedAds);

            if (showedAds)
            {
                adCounterService.TrackVideoRewardShow();
            }
        }
    }
}
