/*
 * Static accessors that obtain ad services from DependencyProvider.GetOrInstanciate. Each passes a
 * factory for when an instance has to be created, and the ad counter service is wired to a
 * PlayerPrefs repository and the shared metrics.
 */
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Ads.Infrastructure.Factories;
using Garvotor.Sylania.Ads.UnityDelivery;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shop.Infrastructure.Provider;

namespace Garvotor.Sylania.Ads.Infrastructure.Provider
{
    public class AdsProvider
    {
        public static PlatformAdService ProvideAdsService(BannerShowerDetector bannerDetector)
        {
            return DependencyProvider.GetOrInstanciate<PlatformAdService>(() => AdsFactory.CreateAdsService(bannerDetector));
        }

        public static AdCounterService ProvideAdCounterService()
        {
            return DependencyProvider.GetOrInstanciate<AdCounterService>(() => new AdCounterService(
                new UnityAdCounterRepository(SharedServicesProvider.ProvidePlayerDetails()),
                SharedServicesProvider.ProvideMetrics()
            ));
        }

        /// <summary>
        /// The returned function negates Check on each call, so it yields true whenever the VIP
        /// checker's Check returns false. The checker is fetched again on every call.
        /// </summary>
        public static System.Func<bool> ProvideVipSubscriptionChecker()
        {
            return () => !ShopSubscriptionsServiceProvider.ProvideVipSubscriptionsChecker().Check();
        }
    }
}
