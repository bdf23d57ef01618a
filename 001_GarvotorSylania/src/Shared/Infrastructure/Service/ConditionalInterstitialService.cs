/*
 * Wraps an interstitial service and passes calls through only while the predicate returns true;
 * the predicate is evaluated again on every call.
 */
using System;
using Garvotor.Sylania.Shared.UnityDelivery.Ads;
using UniRx;


namespace Garvotor.Sylania.Shared.Infrastructure.Service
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
	        // When blocked, Show emits one Unit and completes, so callers carry on as if the ad
	        // had closed.
	        return predicate() ? innerService.Show() : Observable.ReturnUnit();
	    }
	}
}
