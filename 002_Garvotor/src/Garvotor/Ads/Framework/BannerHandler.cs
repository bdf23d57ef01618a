/*
 * Banner variant of AdHandler that requests banners from the chosen provider and adds Hide for the
 * loaded banner.
 */
using System.Collections.Generic;
using Garvotor.Ads.Formats;
using Garvotor.Ads.Providers;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Ads.Framework
{
    public class BannerHandler : AdHandler<IBannerProvider, IBanner>
    {
        public BannerHandler(IEnumerable<IBannerProvider> providers, IObserver<System.Exception> errorEmmiter)
            : base(providers, errorEmmiter)
        {

        }

        protected override IObservable<IBanner> ProviderRequestHandler(IBannerProvider provider, Placement placement)
        {
            return provider.RequestBanner(placement);
        }

        public bool Hide()
        {
            // Returns false when no banner is loaded or it has expired. Otherwise it hides the
            // banner and returns true, leaving it loaded for a later Show.
            return loadedAd.SelectOrElse(b => 
            {
                if (b.IsExpired())
                    return false;

                b.Hide();
                return true;
            }, () => false);
        }
    }

}
