/*
 * Chooses and assembles the shop's services. ProvideShopService returns UnityShopService in
 * production; elsewhere it returns TogglableShopService, which wraps that Unity service, a
 * StubbedShopService and the ShouldUseStubbedSubscriptions flag. Each service is requested from
 * DependencyProvider.GetOrInstanciate with a factory, and the factories call one another, so
 * asking for the shop service also pulls in the shop gateway, the subscriptions service, and
 * DealService with its repositories. The configuration values these factories read must be set
 * through ShopConfigurationProvider beforehand.
 */
using Garvotor.Sylania.Shop.Services;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;
using Garvotor.Sylania.Shop.Deals;
using Garvotor.Sylania.Shop.Core.Shared;
using Garvotor.Sylania.Shared.Core.Service;
using UnityEngine.Assertions;

namespace Garvotor.Sylania.Shop.Infrastructure.Provider
{
    public static class ShopServicesProvider
    {
        public static ShopService ProvideShopService()
        {
            return ClientEnvironment.IsProd() ?
                ProvideUnityShopService() : ProvideTogglableShopService();
        }

        public static ShopGateway ProvideShopGateway()
        {
            // This gateway, requested under ShopGateway, is given to the Unity and stubbed shop
            // services and to both subscriptions services.
            return DependencyProvider.GetOrInstanciate<ShopGateway>(() =>
            {
                return new HttpApiShopGateway(
                    ShopConfigurationProvider.ProvideUrlResolver(),
                    ShopConfigurationProvider.ProvideHttpGateway(),
                    ShopConfigurationProvider.ProvideClock(),
                    ShopConfigurationProvider.ProvideFeatureChecker());
            });
        }

        /// <summary>
        /// The Unity service is requested under the ShopService type, while the wrapper uses
        /// TogglableShopService, so the two are looked up under different types.
        /// </summary>
        private static ShopService ProvideUnityShopService()
        {
            return DependencyProvider.GetOrInstanciate<ShopService>(() =>
            {
                return new UnityShopService(
                    new UnityPurchasingInitializer(),
                    new UnityProductsBuilder(),
                    new UnityStoreListener(),
                    ProvideShopGateway(),
                    ShopConfigurationProvider.ProvidePurchaseAccreditationInventoryGateway(),
                    ShopSubscriptionsServiceProvider.ProvideSubscriptionsService(),
                    ProvideDealService());
            });
        }

        private static TogglableShopService ProvideTogglableShopService()
        {
            return DependencyProvider.GetOrInstanciate<TogglableShopService>(() =>
            {
                return new TogglableShopService(
                    ProvideUnityShopService(),
                    ProvideStubbedShopService(),
                    ProvideShouldUseStubbedSubscriptions());
            });
        }

        private static StubbedShopService ProvideStubbedShopService()
        {
            return DependencyProvider.GetOrInstanciate<StubbedShopService>(() =>
            {
                return new StubbedShopService(
                    ProvideShopGateway(),
                    ShopSubscriptionsServiceProvider.StubbedSubscriptionsService(),
                    ProvideDealService());
            });
        }

        /// <summary>
        /// Forwards to the value stored by
        /// ShopConfigurationProvider.SetShouldUseStubbedSubscriptions.
        /// </summary>
        private static ShouldUseStubbedSubscriptions
            ProvideShouldUseStubbedSubscriptions()
        {
            return ShopConfigurationProvider.ProvideShouldUseStubbedSubscriptions();
        }

        public static ShopInventoryGateway ProvideShopInventoryGateway()
        {
            return ShopConfigurationProvider.ProvideShopInventoryGateway();
        }

		public static DealService ProvideDealService()
        {
            return DependencyProvider.GetOrInstanciate<DealService>(() =>
            {
                // The trade deal gateway is built new inside the factory and goes only to
                // DealService; the remaining arguments come from the repository and configuration
                // providers.
                var dealGateway = new HttpApiTradeDealGateway(
                    ShopConfigurationProvider.ProvideUrlResolver(),
                    ShopConfigurationProvider.ProvideHttpGateway());
                var tradedDealsRepository = ShopRepositoryProvider.ProvideTradedDealsRepository();
                var dealsRepository = ShopRepositoryProvider.ProvideDealsRepository();
                var dealIdsRepository = ShopRepositoryProvider.ProvideDealIdsRepository();
                var addCurrencyGateway = ShopConfigurationProvider.ProvideAddCurrencyGateway();
                var errorPublisher = ShopConfigurationProvider.ProvideErrorPublisher();
                var shopMetrics = ShopConfigurationProvider.ProvideShopMetrics();
                var tradeItemGateway = ShopConfigurationProvider.ProvideTradeDurableDealInventoryGateway();
                var hasEnoughCurrencyInventoryGateway = ShopConfigurationProvider.ProvideHasEnoughCurrencyInInventoryGateway();
                // ShopWidgetPresenterFactory calls this same method, so the widget factory and
                // DealService both request the notifier under the BadgeNotifier type.
                var badgeNotifier = ProvideBadgeNotifier();
                return new DealService(dealGateway,
                    tradedDealsRepository,
                    dealsRepository,
                    dealIdsRepository,
                    badgeNotifier,
                    addCurrencyGateway,
                    errorPublisher,
                    shopMetrics,
                    tradeItemGateway,
                    hasEnoughCurrencyInventoryGateway);
            });
        }

        public static BadgeNotifier ProvideBadgeNotifier()
        {
            return DependencyProvider.GetOrInstanciate<BadgeNotifier>(() =>
            {
                // Whenever the factory runs, it builds the notifier with the literal scope "shop"
                // and a new BadgeRepository.
                return new ShopBadgeNotifier("shop", new BadgeRepository());
            });
        }
    }
}
