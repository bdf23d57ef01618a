/*
 * Front end for showing ads by placement id. On construction it logs every reported error as a
 * warning and starts initializing each provider against the mediators in Config. Request looks up
 * the placement, builds a handler for its format from the providers that implement that format's
 * interface, and stores the handler under the placement id; Has and Show then consult that map.
 * Errors go to one subject rather than being thrown, and RxRequest turns a single request into an
 * observable that finishes once the ad is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Ads.Actions;
using Garvotor.Ads.Providers;
using Garvotor.Ads.UnityEditorAds;
using UniRx;
using UnityEngine;
using Garvotor.Ads.Formats;
using Garvotor.Ads.Framework.Exceptions;
using Functional.Maybe;

namespace Garvotor.Ads.Framework
{
    public class AdsService
    {
        private readonly Config config;
        private readonly IAdsProvider[] providers;
        /// <summary>
        /// Maps each placement id to the handler of its latest request. Interstitial and rewarded
        /// entries are removed once shown; banner entries stay.
        /// </summary>
        private readonly Dictionary<string, IAdHandler> _handlerMap = new Dictionary<string, IAdHandler>();
        private readonly ISubject<System.Exception> errorEmmiter = new Subject<System.Exception>();
        /// <summary>
        /// Handler of the last rewarded video shown. It is kept after its map entry is removed so
        /// its reward can still be read.
        /// </summary>
        private RewardedVideoHandler _rewardedVideo;

        public AdsService(Config config, params IAdsProvider[] providers)
            : this(true, config, providers)
        {

        }

        public AdsService(bool useEditorAds, Config config, params IAdsProvider[] providers)
        {
            this.config = config;
            // Providers are wrapped in editor mock providers only when both the editor check and
            // useEditorAds are true; otherwise they are used as given.
            this.providers = MapToMockProvidersOnGivenCircumstances(providers, useEditorAds).ToArray();
            errorEmmiter.Subscribe(err => Debug.LogWarning($"Ads Service: {err}"));
            InitializeAdProviders();
        }
    
        public IObservable<Exception> ErrorEmmiter
        {
            get
            {
                return errorEmmiter;
            }
        }

        public void Request(string placementId)
        {
            Request(placementId, errorEmmiter);
        }

        /// <summary>
        /// Request as an observable: emits and completes once the placement's ad has loaded, or
        /// fails with the error reported for this request (which ErrorEmmiter also receives).
        /// </summary>
        public IObservable<Unit> RxRequest(string placementId)
        {
            return Observable.Create<Unit>(observer =>
            {
                // Polls once per frame until Has reports the placement loaded, then emits one Unit
                // and completes. This subscription is what the caller disposes.
                var loaded = Observable.EveryUpdate().Where(_ => Has(placementId)).Take(1).AsUnitObservable().Subscribe(observer);
                // Errors for this request go both to the shared subject and to the observer, which
                // ends the observable with OnError.
                Request(placementId, Observer.Create<Exception>(error =>
                {
                    errorEmmiter.OnNext(error);
                    observer.OnError(error);
                }));
                return loaded;
            });
        }

        private void Request(string placementId, IObserver<Exception> errors)
        {
            GetPlacement(placementId).Match(placement =>
            {
                IAdHandler handler = null;
                // A fresh handler is built on every call, so its requesting and loaded state start
                // empty. Formats without a case are ignored silently.
                switch (placement.Format)
                {
                    case Format.Banner: handler = new BannerHandler(FilterProviders<IBannerProvider>(), errors); break;
                    case Format.Interstitial: handler = new InterstitialHandler(FilterProviders<IInterstitialProvider>(), errors); break;
                    case Format.RewardedVideo: handler = new RewardedVideoHandler(FilterProviders<IRewardedVideoProvider>(), errors); break;
                    default: handler = null; break;
                }

                if (handler == null)
                    return;
                    
                handler.Request(placement);

                // Replaces any earlier handler for the same placement id.
                if (_handlerMap.ContainsKey(placement.Id))
                    _handlerMap[placement.Id] = handler;
                else
                    _handlerMap.Add(placement.Id, handler);
                    
                }, () => 
                {
                    errors.OnNext(MakeNoPlacementConfiguredException(placementId));
                }
            );
        }

        public bool Has(string placementId)
        {
            // False for an unknown id, an id never requested, or an ad that is not loaded or has
            // expired.
            return GetPlacement(placementId).SelectOrElse(placement => _handlerMap.ContainsKey(placement.Id) && _handlerMap[placement.Id].IsLoaded(), () => false);
        }

        public bool Show(string placementId, AdEvents events)
        {
            return GetPlacement(placementId).SelectOrElse(placement =>
            {
                // An unloaded or expired ad returns false here without any error being reported.
                if (!_handlerMap.ContainsKey(placement.Id) || !_handlerMap[placement.Id].IsLoaded())
                    return false;
                    
                var ret = _handlerMap[placement.Id].Show(events);

                                 
                // placementId equals placement.Id here because GetPlacement matched on it.
                // Non-banner handlers are dropped after showing, so the next Show needs a new
                // Request; banners stay mapped so HideBanner can still reach them.
                if (_handlerMap.ContainsKey(placementId) && _handlerMap[placementId].GetType() != typeof(BannerHandler))
                {
                    if(_handlerMap[placementId].GetType() == typeof(RewardedVideoHandler))
                     _rewardedVideo = (RewardedVideoHandler)_handlerMap[placementId];
                
                    _handlerMap.Remove(placementId);
                }
                return ret;

            }, () =>
            {
                errorEmmiter.OnNext(MakeNoPlacementConfiguredException(placementId));
                return false;
            });
        }

        public bool HideBanner(string placementId)
        {
            // Uses an exact type check: true only when the mapped handler is a BannerHandler whose
            // loaded banner is unexpired and was hidden.
            return _handlerMap.ContainsKey(placementId) 
            && _handlerMap[placementId].GetType() == typeof(BannerHandler) 
            && ((BannerHandler)_handlerMap[placementId]).Hide();
        }

        public Maybe<RewardedVideoReward> LastReward()
        {            
            // Nothing until a rewarded video has been shown. After that, it is the reward from the
            // most recently shown rewarded handler, which is still Nothing if no reward has
            // arrived.
            return _rewardedVideo == null ? Maybe<RewardedVideoReward>.Nothing : _rewardedVideo.LastReward;            
        }

        private Maybe<Placement> GetPlacement(string placementId)
        {
            // Returns the first placement with a matching id; a missing id gives Nothing.
            return config.Placements.FirstOrDefault(x => x.Id == placementId).ToMaybe();
        }

        private void InitializeAdProviders()
        {
            var mediators = config.Mediators.ToArray();
            // Each provider is paired with every configured mediator it supports, using that
            // mediator's app id. For example, a provider supporting m1 and m2, with only m2 and m3
            // configured, yields one pair carrying m2's app id.
            var providerAppIdPairs = providers.SelectMany(provider =>
            {
                var supported = provider.SupportedMediators.ToArray();
                var validMediators = mediators
                    .Where(x => supported.Contains(x.Id))
                    .ToArray();

                // A provider with no matching mediator is reported, but the other providers still
                // initialize.
                if (!validMediators.Any()) {
                    errorEmmiter.OnNext(MakeInvalidMediatorConfigException(provider, supported, mediators));
                }

                return validMediators.Select(x => new ProviderAppIdPair(provider, x.AppId));
            }).ToArray();

            // With no pairs, nothing is initialized, which also keeps InitializeAdProviders from
            // calling First on an empty list.
            if (!providerAppIdPairs.Any())
            {
                errorEmmiter.OnNext(new NoInitializableProvidersException());
                return;
            }
                        

            var initializeAdProviders = new InitializeAdProviders(providerAppIdPairs);
            // Initialization errors go to the error subject; success is only logged.
            initializeAdProviders.Execute()
                                 .Subscribe(provider => Debug.Log($"{provider.ID} initialized"), err => errorEmmiter.OnNext(err));
        }

        /// <summary>
        /// Returns the providers implementing format interface A, in constructor order, which is
        /// the order GetProvider searches.
        /// </summary>
        private A[] FilterProviders<A>() where A : IAdsProvider
        {
            return providers.OfType<A>().ToArray();
        }

        private IEnumerable<IAdsProvider> MapToMockProvidersOnGivenCircumstances(
            IEnumerable<IAdsProvider> providers, 
            bool useEditorAds
        ) {
            var isRunningInEditorMode = IsRunningInEditorMode();
            if(!isRunningInEditorMode || !useEditorAds) {
                return providers;
            }

            Debug.Log("Using mock Ads provider!");
            return providers
                .Select(provider => new UnityEditorAdsProvider(provider))
                .Select(provider => provider as IAdsProvider)
                .ToArray();
        }

        private static AdsServiceConfigurationException MakeNoPlacementConfiguredException(string placementId)
        {
            return new AdsServiceConfigurationException($"config does not have {placementId} placement configured");
        }

        private static bool IsRunningInEditorMode()
        {
            return false;
        }

        private static AdsServiceConfigurationException MakeInvalidMediatorConfigException(
            IAdsProvider provider,
            IEnumerable<string> supported,
            IEnumerable<Mediator> mediators
        )
        {
            return new AdsServiceConfigurationException(
                $"no supported mediator was configured for {provider.ID}. this provider supports {supported}, while only {mediators} are configured"
            );
        }
    }
}
