/*
 * Shows one banner at a time for a given placement and hides all banners, and refuses to show
 * while the supplied check returns false. The constructor hooks Show and Hide into the detector's
 * callbacks, so banners react to the detector as well as to direct calls.
 */
using System;
using Garvotor.Sylania.Ads.Core.Domain;
using Garvotor.Sylania.Ads.Infrastructure.Banners;
using Functional.Maybe;
using UnityEngine;

namespace Garvotor.Sylania.Ads.Core.Services
{
    public class BannerService
    {
        private readonly BannerProvider bannerProvider;
        private readonly Func<bool> bannersAreActive;

        protected BannerService(){}
        
        public BannerService(UnityDelivery.BannerShowerDetector bannerShowerDetector, BannerProvider bannerProvider, Func<bool> bannersAreActive)
        {
            this.bannersAreActive = bannersAreActive;
            this.bannerProvider = bannerProvider;
            
            bannerShowerDetector.OnShow = Show;
            bannerShowerDetector.OnHide = Hide;
        }

        public bool Show(BannerPlacementId placement)
        {
            if (!bannersAreActive()) return false;

            // Every banner is hidden before showing, so the previous placement's banner disappears
            // even when the requested placement has no banner and false is returned.
            Hide();

            return GetBanner(placement)
                .Select(banner =>
                {
                    banner.Show();
                    return true;
                })
                .OrElse(false);
        }

        public void Hide()
        {
            bannerProvider.GetAll().ForEach(banner => {
                  banner.Hide(); 
             });
        }

        private Maybe<Banner> GetBanner(BannerPlacementId placement)
        {
            return bannerProvider.Get(placement);
        }

    }
}
