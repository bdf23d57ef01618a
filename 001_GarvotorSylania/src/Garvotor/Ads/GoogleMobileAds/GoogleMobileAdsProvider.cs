/*
 * Adapts a Google Mobile Ads wrapper to the program's provider interfaces for banners,
 * interstitials and rewarded videos. Initialize returns an observable that calls the wrapper's
 * Initialize and then sets Initialized. Every Request method goes through RequestIfInitialized,
 * which fails with NotInitializedException until that flag is set. Otherwise it starts the load at
 * once and returns a Subject that the wrapper's success or failure callback finishes. A successful
 * load yields one ad and completes; a failed load ends the stream with
 * AdRequestResponseFailedException carrying the wrapper's message.
 */
using Garvotor.Ads.Framework;
using Garvotor.Ads.Providers;
using Garvotor.Ads.Formats;
using UniRx;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Garvotor.Ads.GoogleMobileAds
{

    public class GoogleMobileAdsProvider : IInterstitialProvider, IRewardedVideoProvider, IBannerProvider, IAdsProvider
    {
        public const string DEFAULT_ID = "GoogleMobileAds";

        private IGoogleMobileAdsWrapper googleMobileAdsWrapper;

        public bool Initialized { get; private set; }

        public string ID { get; private set; }

        /// <summary>
        /// Builds a new list on each read containing the two mediator names listed here.
        /// </summary>
        public IEnumerable<string> SupportedMediators
        {
            get
            {
                return new List<string>
                {
                    "dfp",
                    "admob"
                };
            }
        }

        /// <summary>
        /// The parameterless form builds a real GoogleMobileAdsWrapper; the second constructor
        /// accepts any IGoogleMobileAdsWrapper implementation, such as a test double.
        /// </summary>
        public GoogleMobileAdsProvider(string providerId = DEFAULT_ID) : this(new GoogleMobileAdsWrapper(), providerId) { }

        public GoogleMobileAdsProvider(IGoogleMobileAdsWrapper googleMobileAdsWrapper, string mediatorID = DEFAULT_ID)
        {
            ID = mediatorID;
            this.googleMobileAdsWrapper = googleMobileAdsWrapper;
        }

        public IObservable<IAdsProvider> Initialize(string appId)
        {
            // The branch is chosen when Initialize is called, but the Do steps run only when the
            // result is subscribed. Until someone subscribes, Initialized stays false and requests
            // keep failing. Subscribing twice to the uninitialized branch calls the wrapper's
            // Initialize twice.
            return Initialized ? Observable.Return(this).Do(delegate (IAdsProvider _)
            {
                Debug.Log("google mobile ads already initialized");
            }) : Observable.Return(this).Do(delegate (IAdsProvider _)
            {
                googleMobileAdsWrapper.Initialize(appId);
            }).Do(delegate (IAdsProvider _)
            {
                Initialized = true;
            })
            .Do(delegate (IAdsProvider _)
            {
                Debug.Log("google mobile ads initialized");
            });
        }

        public IObservable<IBanner> RequestBanner(Placement placement)
        {
            return RequestIfInitialized<IBanner>((IObserver<IBanner> emmiter) =>
            {
                // Both the size and the anchored position are looked up in Utils even when a
                // custom position is set, so the placement's BannerSize and BannerPosition must be
                // values present in those tables.
                googleMobileAdsWrapper.LoadBanner(
                placement.AdUnitId,
                Utils.MapPlacementBannerSize(placement),
                Utils.MapPlacementBannerPosition(placement),
                placement.CustomBannerPosition,
                delegate (IBanner banner)
                {
                    EmmitAdAndComplete(emmiter, banner);
                },
                delegate (string errorMessage)
                {
                    EmmitRequestError(emmiter, errorMessage);
                });
            });
        }
        public IObservable<IRewardedVideo> RequestRewardedVideo(Placement placement)
        {
            return RequestIfInitialized<IRewardedVideo>((IObserver<IRewardedVideo> emmiter) =>
            {
                googleMobileAdsWrapper.LoadRewardedVideo(
                placement.AdUnitId,
                delegate (IRewardedVideo rewardedVideo)
                {
                    EmmitAdAndComplete(emmiter, rewardedVideo);
                },
                delegate (string errorMessage)
                {
                    EmmitRequestError(emmiter, errorMessage);
                });
            });

        }
        public IObservable<IInterstitial> RequestInterstitial(Placement placement)
        {
            return RequestIfInitialized<IInterstitial>((IObserver<IInterstitial> emmiter) =>
            {
                googleMobileAdsWrapper.LoadInterstitial(
                placement.AdUnitId,
                delegate (IInterstitial rewardedVideo)
                {
                    EmmitAdAndComplete(emmiter, rewardedVideo);
                },
                delegate (string errorMessage)
                {
                    EmmitRequestError(emmiter, errorMessage);
                });

            });
        }

        private IObservable<T> RequestIfInitialized<T>(Action<IObserver<T>> request)
        {
            if (!Initialized)
            {
                return ThrowNotInitializedException<T>();
            }
            // The request starts here, at call time, not on subscription. A plain Subject keeps no
            // past values, so a subscriber gets the ad or the error only if it subscribed before
            // the wrapper's callback fired.
            var emmiter = new Subject<T>();
            request(emmiter);
            return emmiter;
        }
        private IObservable<T> ThrowNotInitializedException<T>()
        {
            // Observable.Throw delivers the error to each subscriber; nothing is thrown from the
            // call itself.
            return Observable.Throw<T>(new NotInitializedException(
                string.Format("cannot make request if {0} provider was not initialized!", ID)));
        }

        private void EmmitAdAndComplete<T>(IObserver<T> emmiter, T emmitedValue)
        {
            // OnNext comes before OnCompleted so subscribers receive the ad before the stream
            // ends.
            emmiter.OnNext(emmitedValue);
            emmiter.OnCompleted();
        }

        private void EmmitRequestError<T>(IObserver<T> emmiter, string errorMessage)
        {
            // The error ends the stream with no value, and the SDK's text is kept as the exception
            // message.
            emmiter.OnError(new AdRequestResponseFailedException(errorMessage));
        }
    }
}
