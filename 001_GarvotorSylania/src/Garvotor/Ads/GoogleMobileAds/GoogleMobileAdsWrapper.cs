/*
 * Holds the calls into the Google Mobile Ads SDK. Each Load method builds a default AdRequest,
 * starts loading, and reports the outcome through the Success or Fail callback it was given. On
 * success it wraps the loaded SDK object in the program's ad type, and GoogleMobileAdsProvider
 * turns those callbacks into observables. The rewarded and banner paths remove their load handlers
 * after the first outcome, and a failed banner is destroyed. Utils translates the program's banner
 * size and position enums to the SDK's, and a second Utils in GoogleMobileAds.Api forwards two
 * helpers to GoogleMobileAds.Common.Utils.
 */
using Garvotor.Ads.Formats;
using Garvotor.Ads.Framework;
using Garvotor.Ads.Providers;
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Garvotor.Ads.GoogleMobileAds
{
    public class GoogleMobileAdsWrapper : IGoogleMobileAdsWrapper
    {
        public void Initialize(string appId)
        {
            MobileAds.Initialize(appId);
        }

        public void LoadInterstitial(string adUnitId, Action<IInterstitial> Success, Action<string> Fail)
        {
            var iad = new InterstitialAd(adUnitId);
            var request = new AdRequest.Builder().Build();
            // Each call creates a new InterstitialAd, so these handlers belong to that one object
            // alone.
            iad.OnAdLoaded += delegate (object _, EventArgs __)
            {
                Success(new GoogleMobileAdsAdsInterstitial(iad));
            };
            iad.OnAdFailedToLoad += delegate (object _, AdFailedToLoadEventArgs err)
            {
                Fail(err.Message);
            };
            iad.LoadAd(request);
        }

        public void LoadRewardedVideo(string adUnitId, Action<IRewardedVideo> Success, Action<string> Fail)
        {
            // RewardBasedVideoAd.Instance is the SDK's single shared object, so every rewarded
            // load and show in the app goes through it. That is why the handlers below are removed
            // after one outcome.
            var rewardBasedVideoAd = RewardBasedVideoAd.Instance;
            var request = new AdRequest.Builder().Build();
            rewardBasedVideoAd.LoadAd(request, adUnitId);


            // Both handlers are declared as null first so the Unsubscribe lambda can capture them
            // before they are assigned.
            EventHandler<EventArgs> OnAdLoadedHandler = null;
            EventHandler<AdFailedToLoadEventArgs> OnAdLoadFailedHandler = null;

            Action Unsubscribe = () =>
            {
                rewardBasedVideoAd.OnAdLoaded -= OnAdLoadedHandler;
                rewardBasedVideoAd.OnAdFailedToLoad -= OnAdLoadFailedHandler;
            };

            OnAdLoadedHandler = delegate (object _, EventArgs __)
            {
                Success(new GoogleMobileAdsAdsRewardedVideo(rewardBasedVideoAd));
                // Success runs before Unsubscribe, so the handlers are still attached while the
                // callback runs. Afterwards, a later load on the shared instance does not call
                // this Success again.
                Unsubscribe();
            };
            OnAdLoadFailedHandler = delegate (object _, AdFailedToLoadEventArgs err)
            {
                Fail(err.Message);
                Unsubscribe();
            };

            rewardBasedVideoAd.OnAdLoaded += OnAdLoadedHandler;
            rewardBasedVideoAd.OnAdFailedToLoad += OnAdLoadFailedHandler;
        }

        public void LoadBanner(string adunitid, AdSize size, AdPosition position, CustomBannerPosition customBannerPosition, Action<IBanner> Success, Action<string> Fail)
        {
            BannerView banner = null;
            // With no custom position the banner is anchored by the mapped AdPosition; otherwise
            // it is placed at the x and y taken from customBannerPosition.
            if (customBannerPosition == null)
            {
                banner = new BannerView(adunitid, size, position);
            }
            else
            {
                banner = new BannerView(adunitid, size, customBannerPosition.x, customBannerPosition.y);
            }
            AdRequest request = new AdRequest.Builder().Build();
            banner.LoadAd(request);

            EventHandler<EventArgs> OnAdLoadedHandler = null;
            EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoadHandler = null;

            Action Unsubscribe = () =>
            {
                banner.OnAdLoaded -= OnAdLoadedHandler;
                banner.OnAdFailedToLoad -= OnAdFailedToLoadHandler;
            };

            OnAdLoadedHandler = delegate (object _, EventArgs __)
            {
                Success(new GoogleMobileAdsAdsBanner(banner));
                Unsubscribe();
            };
            OnAdFailedToLoadHandler = delegate (object _, AdFailedToLoadEventArgs err)
            {
                Fail(err.Message);
                Unsubscribe();
                // A banner that failed to load is destroyed here, after its handlers are removed,
                // and is never passed to Success.
                banner.Destroy();
            };

            banner.OnAdLoaded += OnAdLoadedHandler;
            banner.OnAdFailedToLoad += OnAdFailedToLoadHandler;
        }
    }


    public static class Utils
    {
        /// <summary>
        /// Indexing with a BannerSize missing from this table throws KeyNotFoundException; the same
        /// holds for the position table below.
        /// </summary>
        static readonly Dictionary<BannerSize, AdSize> bannerSizeMap = new Dictionary<BannerSize, AdSize>
        {
            { BannerSize.Banner, AdSize.Banner},
            { BannerSize.IABBanner, AdSize.IABBanner},
            { BannerSize.Leaderboard, AdSize.Leaderboard},
            { BannerSize.MediumRectangle, AdSize.MediumRectangle},
            { BannerSize.Smart, AdSize.SmartBanner},
        };

        static readonly Dictionary<BannerPosition, AdPosition> bannerPositionMap = new Dictionary<BannerPosition, AdPosition>
        {
            {BannerPosition.Bottom, AdPosition.Bottom },
            {BannerPosition.BottomLeft, AdPosition.BottomLeft },
            {BannerPosition.BottomRight, AdPosition.BottomRight },
            {BannerPosition.Center, AdPosition.Center },
            {BannerPosition.Top, AdPosition.Top },
            {BannerPosition.TopLeft, AdPosition.TopLeft},
            {BannerPosition.TopRight, AdPosition.TopRight},
        };

        public static AdSize MapPlacementBannerSize(Placement placement)
        {
            return bannerSizeMap[placement.BannerSize];
        }

        public static AdPosition MapPlacementBannerPosition(Placement placement)
        {
            return bannerPositionMap[placement.BannerPosition];
        }

    }
}


namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Exposes two helpers from GoogleMobileAds.Common.Utils under the GoogleMobileAds.Api
    /// namespace by forwarding each call unchanged.
    /// </summary>
    public static class Utils
    {
        public static void CheckInitialization() { GoogleMobileAds.Common.Utils.CheckInitialization(); }
        public static Texture2D GetTexture2DFromByteArray(byte[] img) { return GoogleMobileAds.Common.Utils.GetTexture2DFromByteArray(img); }
    }
}
