/*
 * Wires up the shop feature by handing every injected gateway, view and helper to the static
 * ShopConfigurationProvider setters. It then builds the objects that read back from that provider.
 * The constructor is the only entry point, so the provider is populated as a side effect of
 * creating a ShopModule. Order matters in two places. The subscriptions service is fetched only
 * after the stub flag and the other settings are stored. The promo rules read the promo offer
 * details, so those details are set first. BadgeNotifier afterwards delegates to a separate
 * services provider.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shop.Core;
using Garvotor.Sylania.Shop.Core.Shared;
using Garvotor.Sylania.Shop.Deals;
using Garvotor.Sylania.Shop.Infrastructure;
using Garvotor.Sylania.Shop.Infrastructure.Provider;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Sylania.Shop.Promo;
using Garvotor.Sylania.Shop.Services;
using Garvotor.Sylania.Shop.UnityDelivery;
using UniRx;
using Garvotor.Translation;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Garvotor.Sylania.Shop
{
    public class ShopModule
    {
        public ShopModule(EventLogger eventLogger, RevenueEventLogger revenueEventLogger, UrlResolver urlResolver, 
            HttpGateway httpGateway, Subject<System.Exception> errorPublisher, PurchaseAccreditationInventoryGateway purchaseAccreditationInventoryGateway, 
            ShopInventoryGateway shopInventoryGateway, BackgroundSpinnerLoaderView loaderView, ForegroundSpinnerLoaderView foregroundSpinnerLoaderView, 
            Translator translator, ShopFeatureChecker shopFeatureChecker, AddCurrencyGateway addCurrencyGateway,
            ShouldUseStubbedSubscriptions shouldUseStubbedSubscriptions, LocalPersistence localPersistence, Navigator navigator, Clock clock, 
            TradeDurableDealInventoryGateway tradeDurableDealInventoryGateway, HasEnoughCurrencyInInventoryGateway hasEnoughCurrencyInInventoryGateway,
            IsFeatureEnabledGateway isFeatureEnabledGateway)
        {
            ShopConfigurationProvider.SetHttpGateway(httpGateway);
            ShopConfigurationProvider.SetUrlResolver(urlResolver);
            ShopConfigurationProvider.SetLoaderView(loaderView);
            ShopConfigurationProvider.SetForegroundLoaderView(foregroundSpinnerLoaderView);
            ShopConfigurationProvider.SetTranslator(translator);
            ShopConfigurationProvider.SetErrorPublisher(errorPublisher);
            ShopConfigurationProvider.SetPurchaseAccreditationInventoryGateway(purchaseAccreditationInventoryGateway);
            ShopConfigurationProvider.SetShopInventoryGateway(shopInventoryGateway);
            ShopConfigurationProvider.SetShopFeatureChecker(shopFeatureChecker);
            ShopConfigurationProvider.SetShouldUseStubbedSubscriptions(shouldUseStubbedSubscriptions);
            // Metrics are built here from the two event loggers rather than injected, combining
            // the general and the revenue logger.
            ShopConfigurationProvider.SetShopMetrics(new ShopMetricsLogger(eventLogger, revenueEventLogger));
            ShopConfigurationProvider.SetClock(clock);
            ShopConfigurationProvider.SetLocalPersistence(localPersistence);
            // Requested after the earlier setters have run, including the stub flag, then wrapped
            // in a VIP checker that is also stored in the provider.
            SubscriptionsService subscriptionsService = ShopSubscriptionsServiceProvider.ProvideSubscriptionsService();
            VipMembershipSubscriptionChecker subscriptionChecker = new VipMembershipSubscriptionChecker(subscriptionsService);
            ShopConfigurationProvider.SetVipMembershipSubscriptionChecker(subscriptionChecker);
            ShopConfigurationProvider.SetAddCurrencyGateway(addCurrencyGateway);
            ShopConfigurationProvider.SetTradeDurableDealInventoryGateway(tradeDurableDealInventoryGateway);
            ShopConfigurationProvider.SetHasEnoughCurrencyInInventoryGateway(hasEnoughCurrencyInInventoryGateway);
            ShopConfigurationProvider.SetIsFeatureEnabledGateway(isFeatureEnabledGateway);

            // Prefabs are registered on the raw navigator before it is wrapped and stored, so the
            // wrapper sees the shop screens.
            navigator.RegisterPrefabs(ShopPrefabsProvider.ProvideShopPrefabsMapping());
            ShopConfigurationProvider.SetShopNavigator(new ShopNavigator(navigator));
            
            // Must precede ProvideOfferExecutionRules, because HasBeenOfferedPromoRule reads these
            // details back from the provider.
            ShopConfigurationProvider.SetPromoOfferDetails(new UnityPromoOfferDetails());
            List<PromoOfferExecutionRule> offersRules = ProvideOfferExecutionRules(shopFeatureChecker);
            ShopConfigurationProvider.SetPromoOfferExecutionRules(offersRules);
        }

        /// <summary>
        /// Returns two rules in a fixed order: the already-offered check first, then the feature
        /// check.
        /// </summary>
        private static List<PromoOfferExecutionRule> ProvideOfferExecutionRules(ShopFeatureChecker shopFeatureChecker)
        {
            return new List<PromoOfferExecutionRule>
            {
                new HasBeenOfferedPromoRule(ShopConfigurationProvider.ProvidePromoOfferDetails()),
                new FeatureCheckerPromoOfferRule(shopFeatureChecker)
            };
        }

        /// <summary>
        /// Not built here; it is fetched from ShopServicesProvider on each call.
        /// </summary>
        public BadgeNotifier BadgeNotifier()
        {
            return ShopServicesProvider.ProvideBadgeNotifier();
        }
    }
}
