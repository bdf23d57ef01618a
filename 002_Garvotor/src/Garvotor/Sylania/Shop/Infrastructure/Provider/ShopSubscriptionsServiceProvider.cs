/*
 * Picks the subscriptions service by environment: UnitySubscriptionsService in production, and
 * otherwise TogglableSubscriptionsService, which combines the Unity and stubbed services with the
 * ShouldUseStubbedSubscriptions flag. The factories are passed to GetOrInstanciate as method
 * groups, and both concrete services are built over the ShopGateway from ShopServicesProvider.
 */
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shop.Core.Shared;
using Garvotor.Sylania.Shop.Infrastructure.Request;
using Garvotor.Sylania.Shop.Services;
using Garvotor.Sylania.Shared.Core.Service;
using UnityEngine.Assertions;

namespace Garvotor.Sylania.Shop.Infrastructure.Provider
{
    public class ShopSubscriptionsServiceProvider
    {
        public static SubscriptionsService ProvideSubscriptionsService()
        {
            // The cast gives both branches of the conditional the common type
            // SubscriptionsService.
            return ClientEnvironment.IsProd() ?
                (SubscriptionsService)DependencyProvider.GetOrInstanciate<UnitySubscriptionsService>(UnitySubscriptionsService)
              : DependencyProvider.GetOrInstanciate<TogglableSubscriptionsService>(TogglableSubscriptionsService);
        }

        public static UnitySubscriptionsService UnitySubscriptionsService()
        {
            return new UnitySubscriptionsService(
                ShopServicesProvider.ProvideShopGateway(),
                new SubscriptionsDetailsFactory());
        }

        private static TogglableSubscriptionsService TogglableSubscriptionsService()
        {
            // These calls build new Unity and stubbed instances directly rather than through
            // DependencyProvider.
            return new TogglableSubscriptionsService(
                UnitySubscriptionsService(),
                StubbedSubscriptionsService(),
                ShouldUseStubbedSubscriptions());
        }

        private static ShouldUseStubbedSubscriptions
            ShouldUseStubbedSubscriptions()
        {
            // Reads the flag stored by ShopConfigurationProvider.SetShouldUseStubbedSubscriptions.
            return DependencyProvider.Get<ShouldUseStubbedSubscriptions>();
        }

        public static StubbedSubscriptionsService StubbedSubscriptionsService()
        {
            var subscriptionsGateway =
                ShopServicesProvider.ProvideShopGateway();
            return new StubbedSubscriptionsService(subscriptionsGateway);
        }

        /// <summary>
        /// Returns the checker stored by
        /// ShopConfigurationProvider.SetVipMembershipSubscriptionChecker.
        /// </summary>
        public static VipMembershipSubscriptionChecker ProvideVipSubscriptionsChecker()
        {
            return DependencyProvider.Get<VipMembershipSubscriptionChecker>();
        }
    }
}
