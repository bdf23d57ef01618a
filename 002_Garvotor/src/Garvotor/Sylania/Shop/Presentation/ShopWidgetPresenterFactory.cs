/*
 * Keeps the shop's shared services from construction and builds a ShopWidgetPresenter for each
 * widget and navigator pair. Create passes the stored services together with the caller's widget
 * and navigator into the presenter constructor. That constructor subscribes to the widget's
 * purchase event and sets the widget up with the translator.
 */
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shop.Core;
using Garvotor.Sylania.Shop.Core.Shared;
using Garvotor.Sylania.Shop.Deals;
using Garvotor.Sylania.Shop.Infrastructure;
using Garvotor.Sylania.Shop.Services;
using Garvotor.Translation;
using UnityEngine;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class ShopWidgetPresenterFactory
    {
        private readonly ShopService shopService;
        private readonly Translator translator;
        private readonly LoaderView loaderView;
        private readonly ShopMetrics metrics;
        private readonly DealService dealService;
        private readonly BadgeNotifier badgeNotifier;
        private readonly ShopFeatureChecker shopFeatureChecker;
        private readonly VipMembershipSubscriptionChecker vipMembershipSubscriptionChecker;
        private readonly HasEnoughCurrencyInInventoryGateway hasEnoughCurrencyInInventoryGateway;
        private readonly IsFeatureEnabledGateway isFeatureEnabledGateway;
        
        /// <summary>
        /// Leaves every service null, so Create on an instance built this way passes nulls unless a
        /// subclass overrides it.
        /// </summary>
        protected ShopWidgetPresenterFactory() {}
        
        public ShopWidgetPresenterFactory(ShopService shopService, Translator translator, LoaderView loaderView,
            VipMembershipSubscriptionChecker vipMembershipSubscriptionChecker, ShopFeatureChecker shopFeatureChecker, ShopMetrics metrics,
            DealService dealService, BadgeNotifier badgeNotifier, HasEnoughCurrencyInInventoryGateway hasEnoughCurrencyInInventoryGateway,
            IsFeatureEnabledGateway isFeatureEnabledGateway)
        {
            this.shopService = shopService;
            this.translator = translator;
            this.loaderView = loaderView;
            this.vipMembershipSubscriptionChecker = vipMembershipSubscriptionChecker;
            this.shopFeatureChecker = shopFeatureChecker;
            this.metrics = metrics;
            this.dealService = dealService;
            this.badgeNotifier = badgeNotifier;
            this.hasEnoughCurrencyInInventoryGateway = hasEnoughCurrencyInInventoryGateway;
            this.isFeatureEnabledGateway = isFeatureEnabledGateway;
        }

        /// <summary>
        /// Each call returns a new presenter, and each one subscribes its own handler to the given
        /// widget's purchase event.
        /// </summary>
        public virtual ShopWidgetPresenter Create(ShopWidget shopScreenView, ShopNavigator navigator)
        {
            return new ShopWidgetPresenter(shopScreenView, shopService, translator, loaderView,
                vipMembershipSubscriptionChecker, shopFeatureChecker, navigator, metrics, dealService,
                badgeNotifier, hasEnoughCurrencyInInventoryGateway, isFeatureEnabledGateway);
        }
    }
}
