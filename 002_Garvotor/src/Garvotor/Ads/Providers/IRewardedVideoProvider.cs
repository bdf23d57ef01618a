/*
 * Ads provider that can also request a rewarded video for a placement and deliver it through an
 * observable.
 */
using Garvotor.Ads.Formats;
using Garvotor.Ads.Framework;
using UniRx;

namespace Garvotor.Ads.Providers
{
	public interface IRewardedVideoProvider : IAdsProvider
	{
		IObservable<IRewardedVideo> RequestRewardedVideo(Placement placement);
	}
}
