/*
 * Coordinates the shop's deals: it keeps the current deal set in memory, remembers the id of the
 * last saved set and tracks which deals were traded. SaveDeals compares the incoming id with the
 * stored one before overwriting it. When the set has changed, it raises the badge and clears the
 * traded marks. TradeDeal first grants the reward locally, then sends the trade to the server.
 * Once the gateway emits, it marks the deal as traded and records metrics.
 */
using System;
using Garvotor.Sylania.Shop.Services;
using Garvotor.Sylania.Shop.Deals.Domain;
using Garvotor.Sylania.Shop.Core;
using Garvotor.Sylania.Shop.Core.Shared;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using Functional;
using UniRx;

namespace Garvotor.Sylania.Shop.Deals
{
    public class DealService
    {
        protected DealService() {}

        private readonly DealsRepository dealsRepository;
        private readonly DealIdRepository dealsIdRepository;
        private readonly TradedDealsRepository tradedDealsRepository;
        private readonly TradeDealGateway dealGateway;
        private readonly AddCurrencyGateway addCurrencyGateway;
        private readonly TradeDurableDealInventoryGateway tradeDurableDealInventoryGateway;
        private readonly HasEnoughCurrencyInInventoryGateway hasEnoughCurrencyInInventoryGateway;
        private readonly IObserver<Exception> errorPublisher;
        private readonly BadgeNotifier badgeNotifier;
        private readonly ShopMetrics shopMetrics;

        public DealService(TradeDealGateway dealGateway, TradedDealsRepository tradedDealsRepository, DealsRepository dealsRepository, DealIdRepository dealsIdRepository, BadgeNotifier badgeNotifier, AddCurrencyGateway addCurrencyGateway, IObserver<Exception> errorPublisher, ShopMetrics shopMetrics, TradeDurableDealInventoryGateway tradeDurableDealInventoryGateway, HasEnoughCurrencyInInventoryGateway hasEnoughCurrencyInInventoryGateway)
        {
            this.dealGateway = dealGateway;
            this.tradedDealsRepository = tradedDealsRepository;
            this.dealsRepository = dealsRepository;
            this.dealsIdRepository = dealsIdRepository;
            this.badgeNotifier = badgeNotifier;
            this.addCurrencyGateway = addCurrencyGateway;
            this.errorPublisher = errorPublisher;
            this.shopMetrics = shopMetrics;
            this.tradeDurableDealInventoryGateway = tradeDurableDealInventoryGateway;
            this.hasEnoughCurrencyInInventoryGateway = hasEnoughCurrencyInInventoryGateway;
        }

        public virtual Deals GetDeals()
        {
            return dealsRepository.GetDeals();
        }

        public virtual void SaveDeals(Deals deals)
        {
            // Must run before dealsIdRepository.SaveDeals below, which replaces the id this
            // comparison reads.
            if(HasANewDeal(deals))
            {
                badgeNotifier.Add(1);
                // Traded marks from the previous set are dropped whenever the set changes.
                tradedDealsRepository.Clear();
            }
            dealsRepository.SaveDeals(deals);
            dealsIdRepository.SaveDeals(deals.id);
        }

        public virtual bool WasTraded(string dealId)
        {
            return tradedDealsRepository.WasTraded(dealId);
        }


        public virtual void TradeDeal(Deal deal)
        {
            AddCurrencyToInventory(deal);

            // The Do steps run only when the gateway emits, so a request that emits nothing leaves
            // the deal unmarked and unlogged. The empty Subscribe attaches the chain, and the
            // method returns without waiting for a result.
            dealGateway
                .Trade(deal.GetId())
                .Do(_ => tradedDealsRepository.MarkAsTraded(deal.GetId()))
                .Do(_ => shopMetrics.DealTraded(deal))
                .PublishError(errorPublisher)
                .Subscribe();

         }

        private bool HasANewDeal(Deals deals)
        {
            var dealId = dealsIdRepository.GetDealsId();
            // Having no stored id counts as new. For example, stored "a" against incoming "b" is
            // new, while stored "b" against incoming "b" is not.
            var isNewDeal = dealId.Select(id => id != deals.id).OrElse(true);
            return isNewDeal;
        }

        private void AddCurrencyToInventory(Deal deal)
        {
            var reward = deal.GetReward();
            // Durable rewards go through the durable inventory gateway only when the currency
            // check passes. All other rewards add their currency amount directly.
            if(reward.DurableOverTime())
            {
                if(HasEnoughCurrency(deal))
                    tradeDurableDealInventoryGateway.Execute(deal);
            } else
            {
                addCurrencyGateway.Execute(reward.GetCurrency(), reward.GetAmount());
            }
        }

        private bool HasEnoughCurrency(Deal deal)
        {
            return hasEnoughCurrencyInInventoryGateway.Execute(deal);
        }
    }
}
