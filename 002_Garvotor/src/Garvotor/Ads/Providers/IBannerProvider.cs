/*
 * Ads provider that can also request a banner for a placement and deliver it through an
 * observable.
 */
using Garvotor.Ads.Formats;
using Garvotor.Ads.Framework;
using System;
using UniRx;

namespace Garvotor.Ads.Providers
{
	public interface IBannerProvider : IAdsProvider
	{
		IObservable<IBanner> RequestBanner(Placement placement);
	}
}
