/*
 * Keeps the services that every shop presenter needs and builds a new ShopWidgetPresenter for each
 * widget it is given. The widget is the only value that differs between calls; all other
 * dependencies are shared.
 */
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shop.Infrastructure;
using Garvotor.Sylania.Shop.Presentation.Modal;
using Garvotor.Sylania.Shop.Services;
using Garvotor.Translation;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class ShopWidgetPresenterFactory
    {
        private readonly ShopService shopService;
        private readonly Translator translator;
        private readonly LoaderView loaderView;
        private readonly PurchaseModal purchaseModal;
        private readonly Metrics metrics;
        private readonly FeatureChecker featureChecker;
        private readonly VipMembershipSubscriptionChecker vipMembershipSubscriptionChecker;
        
        /// <summary>
        /// Leaves all fields null; only a subclass that overrides Create can produce usable
        /// presenters this way.
        /// </summary>
        protected ShopWidgetPresenterFactory()
        {
        }

        public ShopWidgetPresenterFactory(ShopService shopService, Translator translator,
            LoaderView loaderView, PurchaseModal purchaseModal, 
            VipMembershipSubscriptionChecker vipMembershipSubscriptionChecker, FeatureChecker featureChecker,
            Metrics metrics)
        {
            this.shopService = shopService;
            this.translator = translator;
            this.loaderView = loaderView;
            this.purchaseModal = purchaseModal;
            this.vipMembershipSubscriptionChecker = vipMembershipSubscriptionChecker;
            this.featureChecker = featureChecker;
            this.metrics = metrics;
        }

        /// <summary>
        /// Each call builds a new presenter, which subscribes itself to the widget's events.
        /// Calling it twice for one widget therefore makes both presenters handle each purchase.
        /// </summary>
        public virtual ShopWidgetPresenter Create(ShopWidget shopScreenView)
        {
            return new ShopWidgetPresenter(shopScreenView, shopService, translator,
                loaderView, purchaseModal, vipMembershipSubscriptionChecker, featureChecker, metrics);
        }
    }
}
