/*
 * Interstitial variant of AdHandler. All request, load and show rules come from the base class,
 * and a request simply asks the chosen provider for an interstitial for the placement.
 */
using System;
using System.Collections.Generic;
using Garvotor.Ads.Formats;
using Garvotor.Ads.Providers;
using UniRx;

namespace Garvotor.Ads.Framework
{
    public class InterstitialHandler : AdHandler<IInterstitialProvider, IInterstitial>
    {
        public InterstitialHandler(IEnumerable<IInterstitialProvider> providers, IObserver<Exception> errorEmmiter) 
            : base(providers, errorEmmiter)
        {
        }

        protected override IObservable<IInterstitial> ProviderRequestHandler(IInterstitialProvider provider, Placement placement)
        {
            return provider.RequestInterstitial(placement);
        }
    }
}
