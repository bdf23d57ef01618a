/*
 * Adapts an IronSource wrapper to the program's interstitial and rewarded-video provider
 * interfaces, following the same pattern as the Google Mobile Ads provider. Initialize returns an
 * observable that calls the wrapper's Init and then sets Initialized. Each Request goes through
 * RequestIfInitialized, which fails with NotInitilizedException until then, or otherwise starts
 * the wrapper's load at once and returns a Subject. The success callback pushes one ad and
 * completes; the failure callback ends the stream with AdRequestFailedException built from the
 * IronSourceError.
 */
using Garvotor.Ads.Providers;
using Garvotor.Ads.Framework;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Garvotor.Ads.Formats;
using System.Collections;

namespace Garvotor.Ads.IronSource
{

    /// <summary>
    /// These are IronSource's own exception types, separate from the ones the Google Mobile Ads
    /// provider raises, so a caller handling both providers must catch each type.
    /// </summary>
    public class NotInitilizedException : Exception
    {
        public NotInitilizedException(string msg) : base(msg) { }
    }

    public class AdRequestFailedException : Exception
    {
        public AdRequestFailedException(string message) : base(message) { }
    }

    public class IronSourceAdsProvider : IInterstitialProvider, IRewardedVideoProvider
    {

        public const string DEFAULT_ID = "IronSource";

        private IIronSourceWrapper ironSourceWrapper;
        public bool Initialized { get; private set; }

        public string ID { get; private set; }

        /// <summary>
        /// Returns a new single-entry list on each read.
        /// </summary>
        public IEnumerable<string> SupportedMediators
        {
            get
            {
                return new List<string>
                {
                    "iron_source"
                };
            }
        }


        public IronSourceAdsProvider(string providerId = "IronSource") : this(new IronSourceWrapper(), providerId)
        {
        }

        public IronSourceAdsProvider(IIronSourceWrapper ironSourceWrapper, string providerId = "IronSource")
        {
            this.ironSourceWrapper = ironSourceWrapper;
            this.ID = providerId;
        }

        public IObservable<IAdsProvider> Initialize(string appId)
        {
            // As in the Google provider, the branch is fixed at call time, and Init runs only when
            // the returned observable is subscribed, once per subscription of the uninitialized
            // branch.
            return Initialized ? Observable.Return(this as IAdsProvider).Do(_ => Debug.Log("iron source plugin already initilized")) :
                Observable.Return(this as IAdsProvider)
                .Do(_ => ironSourceWrapper.Init(appId))
                .Do(_ => Initialized = true)
                .Do(_ => Debug.Log("iron source plugin initilized"));
        }


        public IObservable<IInterstitial> RequestInterstitial(Placement placement)
        {
            return RequestIfInitialized<IInterstitial>(emmiter =>
            ironSourceWrapper.LoadInterstitial(
                placement.AdUnitId,
                EmmitAndComplete(emmiter),
                EmmitError<IInterstitial>(emmiter)));
        }

        public IObservable<IRewardedVideo> RequestRewardedVideo(Placement placement)
        {
            return RequestIfInitialized<IRewardedVideo>(emmiter =>
            ironSourceWrapper.LoadRewardedVideo(
                placement.AdUnitId,
                EmmitAndComplete(emmiter),
                EmmitError<IRewardedVideo>(emmiter)));
        }

        private IObservable<T> RequestIfInitialized<T>(Action<IObserver<T>> request)
        {
            if (!Initialized)
            {
                return Observable.Throw<T>(new NotInitilizedException("iron source plugin was never initialized"));
            }
            // The load starts before this Subject is returned, so a subscriber sees the result
            // only if it subscribed before the wrapper invoked the callback.
            var emmiter = new Subject<T>();
            request(emmiter);
            return emmiter;
        }

        /// <summary>
        /// Returns a callback for the wrapper rather than emitting directly, so the same helper
        /// serves both ad types.
        /// </summary>
        private Action<T> EmmitAndComplete<T>(IObserver<T> emmiter)
        {
            return (T ad) =>
            {
                emmiter.OnNext(ad);
                emmiter.OnCompleted();
            };
        }
        private Action<IronSourceError> EmmitError<T>(IObserver<T> emmiter)
        {
            // The IronSourceError is reduced to its ToString text, which becomes the exception
            // message.
            return err => emmiter.OnError(new AdRequestFailedException(err.ToString()));
        }

    }
}
