/*
 * Requests, checks and shows rewarded videos by placement through the ads service, sending a
 * metric for each step. At close it reports whether the reward was earned by calling either the
 * reward or the cancel callback.
 */
using System;
using Garvotor.Ads.Framework;
using Garvotor.Sylania.Shared.Infrastructure;
using UnityEngine;

namespace Garvotor.Sylania.Shared.UnityDelivery.Ads
{
    public class PlatformRewardedVideoService : RewardedVideoService
    {
        private readonly AdsService adsService;
        private readonly Infrastructure.Metrics metrics;

        /// <summary>
        /// Leaves both fields null, so any subclass using it must override every member that
        /// touches them.
        /// </summary>
        protected PlatformRewardedVideoService()
        {
        }

        public PlatformRewardedVideoService(AdsService adsService, Infrastructure.Metrics metrics)
        {
            this.adsService = adsService;
            this.metrics = metrics;
        }

        public virtual void Request(string placementId)
        {
            Debug.Log("[Ads] Requesting rewarded video...");
            adsService.RxRequest(placementId).Subscribe(() =>
            {
                metrics.RewardedVideoRequested(placementId);
            }, (exception) =>
            {
                metrics.RewardedVideoRequestError(placementId, exception.Message);
            });
        }

        public virtual bool IsAvailable(string placementId)
        {
            // Every unavailable check sends a not-available metric.
            var isAvailable = adsService.Has(placementId);
            if (!isAvailable)
            {
                metrics.VideoRewardNotAvailable(placementId);
            }
            return isAvailable;
        }

        public virtual void Show(string placementId, Action onRewarded, Action onCancel)
        {
            var isSuccess = TryToShow(placementId, onRewarded, onCancel);
            
            // The metric records whether the show started, not whether the reward was earned.
            metrics.VideoRewardShown(placementId, isSuccess);
        }

        private bool TryToShow(string placementId, Action onRewarded, Action onCancel)
        {
            // IsAvailable runs here and again below, so an unavailable placement sends the
            // not-available metric twice per Show.
            Debug.Log($"[Ads] Attempting to show rewarded video, available: { IsAvailable(placementId) }");
            
            if (!IsAvailable(placementId))
            {
                return false;
            }

            // Set by OnReward and read by OnClose, so the reward must arrive before the ad closes
            // to count.
            var videoWatched = false;
            return adsService.Show(placementId, new AdEvents
            {
                OnClose = () =>
                {
                    metrics.RewardedVideoClosed(placementId, videoWatched);

                    // Exactly one of the two callbacks runs per closed ad.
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
                },
                OnReward = (_) =>
                {
                    videoWatched = true;
                }
            });
        }
    }
}
