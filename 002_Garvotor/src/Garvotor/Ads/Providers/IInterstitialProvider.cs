/*
 * Ads provider that can also request an interstitial for a placement and deliver it through an
 * observable.
 */
using Garvotor.Ads.Formats;
using Garvotor.Ads.Framework;
using UniRx;

namespace Garvotor.Ads.Providers
{
	public interface IInterstitialProvider : IAdsProvider
	{
		IObservable<IInterstitial> RequestInterstitial(Placement placement);
	}
}
