/*
 * Passes interstitial requests and shows to an inner service only while the predicate returns
 * true. The predicate is evaluated anew on every call.
 */
using System;
using Garvotor.Sylania.Ads.Core.Services;
using UniRx;

namespace Garvotor.Sylania.Ads.Infrastructure
{
    public class ConditionalInterstitialService : InterstitialService
    {
        private readonly InterstitialService innerService;
        private readonly Func<bool> predicate;
        
        public ConditionalInterstitialService(InterstitialService innerService, Func<bool> predicate)
        {
            this.innerService = innerService;
            this.predicate = predicate;
        }

        public void Request()
        {
            if (predicate())
            {
                innerService.Request();
            }
        }

        public IObservable<Unit> Show()
        {
            if (predicate())
            {
                return innerService.Show();
            }
            
            // Emits one unit and completes at once, so callers waiting on the ad continue as if it
            // had finished.
            return Observable.ReturnUnit();
        }
    }
}
