/*
 * Wraps another banner service so that Request and Show pass through only while the predicate
 * holds. The predicate is checked again on each call.
 */
using System;
using Garvotor.Sylania.Shared.UnityDelivery.Ads;

namespace Garvotor.Sylania.Shared.Infrastructure.Service
{
    public class ConditionalBannerService : BannerService
    {
        private readonly BannerService innerService;
        private readonly Func<bool> predicate;

        public ConditionalBannerService(BannerService innerService, Func<bool> predicate)
        {
            this.innerService = innerService;
            this.predicate = predicate;
        }

        public void Request()
        {
            if (predicate.Invoke())
            {
                innerService.Request();
            }
        }

        public void Show()
        {
            if (predicate.Invoke())
            {
                innerService.Show();
            }
        }

        public void Hide()
        {
            // Hide is not gated, so a banner shown while the predicate was true can still be
            // hidden after it turns false.
            innerService.Hide();
        }
    }
}
