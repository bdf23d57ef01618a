/*
 * Shows at most one banner at a time, for the placement that BannerShowerDetector reports. The
 * constructor sets the detector's OnShow and OnHide callbacks to this service's Show and Hide.
 * Show hides every banner before showing the requested one.
 */
using Garvotor.Sylania.Banners.Domain;
using Garvotor.Sylania.Banners.UnityDelivery;
using Garvotor.Sylania.Banners.Infrastructure;
using System;

namespace Garvotor.Sylania.Banners.Service
{
    public class BannerService
    {
        private readonly BannerProvider bannerProvider;
        /// <summary>
        /// Checked on every Show call, so turning banners on or off takes effect on the next
        /// request.
        /// </summary>
        private readonly Func<bool> bannersAreActive;

        protected BannerService()
        {
        }

        public BannerService(BannerShowerDetector bannerShowerDetector, BannerProvider bannerProvider,
            Func<bool> bannersAreActive)
        {
            this.bannersAreActive = bannersAreActive;
            this.bannerProvider = bannerProvider;

            bannerShowerDetector.OnShow = Show;
            bannerShowerDetector.OnHide = Hide;
        }

        public void Show(BannerPlacement placement)
        {
            if (!bannersAreActive())
            {
                return;
            }

            // Hiding all banners first means the banner from an earlier placement does not stay
            // visible next to the new one.
            Hide();
            var banner = GetBanner(placement);
            banner.Show();
        }

        public void Hide()
        {
            bannerProvider.GetAll().ForEach(banner => banner.Hide());
        }

        private Banner GetBanner(BannerPlacement placement)
        {
            return bannerProvider.Get(placement);
        }
    }
}
