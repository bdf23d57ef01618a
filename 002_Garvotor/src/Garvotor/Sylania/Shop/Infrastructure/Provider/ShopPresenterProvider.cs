/*
 * Composes shop presenters: each method takes a Unity view, builds a new presenter for it, and
 * fills the remaining constructor arguments from ShopConfigurationProvider, ShopServicesProvider,
 * ShopSubscriptionsServiceProvider and ShopActionProvider. Presenters, the widget presenter
 * factory, RetrieveLocalProducts and the promo helpers are created fresh on every call, while the
 * services they wrap are resolved through DependencyProvider. Because every method reads
 * configured dependencies, the configuration setters have to run before any presenter is
 * requested. Widget presenters get the background loader, and popup presenters get the foreground
 * one.
 */
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Sylania.Shop.Presentation.Modal;
using Garvotor.Sylania.Shop.UnityDelivery;
using UnityEngine;

namespace Garvotor.Sylania.Shop.Infrastructure.Provider
{
    public class ShopPresenterProvider
    {
        /// <summary>
        /// The screen variant also gets the inventory gateway, which the popup variant does not;
        /// each of the two builds its own widget factory.
        /// </summary>
        internal static ShopScreenPresenter ProvideShopScreenPresenter(UnityShopScreenView shopScreen)
        {
            return new ShopScreenPresenter(
                shopScreen,
                ProvideShopWidgetPresenterFactory(),
                ShopServicesProvider.ProvideShopInventoryGateway(),
                ShopConfigurationProvider.ProvideShopNavigator());
        }

        internal static ShopPopupPresenter ProvideShopPopupPresenter(
            UnityShopPopupView shopPopupView)
        {

            return new ShopPopupPresenter(
                shopPopupView,
                ProvideShopWidgetPresenterFactory(),
                ShopConfigurationProvider.ProvideShopNavigator());
        }

        /// <summary>
        /// This runs once per screen or popup presenter, so each gets its own factory. The
        /// ShopService, DealService and badge notifier it passes on are resolved through
        /// ShopServicesProvider's GetOrInstanciate calls.
        /// </summary>
        private static ShopWidgetPresenterFactory ProvideShopWidgetPresenterFactory()
        {
            // ProvideShopService picks the Unity-backed service in production and the togglable
            // one elsewhere.
            var shopService = ShopServicesProvider.ProvideShopService();
            return new ShopWidgetPresenterFactory(shopService,
                ShopConfigurationProvider.ProvideTranslator(),
                ShopConfigurationProvider.ProvideLoaderView(),
                ShopSubscriptionsServiceProvider.ProvideVipSubscriptionsChecker(),
                ShopConfigurationProvider.ProvideFeatureChecker(),
                ShopConfigurationProvider.ProvideShopMetrics(),
                ShopServicesProvider.ProvideDealService(),
                ShopServicesProvider.ProvideBadgeNotifier(),
				ShopConfigurationProvider.ProvideHasEnoughCurrencyInInventoryGateway(),
                ShopConfigurationProvider.ProvideIsFeatureEnabledGateway());
        }

        internal static ShopStockBarWidgetPresenter ProvideShopStockBarWidgetPresenter(UnityShopStockBarWidget stockBar)
        {
            return new ShopStockBarWidgetPresenter(stockBar, ShopServicesProvider.ProvideShopInventoryGateway());
        }

        /// <summary>
        /// Unlike the bundle and subscriptions variants, this constructor takes the shop first and
        /// the view second, so argument order has to follow each presenter's own constructor.
        /// </summary>
        internal static ShopGoldProductsWidgetPresenter ProvideShopGoldProductsWidgetPresenter(UnityShop shop,
            UnityShopGoldProductsWidget goldProductsWidget)
        {
            return new ShopGoldProductsWidgetPresenter(shop, ProvideRetrieveLocalProducts(), goldProductsWidget,
                ShopConfigurationProvider.ProvideFeatureChecker());
        }

        internal static ShopBundleProductsWidgetPresenter ProvideShopProductsWidgetPresenter(
            UnityShopBundlePackProductsWidget bundleProductsWidget, UnityShop shop)
        {
            return new ShopBundleProductsWidgetPresenter(bundleProductsWidget,
                ShopConfigurationProvider.ProvideTranslator(), ShopConfigurationProvider.ProvideFeatureChecker(),
                ProvideRetrieveLocalProducts(), shop);
        }

        internal static ShopSubscriptionsWidgetPresenter ProvideShopSubscriptionsWidgetPresenter(
            UnityShopSubscriptionsWidget subscriptionsWidget, UnityShop shop)
        {
            return new ShopSubscriptionsWidgetPresenter(subscriptionsWidget,
                ShopConfigurationProvider.ProvideTranslator(),
                ShopSubscriptionsServiceProvider.ProvideVipSubscriptionsChecker(),
                ShopConfigurationProvider.ProvideFeatureChecker(), shop, ProvideRetrieveLocalProducts());
        }

