/*
 * Drives the minishop widget: it shows the current items, reacts to item taps and runs the gold
 * trade. Each Present entry point sets the referral values used for metrics and shop popups, then
 * reloads items from MinishopService. A tap on gold opens the shop, and a tap on any other item
 * opens the buy modal. The modal's confirmation calls OnPowerUpPurchased, which checks gold again
 * and runs the trade behind the loader. On success it closes the modal, refreshes the items and
 * records metrics.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Minishop.Core.Actions;
using Garvotor.Sylania.Minishop.Core.Domain;
using Garvotor.Sylania.Minishop.Shared;
using Garvotor.Sylania.Minishop.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Translation;
using UniRx;

namespace Garvotor.Sylania.Minishop.Presentation
{
    public class MinishopWidgetPresenter
    {
        /// <summary>
        /// Fetched only when an item other than gold is tapped, and closed only if it was already
        /// instantiated.
        /// </summary>
        private readonly LazyInit<MinishopBuyModal> minishopBuyModal;
        private readonly MinishopShopPopupGateway minishopShopPopupGateway;
        private readonly MinishopService minishopService;
        /// <summary>
        /// Passes each trade observable from ExchangeGold.Execute through Loader.ShowLoading with
        /// the loader view.
        /// </summary>
        private readonly Func<MinishopItem, UniRx.IObservable<Unit>> exchangeGold;
        private readonly Metrics metrics;
        private readonly MinishopWidget minishopWidget;
        private MinishopReferral referral;
        private ShopLocation shopReferral;
        private bool presentedFromCrownQuestion;
        private Category categoryFromWhichIsPresented;
        private Translator translator;

        protected MinishopWidgetPresenter()
        {
        }

        public MinishopWidgetPresenter(
            MinishopWidget minishopWidget,
            LazyInit<MinishopBuyModal> minishopBuyModal,
            MinishopShopPopupGateway minishopShopPopupGateway,
            ExchangeGold exchangeGoldAction,
            MinishopService minishopService,
            LoaderView loader,
            Translator translator,
            Metrics metrics)
        {
            this.minishopWidget = minishopWidget;
            this.minishopBuyModal = minishopBuyModal;
            this.minishopShopPopupGateway = minishopShopPopupGateway;
            this.minishopService = minishopService;
            this.translator = translator;
            this.metrics = metrics;
            
            exchangeGold = minishopItem => Loader.Presentation.Loader.ShowLoading(exchangeGoldAction.Execute(minishopItem), loader);
            // Subscribes in the constructor, so each presenter handles taps on its widget from the
            // moment it is created.
            minishopWidget.OnItemButtonPressed += OnPowerUpPurchaseAttempt;
        }

        public virtual void PresentForClassicMode(bool isPresentedFromCrownQuestion, Category theCategoryFromWhichIsPresented)
        {
            referral = MinishopReferral.ClassicMode;
            shopReferral = ShopLocation.ClassicModeMinishop;
            presentedFromCrownQuestion = isPresentedFromCrownQuestion;
            categoryFromWhichIsPresented = theCategoryFromWhichIsPresented;
            Present();
        }

        /// <summary>
        /// Unlike the classic entry, this leaves the crown-question flag and category as the last
        /// classic presentation set them, and those values still go to metrics.
        /// </summary>
        public virtual void PresentForStreaksMode()
        {
            referral = MinishopReferral.StreaksMode;
            shopReferral = ShopLocation.StreaksModeMinishop;
            Present();
        }
        
        public virtual void PresentForBattleMode()
        {
            referral = MinishopReferral.BattleMode;
            shopReferral = ShopLocation.BattleModeMinishop;
            Present();
        }

        private void Present()
        {
            List<MinishopItem> itemsToPresent = minishopService.GetItems();
            minishopWidget.Show(itemsToPresent);
        }

        public void OnPowerUpPurchaseAttempt(MinishopItem item)
        {
            // The attempt is recorded before branching, so gold taps are counted too.
            metrics.AttemptToTradeMinishopItem(categoryFromWhichIsPresented, presentedFromCrownQuestion, item.Currency, referral);
            
            // Gold cannot be traded. Tapping it opens the shop without the not-enough-gold title.
            if (item.Currency.Equals(Currency.Gold))
            {
                minishopShopPopupGateway.ShowShopPopup(shopReferral, showNotEnoughGoldTitle: false);
            }
            else
            {
                minishopBuyModal.Get().Open(item, () => OnPowerUpPurchased(item), translator);
            }
        }

        /// <summary>
        /// Checks gold again before calling the server. For example, with 50 gold and a price of 30
        /// the trade runs, while with 20 gold the shop opens with the not-enough-gold title and
        /// nothing is sent.
        /// </summary>
        public void OnPowerUpPurchased(MinishopItem purchasedItem)
        {
            int goldBalance = minishopService.GetBalance(Currency.Gold);

            if (goldBalance >= purchasedItem.Price)
            {
                // The balances read for metrics come after ExchangeGold has written the server's
                // inventory, so they show the amounts after the trade; Present rebuilds the list
                // so the widget shows them as well.
                exchangeGold(purchasedItem).Subscribe(_ =>
                {
                    HideMinishopBuyModal();
                    Present();
                    metrics.TradeMinishopItem(categoryFromWhichIsPresented, presentedFromCrownQuestion, purchasedItem.Currency, referral);
                    metrics.CurrencySpent(Currency.Gold, purchasedItem.Price, minishopService.GetBalance(Currency.Gold), SubstractReason.PowerUps, SubstractedAt.Minishop);
                    metrics.CurrencyEarned(purchasedItem.Currency, purchasedItem.Amount, minishopService.GetBalance(purchasedItem.Currency), AddCurrency.Concept.Minishop);
                });
            }
            else
            {
                minishopShopPopupGateway.ShowShopPopup(shopReferral, showNotEnoughGoldTitle: true);
                metrics.NotEnoughGold();
            }
        }

        private void HideMinishopBuyModal()
        {
            // Checking IsInstantiated avoids creating the modal just to close it.
            if (minishopBuyModal.IsInstantiated())
            {
                minishopBuyModal.Get().Close();
            }
        }
    }
}
