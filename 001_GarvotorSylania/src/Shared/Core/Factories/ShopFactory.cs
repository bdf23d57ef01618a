/*
 * Builds the shop and subscription services on first request and keeps each in a static field, so
 * every later call returns the same instance. The Unity and stubbed shop services share one HTTP
 * shop gateway and one purchase accreditation service. Outside production, the public ShopService
 * and SubscriptionsService accessors return togglable wrappers. Each wrapper holds the Unity and
 * stubbed implementations together with the debug toggles. In production the accessors return the
 * Unity implementations directly. Building any service builds whatever it depends on through the
 * same cached accessors.
 */
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shop.Infrastructure;
using Garvotor.Sylania.Shop.Services;
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;

namespace Garvotor.Sylania.Shared.Core.Factories
{
    public static class ShopFactory
    {
        /// <summary>
        /// One cached instance per type; each stays null until its accessor is first called.
        /// </summary>
        static StubbedShopService stubbedShopService;
        static StubbedSubscriptionsService stubbedSubscriptionsService;
        static TogglableSubscriptionsService togglableSubscriptionsService;
        static TogglableShopService togglableShopService;
        static UnityShopService shopService;
        static UnitySubscriptionsService subscriptionsService;
        static ShopGateway shopGateway;
        static PurchaseAccreditationService purchaseAccreditationService;

        static StubbedShopService StubbedShopService()
        {
            return stubbedShopService ??
                   (stubbedShopService = new StubbedShopService(ShopGateway(), PurchaseAccreditationService(), StubbedSubscriptionsService()));
        }

        static StubbedSubscriptionsService StubbedSubscriptionsService()
        {
            return stubbedSubscriptionsService ?? (stubbedSubscriptionsService = new StubbedSubscriptionsService(ShopGateway()));
        }

        static TogglableShopService TogglableShopService()
        {
            return togglableShopService ?? (togglableShopService = new TogglableShopService(
                       UnityShopService(),
                       StubbedShopService(),
                       InfrastructureFactory.DebugToggles()));
        }

        static TogglableSubscriptionsService TogglableSubscriptionsService()
        {
            return togglableSubscriptionsService ?? (togglableSubscriptionsService = new TogglableSubscriptionsService(
                       UnitySubscriptionsService(),
                       StubbedSubscriptionsService(),
                       InfrastructureFactory.DebugToggles()));
        }

        static UnityShopService UnityShopService()
        {
            // The subscriptions argument comes from the public SubscriptionsService accessor, so
            // outside production the Unity shop service receives the togglable subscriptions
            // wrapper, not the Unity one.
            return shopService ?? (shopService = new UnityShopService(
                       new UnityPurchasingInitializer(),
                       new UnityProductsBuilder(),
                       new UnityStoreListener(),
                       ShopGateway(),
                       PurchaseAccreditationService(),
                       SubscriptionsService()));
        }

        private static UnitySubscriptionsService UnitySubscriptionsService()
        {
            return subscriptionsService ?? (subscriptionsService = new UnitySubscriptionsService(
                       ShopGateway(), new SubscriptionsDetailsFactory()));
        }

        public static Shop.Services.ShopService ShopService()
        {
            // The cast gives both branches of the conditional the common ShopService type.
            return ClientEnvironment.IsProd() ? UnityShopService() : (Shop.Services.ShopService) TogglableShopService();
        }

        public static Shop.Services.SubscriptionsService SubscriptionsService()
        {
            return ClientEnvironment.IsProd() ? UnitySubscriptionsService() : (Shop.Services.SubscriptionsService) TogglableSubscriptionsService();
        }

        public static ShopGateway ShopGateway()
        {
            // The gateway is built over the URL resolver and HTTP gateway supplied by the
            // infrastructure factory.
            return shopGateway ?? (shopGateway = new HttpApiShopGateway(
                       InfrastructureFactory.UrlResolver(),
                       InfrastructureFactory.HttpGateway()));
        }

        public static PurchaseAccreditationService PurchaseAccreditationService()
        {
            return purchaseAccreditationService ?? (purchaseAccreditationService = new PurchaseAccreditationService());
        }
    }
}
