/*
 * Acts as the shop's registry of externally supplied dependencies: each Set method stores an
 * object in the shared DependencyProvider, and the matching Provide method reads it back with Get
 * of the same type. The hosting code has to call the setters before ShopServicesProvider,
 * ShopRepositoryProvider and ShopPresenterProvider build their objects, because those classes read
 * these values while constructing gateways, services and presenters. Nothing here creates a
 * default, so what a Provide call returns before its Set depends entirely on
 * DependencyProvider.Get. Some values are read by other classes straight from DependencyProvider,
 * so the stored type, not the method name, is what ties a setter to its reader.
 */
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shop.Core;
using Garvotor.Sylania.Shop.Core.Shared;
using Garvotor.Sylania.Shop.Infrastructure.Request;
using Garvotor.Sylania.Shop.Presentation;
using UniRx;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shop.Deals;
using System.Collections.Generic;

namespace Garvotor.Sylania.Shop.Infrastructure.Provider
{
    public static class ShopConfigurationProvider
    {
        /// <summary>
        /// ShopServicesProvider reads this gateway when it builds UnityShopService.
        /// </summary>
        public static void SetPurchaseAccreditationInventoryGateway(PurchaseAccreditationInventoryGateway purchaseAccreditationInventoryGateway)
        {
            DependencyProvider.Set(purchaseAccreditationInventoryGateway);
        }

        public static PurchaseAccreditationInventoryGateway ProvidePurchaseAccreditationInventoryGateway()
        {
            return DependencyProvider.Get<PurchaseAccreditationInventoryGateway>();
        }

        public static void SetShopInventoryGateway(ShopInventoryGateway shopInventoryGateway)
        {
            DependencyProvider.Set(shopInventoryGateway);
        }

        public static ShopInventoryGateway ProvideShopInventoryGateway()
        {
            return DependencyProvider.Get<ShopInventoryGateway>();
        }

        /// <summary>
        /// Its getter is internal; ShopServicesProvider passes it, together with the HTTP gateway,
        /// to HttpApiShopGateway and HttpApiTradeDealGateway.
        /// </summary>
        public static void SetUrlResolver(UrlResolver urlResolver)
        {
            DependencyProvider.Set(urlResolver);
        }

        internal static UrlResolver ProvideUrlResolver()
        {
            return DependencyProvider.Get<UrlResolver>();
        }

        public static void SetHttpGateway(HttpGateway httpGateway)
        {
            DependencyProvider.Set(httpGateway);
        }

        internal static HttpGateway ProvideHttpGateway()
        {
            return DependencyProvider.Get<HttpGateway>();
        }

        public static void SetTranslator(Garvotor.Translation.Translator translator)
        {
            DependencyProvider.Set(translator);
        }

        public static Garvotor.Translation.Translator ProvideTranslator()
        {
            return DependencyProvider.Get<Garvotor.Translation.Translator>();
        }

        /// <summary>
        /// The generic Set is inferred from the parameter, so this value is stored under the
        /// concrete BackgroundSpinnerLoaderView type. That keeps it apart from the
        /// ForegroundSpinnerLoaderView stored by SetForegroundLoaderView, even though both getters
        /// return LoaderView.
        /// </summary>
        public static void SetLoaderView(BackgroundSpinnerLoaderView loaderView)
        {
            DependencyProvider.Set(loaderView);
        }

        /// <summary>
        /// ShopWidgetPresenterFactory receives this background loader, while popup presenters such
        /// as the ticket shop and pack promo take ProvideForegroundLoaderView instead.
        /// </summary>
        public static LoaderView ProvideLoaderView()
        {
            return DependencyProvider.Get<BackgroundSpinnerLoaderView>();
        }

        /// <summary>
        /// This class has no matching getter:
        /// ShopSubscriptionsServiceProvider.ProvideVipSubscriptionsChecker reads the same type from
        /// DependencyProvider.
        /// </summary>
        public static void SetVipMembershipSubscriptionChecker(VipMembershipSubscriptionChecker vipMembershipSubscriptionChecker)
        {
            DependencyProvider.Set(vipMembershipSubscriptionChecker);
        }

        /// <summary>
        /// Pairs with SetShopFeatureChecker below; HttpApiShopGateway and several widget presenters
        /// take this checker.
        /// </summary>
        public static ShopFeatureChecker ProvideFeatureChecker()
        {
            return DependencyProvider.Get<ShopFeatureChecker>();
        }

        public static void SetShopFeatureChecker(ShopFeatureChecker shopFeatureChecker)
        {
            DependencyProvider.Set(shopFeatureChecker);
        }

        public static ShopMetrics ProvideShopMetrics()
        {
            return DependencyProvider.Get<ShopMetrics>();
        }

        public static void SetShopMetrics(ShopMetrics shopMetrics)
        {
            DependencyProvider.Set(shopMetrics);
        }

        /// <summary>
        /// Outside production, this same stored flag is handed to both TogglableShopService and
        /// TogglableSubscriptionsService.
        /// </summary>
        public static void SetShouldUseStubbedSubscriptions(ShouldUseStubbedSubscriptions shouldUseStubbedSubscriptions)
        {
            DependencyProvider.Set(shouldUseStubbedSubscriptions);
        }

