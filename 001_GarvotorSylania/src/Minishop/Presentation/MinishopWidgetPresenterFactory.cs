/*
 * Keeps the shared dependencies of the minishop presenter and builds one presenter per widget.
 * Each Create call makes a new MinishopWidgetPresenter that subscribes to the given widget's item
 * taps. If the same widget is passed twice, two presenters end up handling its taps.
 */
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Minishop.Core.Actions;
using Garvotor.Sylania.Minishop.Core.Domain;
using Garvotor.Sylania.Minishop.Shared;
using Garvotor.Sylania.Minishop.UnityDelivery;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Translation;

namespace Garvotor.Sylania.Minishop.Presentation
{
    public class MinishopWidgetPresenterFactory
    {
        private readonly LazyInit<MinishopBuyModal> minishopBuyModal;
        private readonly ExchangeGold exchangeGold;
        private readonly MinishopService minishopService;
        private readonly LoaderView loader;
        private readonly MinishopShopPopupGateway minishopShopPopupGateway;
        private Metrics metrics;
        private Translator translator;

        /// <summary>
        /// Leaves all fields null; only a subclass overriding Create can use it.
        /// </summary>
        protected MinishopWidgetPresenterFactory()
        {
        }

        public MinishopWidgetPresenterFactory(
            LazyInit<MinishopBuyModal> theMinishopBuyModal,
            MinishopShopPopupGateway theMinishopShopPopupGateway,
            ExchangeGold exchangeGoldAction,
            MinishopService theMinishopService,
            LoaderView aLoaderView,
            Translator translator,
            Metrics theMetrics
        )
        {
            metrics = theMetrics;
            minishopBuyModal = theMinishopBuyModal;
            minishopShopPopupGateway = theMinishopShopPopupGateway;
            exchangeGold = exchangeGoldAction;
            minishopService = theMinishopService;
            loader = aLoaderView;
            this.translator = translator;
        }

        public virtual MinishopWidgetPresenter Create(MinishopWidget view)
        {
            // Passes the ExchangeGold action itself; the new presenter wraps it with the loader
            // view for every trade.
            return new MinishopWidgetPresenter(view, minishopBuyModal, minishopShopPopupGateway, exchangeGold, minishopService, loader, translator, metrics);
        }
    }
}
