/*
 * Shared request and show logic for one ad format. Request picks the first provider whose
 * supported mediators include the placement's mediator and subscribes to its request observable,
 * which fills loadedAd; Show then plays that ad and wires its events. A requesting flag blocks
 * overlapping requests, and each new ad replaces and disposes the previous one. Failures are not
 * thrown to the caller but pushed to the error observer as typed exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Ads.Formats;
using Garvotor.Ads.Framework.Exceptions;
using Garvotor.Ads.Providers;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Ads.Framework
{
    public abstract class AdHandler<P, A> : IAdHandler
        where P : IAdsProvider
        where A : IAd
    {
        protected readonly IEnumerable<P> providers;
        protected readonly IObserver<Exception> errorEmmiter;
        protected Maybe<A> loadedAd = Maybe<A>.Nothing;
        /// <summary>
        /// Last ad whose events were wired, so repeated Show calls on the same ad don't subscribe
        /// the callbacks twice.
        /// </summary>
        private A lastAdShown;
        private bool requesting;

        protected AdHandler(IEnumerable<P> providers, IObserver<Exception> errorEmmiter)
        {
            this.providers = providers;
            this.errorEmmiter = errorEmmiter;
        }

        /// <summary>
        /// Placement the current ad was loaded for; it is compared by reference, so only the same
        /// Placement instance counts as a match.
        /// </summary>
        public Placement loadedAdPlacement
        {
            get;
            set;
        }

        public void Request(Placement placement)
        {
            // Checks run in order, so an in-flight request is reported before an already loaded
            // ad. A loaded, unexpired ad for the same placement is not requested again, while an
            // expired ad or a different placement starts a new request.
            if (IsRequesting())
                errorEmmiter.OnNext(new AlreadyRequestingException());
            else if (NotExpired() && SamePlacement(placement))
                errorEmmiter.OnNext(new AlreadyLoadedPlacementAdException());
            else
                GetProvider(placement).Match(
                    provider =>
                    {
                        HandleRequest(placement, provider);
                    },
                    () =>
                    {
                        errorEmmiter.OnNext(new AdsServiceConfigurationException(string.Empty));
                    }
                );
        }

        public bool IsLoaded()
        {
            return loadedAd.SelectOrElse(x => NotExpired(), () => false);
        }

        public bool Show(AdEvents events)
        {
            Func<Exception, bool> error = ex =>
            {
                errorEmmiter.OnNext(ex);
                return false;
            };

            if (!loadedAd.HasValue)
                return error(new UnavailableAdException());

            if (loadedAd.Value.IsExpired())
                return error(new ExpiredAdException());

            var ad = loadedAd.Value;

            // Only the first Show of a given ad wires events, so the AdEvents passed to later
            // calls for that same ad are ignored.
            if (lastAdShown == null || (lastAdShown != null && !lastAdShown.Equals(ad)))
            {
                SubscribeEvents(ad, events);
                lastAdShown = ad;
            }

            try
            {
                ad.Show();
                return true;
            }
            catch (Exception ex)
            {
                // If Show throws, the error is reported and false is returned; loadedAd stays as
                // it was.
                return error(new ShowFailedException(ex));
            }
        }

        protected abstract IObservable<A> ProviderRequestHandler(P provider, Placement placement);

        protected virtual void SubscribeEvents(A ad, AdEvents events)
        {
            ad.OnClose.ObserveOnMainThread().Subscribe(_ => events.OnClose());
            ad.OnLeavingApplication.ObserveOnMainThread().Subscribe(_ => events.OnLeavingApplication());
        }

        private Maybe<P> GetProvider(Placement placement)
        {
            return providers.FirstOrDefault(x => x.SupportedMediators.Contains(placement.MediatorId)).ToMaybe();
        }

        private void HandleRequest(Placement placement, P provider)
        {   
            // requesting is set when the observable is subscribed and cleared on either success or
            // error. The old ad is disposed, with its exceptions swallowed, before the new one is
            // stored.
            ProviderRequestHandler(provider, placement).DoOnSubscribe(() => {
                requesting = true;
            }).Subscribe<A>(ad => {

                loadedAd.Do(DisposeSafe);
                loadedAd = ad.ToMaybe();
                loadedAdPlacement = placement;
                requesting = false;

            }, (System.Exception ex) => {

                errorEmmiter.OnNext( new RequestFailedException(ex));
                requesting = false;

            });
        }

        private bool SamePlacement(Placement placement)
        {
            return loadedAdPlacement == placement;
        } 

        private bool IsRequesting()
        {
            return requesting;
        }
        
        private bool NotExpired()
        {
            return loadedAd.HasValue && !loadedAd.Value.IsExpired();
        }

        private void DisposeSafe(A ad)
        {
            try
            {
                ad.Dispose();
            }
            catch (System.Exception)
            {
                
            }           
        }
    }
}