        public static ShouldUseStubbedSubscriptions ProvideShouldUseStubbedSubscriptions()
        {
            return DependencyProvider.Get<ShouldUseStubbedSubscriptions>();
        }

        public static void SetShopNavigator(ShopNavigator shopNavigator)
        {
            DependencyProvider.Set(shopNavigator);
        }

        public static ShopNavigator ProvideShopNavigator()
        {
            return DependencyProvider.Get<ShopNavigator>();
        }

		public static void SetAddCurrencyGateway(AddCurrencyGateway addCurrencyGateway)
        {
			DependencyProvider.Set(addCurrencyGateway);
        }

		public static AddCurrencyGateway ProvideAddCurrencyGateway()
        {
            return DependencyProvider.Get<AddCurrencyGateway>();
        }
        
        /// <summary>
        /// Only code in this assembly can register the error stream, while the getter is public.
        /// The type Subject&lt;System.Exception&gt; is itself what Get looks up, and DealService
        /// receives this subject as its error publisher.
        /// </summary>
        internal static void SetErrorPublisher(Subject<System.Exception> errorPublisher)
        {
            DependencyProvider.Set(errorPublisher);
        }

        public static Subject<System.Exception> ProvideErrorPublisher()
        {
            return DependencyProvider.Get<Subject<System.Exception>>();
        }

		/// <summary>
		/// Passed to HttpApiShopGateway when the shop gateway is built.
		/// </summary>
		public static Clock ProvideClock()
		{
			return DependencyProvider.Get<Clock>();
		}
        
        public static void SetClock(Clock clock)
        {
            DependencyProvider.Set(clock);
        }

        /// <summary>
        /// The traded-deals, deal-id and popup-stats repositories are each built over this
        /// persistence.
        /// </summary>
        public static LocalPersistence ProvideLocalPersistence()
        {
            return DependencyProvider.Get<LocalPersistence>();
        }

        public static void SetLocalPersistence(LocalPersistence localPersistence)
        {
            DependencyProvider.Set(localPersistence);
        }

		/// <summary>
		/// DealService takes this as its trade item gateway.
		/// </summary>
		public static TradeDurableDealInventoryGateway ProvideTradeDurableDealInventoryGateway()
		{
			return DependencyProvider.Get<TradeDurableDealInventoryGateway>();
        }

	    public static void SetTradeDurableDealInventoryGateway(TradeDurableDealInventoryGateway tradeDurableDealInventoryGateway)
	    {
		    DependencyProvider.Set(tradeDurableDealInventoryGateway);
	    }

        /// <summary>
        /// Read by DealService, ShopWidgetPresenterFactory and ShopDealsWidgetPresenter.
        /// </summary>
        public static void SetHasEnoughCurrencyInInventoryGateway(HasEnoughCurrencyInInventoryGateway hasEnoughCurrencyInInventoryGateway)
        {
             DependencyProvider.Set(hasEnoughCurrencyInInventoryGateway);
        }

        public static HasEnoughCurrencyInInventoryGateway ProvideHasEnoughCurrencyInInventoryGateway()
        {
            return DependencyProvider.Get<HasEnoughCurrencyInInventoryGateway>();
        }

        public static IsFeatureEnabledGateway ProvideIsFeatureEnabledGateway()
        {
            return DependencyProvider.Get<IsFeatureEnabledGateway>();  
        }

        public static void SetIsFeatureEnabledGateway(IsFeatureEnabledGateway isFeatureEnabledGateway)
        {
            DependencyProvider.Set(isFeatureEnabledGateway);
        }

        public static void SetForegroundLoaderView(ForegroundSpinnerLoaderView foregroundSpinnerLoaderView)
        {
            DependencyProvider.Set(foregroundSpinnerLoaderView);
        }

        public static LoaderView ProvideForegroundLoaderView()
        {
            return DependencyProvider.Get<ForegroundSpinnerLoaderView>();
        }

        public static Garvotor.Sylania.Shop.Promo.PromoOfferDetail ProvidePromoOfferDetails()
        {
            return DependencyProvider.Get<Garvotor.Sylania.Shop.Promo.PromoOfferDetail>();
        }

        public static void SetPromoOfferDetails(Garvotor.Sylania.Shop.Promo.PromoOfferDetail promoOfferDetail)
        {
            DependencyProvider.Set(promoOfferDetail);
        }

        /// <summary>
        /// The List type itself is what Get looks up. PromoOfferModule receives these rules
        /// together with PromoOfferDetail, so both setters must run before
        /// ShopPresenterProvider.ProvidePromoOfferModule is called.
        /// </summary>
        public static List<UnityEngine.PromoOfferExecutionRule> ProvidePromoOfferExecutionRules()
        {
            return DependencyProvider.Get<List<UnityEngine.PromoOfferExecutionRule>>();
        }

        public static void SetPromoOfferExecutionRules(List<UnityEngine.PromoOfferExecutionRule> promoOfferExecutionRules)
        {
            DependencyProvider.Set(promoOfferExecutionRules);
        }
    }
}
