/*
 * Shows the shop's deals and handles trading them. Present records the location, and a refresh
 * runs only at ShopScreen: it disposes the previous refresh's subscriptions, reloads configured
 * products, clears the widget, then adds each deal either into a daily-deals container or as a
 * standalone entry. Each added deal's Tradeable handle is stored by deal id so a successful trade
 * can reach its entry. A one-second timer starts another refresh once the deals' expiration time
 * is reached.
 */
using System;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shop.Core;
using Garvotor.Sylania.Shop.Core.Shared;
using Garvotor.Sylania.Shop.Deals;
using Garvotor.Sylania.Shop.Deals.Domain;
using Garvotor.Sylania.Shop.Services;
using Garvotor.Collections;
using Garvotor.Translation;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using Garvotor.Utilities.Rx;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class ShopDealsWidgetPresenter
    {
        private readonly ShopDealsWidget shopDealsWidget;
        private readonly ShopService shopService;
        private readonly ShopFeatureChecker shopFeatureChecker;
        private readonly DealService dealService;
        private readonly HasEnoughCurrencyInInventoryGateway hasEnoughCurrencyInInventoryGateway;
        private readonly IsFeatureEnabledGateway isFeatureEnabledGateway;
        /// <summary>
        /// Deal id to the widget entry returned when that deal was added; TradeDeal looks it up to
        /// call Trade on the entry.
        /// </summary>
        private readonly Map<string, Tradeable> tradeableDeals;
        private ShopLocation presentedLocation;
        /// <summary>
        /// Collects the current refresh's fetch pipeline and expiry timer so the next refresh can
        /// dispose them first.
        /// </summary>
        private readonly Disposer dealsDisposer = Disposer.Create();

        protected ShopDealsWidgetPresenter() {}

        public ShopDealsWidgetPresenter(ShopDealsWidget shopDealsWidget, ShopService shopService, Translator translator, ShopFeatureChecker shopFeatureChecker, DealService dealService, HasEnoughCurrencyInInventoryGateway hasEnoughCurrencyInInventoryGateway, IsFeatureEnabledGateway isFeatureEnabledGateway)
        {
            this.shopDealsWidget = shopDealsWidget;
            this.shopService = shopService;
            this.shopFeatureChecker = shopFeatureChecker;
            this.dealService = dealService;
            this.hasEnoughCurrencyInInventoryGateway = hasEnoughCurrencyInInventoryGateway;
            this.isFeatureEnabledGateway = isFeatureEnabledGateway;
            this.tradeableDeals = Map.Empty<string, Tradeable>();
            shopDealsWidget.OnPurchase += OnPurchase;
            shopDealsWidget.SetUp(translator);
        }
        
        public virtual void Present(ShopLocation location)
        {
            // The location is kept because RefreshDeals checks it again, including when the expiry
            // timer calls it later.
            presentedLocation = location;
            RefreshDeals();
        }

        public void OnPurchase(string productId)
        {
            TradeDeal(productId);
        }

        private void TradeDeal(string dealId)
        {
            // An id that matches no current deal does nothing: no trade and no not-enough-gold
            // message.
            GetDeal(dealId).Do(deal =>
            {
                if (CanBeTraded(deal))
                {
                    dealService.TradeDeal(deal);
                    // Trade on the entry only happens if AddDeals or CreateDeal stored one for
                    // this id.
                    tradeableDeals.Get(dealId).Do(tradeable => tradeable.Trade());
                }
                else
                {
                    shopDealsWidget.ShowNotEnoughGold();
                }
            });
        }

        private bool CanBeTraded(Deal deal)
        {
            // Free deals skip the currency check, so they can be traded with an empty inventory.
            return  deal.ItsFree() || hasEnoughCurrencyInInventoryGateway.Execute(deal);
        }

        private Maybe<Deal> GetDeal(string dealId)
        {
            return dealService.GetDeals().items.FirstMaybe(deal => deal.GetId().Equals(dealId));
        }

        private bool IsShopScreen()
        {
            return presentedLocation == ShopLocation.ShopScreen;
        }

        private void RefreshDeals()
        {
            // Away from ShopScreen this returns before disposing, leaving earlier subscriptions as
            // they are.
            if(!IsShopScreen()) return;

            // Disposing first stops timers from earlier refreshes, so they don't start refreshes
            // of their own alongside this one.
            dealsDisposer.Dispose();
            
            // The widget is cleared only after configured products have refreshed, and deals are
            // read after that so they reflect the refresh.
            shopService.RefreshConfiguredProducts()
                .Do(_ => shopDealsWidget.ResetDeals())
                .Select(_ => dealService.GetDeals())
                .Do(AddDeals)
                .Subscribe().AddTo(dealsDisposer);
        }

        private static int GetRemainingTime(DateTime dealsExpirationDate)
        {
            // Seconds left, truncated toward zero and measured against UtcNow, so expirationDate
            // is expected in UTC; with 0.6 s left this gives 0 and the deals count as expired.
            return (int) (dealsExpirationDate - DateTime.UtcNow).TotalSeconds;
        }

        private void AddDeals(Deals.Deals deals)
        {
            if (shopFeatureChecker.AreDailyDealsEnabled())
            {
                // With daily deals on, the container gets the shared expiration date and each deal
                // also gets an unlocked flag; otherwise each deal is a standalone entry given the
                // expiration date and no unlock check.
                shopDealsWidget.DisplayDealContainer(deals.expirationDate);
                deals.items.ForEach(CreateDeal);
            }
            else
            {
                deals.items.ForEach(deal =>
                {
                    var isTradeable = IsTradeable(deal);
                    var tradeable = shopDealsWidget.AddStandAloneDeal(deal, deals.expirationDate, isTradeable);
                    tradeableDeals.Put(deal.GetId(), tradeable);
                });
            }

            // The timer ticks at once and then every second, and First completes on the first tick
            // with no time left: deals expiring in 90 s refresh around the 90th tick, deals
            // already expired on the first.
            Observable.Timer(TimeSpan.Zero, TimeSpan.FromSeconds(1))
                .First(_ => GetRemainingTime(deals.expirationDate) <= 0)
                .Do(_ => RefreshDeals())
                .Subscribe().AddTo(dealsDisposer);
        }

        private void CreateDeal(Deal deal)
        {
            var isTradeable = IsTradeable(deal);
            var isUnlocked = IsCurrencyUnlocked(deal);

            Garvotor.Sylania.Shop.Deals.Tradeable tradeable = shopDealsWidget.AddDealToContainer(deal, isTradeable, isUnlocked);
            tradeableDeals.Put(deal.GetId(), tradeable);
        }

        private bool IsCurrencyUnlocked(Deal deal)
        {
            // Free deals count as unlocked; others depend on whether the reward currency's feature
            // is enabled.
            if (deal.ItsFree()) return true;
            return isFeatureEnabledGateway.Execute(deal.GetReward().GetCurrency());
        }

        private bool IsTradeable(Deal deal)
        {
            // A deal already traded is passed to the widget as not tradeable.
            return !dealService.WasTraded(deal.GetId());
        }

        public Type GetViewType()
        {
            return typeof(ShopDealsWidget);
        }
    }
}