        /// <summary>
        /// Wraps whichever ShopService the environment selects; a new action object is made for
        /// each presenter that asks for one.
        /// </summary>
        private static Core.Actions.RetrieveLocalProducts ProvideRetrieveLocalProducts()
        {
            return new Core.Actions.RetrieveLocalProducts(ShopServicesProvider.ProvideShopService());
        }

        /// <summary>
        /// Takes the ShopService directly rather than through the widget factory, but its
        /// DealService and its currency and feature-enabled gateways come from the same providers
        /// the factory uses.
        /// </summary>
        internal static ShopDealsWidgetPresenter ProvideDealsWidgetPresenter(UnityShopDealsWidget dealsWidget)
        {
            return new ShopDealsWidgetPresenter(
                dealsWidget,
                ShopServicesProvider.ProvideShopService(),
                ShopConfigurationProvider.ProvideTranslator(),
                ShopConfigurationProvider.ProvideFeatureChecker(),
                ShopServicesProvider.ProvideDealService(),
                ShopConfigurationProvider.ProvideHasEnoughCurrencyInInventoryGateway(),
                ShopConfigurationProvider.ProvideIsFeatureEnabledGateway());
        }

        /// <summary>
        /// A popup, so it takes the foreground loader like the pack promo popup.
        /// </summary>
        internal static TicketShopPresenter ProvideTicketShopPresenter(UnityTicketShopView ticketShop)
        {
            return new TicketShopPresenter(
                ticketShop,
                ShopActionProvider.ProvideRetrieveProduct(),
                ShopConfigurationProvider.ProvideForegroundLoaderView(),
                ShopConfigurationProvider.ProvideShopMetrics(),
                ShopConfigurationProvider.ProvideShopNavigator(),
                ShopActionProvider.ProvideBuyProduct());
        }

        /// <summary>
        /// Two overloads share this name and C# picks one by argument type: a PurchaseModalWidget
        /// yields a PurchaseModalPresenter, and a PurchaseResultWidget yields a
        /// PurchaseResultPresenter.
        /// </summary>
        public static PurchaseModalPresenter ProvidePurchaseModalWidgetPresenter(PurchaseModalWidget purchaseModal)
        {
            return new PurchaseModalPresenter(purchaseModal,
                ShopConfigurationProvider.ProvideTranslator());
        }

        public static PurchaseResultPresenter ProvidePurchaseModalWidgetPresenter(PurchaseResultWidget purchaseResult)
        {
            return new PurchaseResultPresenter(purchaseResult,
                ShopConfigurationProvider.ProvideTranslator(),
                ShopConfigurationProvider.ProvideShopMetrics());
        }

        public static PurchaseConfirmationPromoPresenter ProvidePurchaseResultWithPromoPresenter(PurchaseConfirmationPromoPopup view)
        {
            return new PurchaseConfirmationPromoPresenter(view,
                ShopConfigurationProvider.ProvideForegroundLoaderView(),
                ShopActionProvider.ProvideBuyProduct(),
                ShopConfigurationProvider.ProvideShopMetrics(),
                ShopConfigurationProvider.ProvideShopNavigator());
        }

        /// <summary>
        /// For every presenter, this builds a new FetchAvailableStarterPackPromo over the selected
        /// ShopService and a new popup-stats repository over the configured LocalPersistence.
        /// </summary>
        public static ShopPromoBundleWidgetPresenter ProvideShopPromoBundlePresenter(ShopPromoBundleWidget view, UnityShop shop)
        {
            return new ShopPromoBundleWidgetPresenter(view,
                new Promo.Domain.Action.FetchAvailableStarterPackPromo(ShopServicesProvider.ProvideShopService()),
                shop,
                new Core.UnityShopPopupStatsRepository(ShopConfigurationProvider.ProvideLocalPersistence()),
                ShopConfigurationProvider.ProvideTranslator(),
                ShopConfigurationProvider.ProvideShopMetrics());
        }

        /// <summary>
        /// Relies on SetPromoOfferExecutionRules and SetPromoOfferDetails having run, since both
        /// values are read here with no fallback.
        /// </summary>
        public static IPromoOfferModule ProvidePromoOfferModule()
        {
            return new PromoOfferModule(
                ShopConfigurationProvider.ProvideShopNavigator(), 
                ShopActionProvider.ProvideFetchAvailablePromo(),
                ShopConfigurationProvider.ProvidePromoOfferExecutionRules(),
                ShopConfigurationProvider.ProvidePromoOfferDetails());
        }

        /// <summary>
        /// Gets the ShopService itself in addition to the buy-product action.
        /// </summary>
        public static PackPromoPopupPresenter ProvidePackPromoPopupPresenter(UnityPackPromoPopup view)
        {
            return new PackPromoPopupPresenter(
                view,
                ShopConfigurationProvider.ProvideForegroundLoaderView(),
                ShopActionProvider.ProvideBuyProduct(),
                ShopServicesProvider.ProvideShopService());
        }
    }
}
