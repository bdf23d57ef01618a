/*
 * Wires the real inventory, deal service and deals widget presenter together, using recording
 * doubles for the server and the widget. The widget double's Tap raises OnPurchase, which reaches
 * the presenter through the handler it attaches when constructed. The presenter checks the gold,
 * and the deal service trades through the inventory gateways and calls the server double. The
 * shared state that the tests inspect is the inventory's balances and passes, the server's Traded
 * list and the widget's NotEnoughGoldShown counter. The constructor must save the deals before any
 * tap, or the service has no deal to match the tapped id.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Integration.Shop;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Actions.Messages;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Deals;
using Garvotor.Sylania.Shop.Deals.Domain;
using Garvotor.Sylania.Shop.Infrastructure;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Sylania.Shop.Services;
using Garvotor.Translation;
using UniRx;
using Xunit;
using ShopCurrency = Garvotor.Sylania.Shop.Domain.Currency;

namespace Tests.Economy
{
    // A shop consumable bought with gold, as Context joins it (InitShopModule): the deals widget's
    // presenter checks the price through HasEnoughCurrencyInInventoryModuleGateway, DealService takes
    // the gold and grants the pass through TradeDurableDealInventoryModuleGateway and tells the server.
    public class ShopGoldTradeTests
    {
        /// <summary>
        /// Costs 50 gold and grants a bombs pass lasting 30 minutes, so 80 gold leaves 30 and 20
        /// gold is too little.
        /// </summary>
        private static readonly Deal BombsForHalfAnHour = new Deal("bombs_30m",
            new DealReward(ShopCurrency.Bombs, TimeSpan.FromMinutes(30)), new DealCost(ShopCurrency.Gold, 50));

        /// <summary>
        /// A deal with no cost that grants 25 gold; 10 gold becomes 35.
        /// </summary>
        private static readonly Deal FreeGold = new Deal("daily_gold", new DealReward(ShopCurrency.Gold, 25));

        /// <summary>
        /// Runs on the real clock, so the 30-minute pass is still available when it is checked
        /// right after the tap.
        /// </summary>
        private readonly InventoryService inventory = new InventoryService(new SystemClock());
        private readonly TradeServer server = new TradeServer();
        private readonly DealsWidget widget = new DealsWidget();
        private readonly Events events = new Events();
        /// <summary>
        /// Kept so the free-deal test can save new deal sets and ask WasTraded directly.
        /// </summary>
        private readonly DealService dealService;

        public ShopGoldTradeTests()
        {
            // One storage is shared by the traded-deals and deal-id repositories, which is what
            // lets a later SaveDeals compare its set id with the stored one.
            var persistence = new Tests.Events.MemoryStorage();
            // The same checker is given to the service and to the presenter, so both judge the
            // price against the same inventory.
            var hasEnough = new HasEnoughCurrencyInInventoryModuleGateway(new HasEnoughCurrency(inventory));
            // The error observer rethrows whatever it receives, so an error the service reports
            // fails the test at the point where it was reported.
            dealService = new DealService(server, new UnityTradedDealsRepository(persistence),
                new DealsRepository(), new DealIdRepository(persistence), new DummyBadgeNotifier(),
                new DealsAddCurrencyGateway(new AddCurrency(inventory, new SilentMetrics())), Observer.Create<Exception>(e => { throw e; }),
                new ShopMetricsLogger(events, events), new TradeDurableDealInventoryModuleGateway(inventory,
                    new SubstractCurrency(inventory, null, new SilentMetrics())), hasEnough);
            // Both deals are in a set with id "d1" that expires a day from now.
            dealService.SaveDeals(new Deals(new List<Deal> { BombsForHalfAnHour, FreeGold }, DateTime.UtcNow.AddDays(1), "d1"));
            // The presenter is not kept in a field; the widget's OnPurchase event holds its
            // handler, and that is how Tap reaches it.
            new ShopDealsWidgetPresenter(widget, null, null, null, dealService, hasEnough, null);
        }

        [Fact]
        public void GoldBuysTheBombsPassAndTheServerIsTold()
        {
            // 80 gold covers the 50-gold cost.
            inventory.Set(Currency.Gold, new DefaultInventoryCurrency(80));

            widget.Tap("bombs_30m");

            // 80 - 50 = 30.
            Assert.Equal(30, inventory.Get(Currency.Gold));
            Assert.True(inventory.HasAvailablePass(Currency.Bombs));
            Assert.Equal(new[] { "bombs_30m" }, server.Traded);
            // The price check passed, so the not-enough-gold message was never shown.
            Assert.Equal(0, widget.NotEnoughGoldShown);
        }

        [Fact]
        public void TooLittleGoldShowsNotEnoughGoldAndBuysNothing()
        {
            // 20 gold is below the 50-gold cost, so the presenter stops before the deal service is
            // reached.
            inventory.Set(Currency.Gold, new DefaultInventoryCurrency(20));

            widget.Tap("bombs_30m");

            Assert.Equal(1, widget.NotEnoughGoldShown);
            Assert.Equal(20, inventory.Get(Currency.Gold));
            Assert.False(inventory.HasAvailablePass(Currency.Bombs));
            Assert.Empty(server.Traded);
        }

        // The daily free deal: its gold is added at once, the server is told, and it stays traded (the
        // widget shows it spent) until the server sends a new set of deals.
        [Fact]
        public void TheFreeDailyDealGivesGoldAndStaysTradedUntilANewSet()
        {
            inventory.Set(Currency.Gold, new DefaultInventoryCurrency(10));

            widget.Tap("daily_gold");

            // 10 + 25 = 35.
            Assert.Equal(35, inventory.Get(Currency.Gold));
            Assert.Equal(new[] { "daily_gold" }, server.Traded);
            // Saving a set with the same id "d1" keeps the record of what was traded.
            dealService.SaveDeals(new Deals(new List<Deal> { FreeGold }, DateTime.UtcNow.AddDays(1), "d1"));
            Assert.True(dealService.WasTraded("daily_gold"));
            // A set with a new id "d2" drops that record, so the deal can be taken again.
            dealService.SaveDeals(new Deals(new List<Deal> { FreeGold }, DateTime.UtcNow.AddDays(1), "d2"));
            Assert.False(dealService.WasTraded("daily_gold"));
        }

        /// <summary>
        /// Metrics that ignore every spend and earning, so currency actions can run without an
        /// analytics back end.
        /// </summary>
        private sealed class SilentMetrics : Metrics
        {
            public override void CurrencySpent(Currency currency, int amount, int balance, SubstractReason reason,
                SubstractedAt location)
            {
            }

            public override void CurrencyEarned(Currency currency, int amount, int balance, AddCurrency.Concept concept)
            {
            }
        }

        /// <summary>
        /// Event and revenue loggers that discard everything, used by the deal service's metrics
        /// logger.
        /// </summary>
        private sealed class Events : Garvotor.Sylania.Shared.Core.EventLogger, Garvotor.Sylania.Shared.Core.RevenueEventLogger
        {
            public void LogEvent(string key, Garvotor.Analytics.Data.Properties properties = null) { }
            public void TagRevenueEvent(string productId, int quantity, double price) { }
        }

        /// <summary>
        /// Records every traded product id in order, and answers at once with a single Unit, so the
        /// trade completes within the Tap call.
        /// </summary>
        private sealed class TradeServer : TradeDealGateway
        {
            public readonly List<string> Traded = new List<string>();

            public UniRx.IObservable<Unit> Trade(string productId)
            {
                Traded.Add(productId);
                return Observable.ReturnUnit();
            }
        }

        /// <summary>
        /// A widget without a view: Tap raises the purchase event as a user tap would,
        /// ShowNotEnoughGold counts its calls, and the methods that build deal entries return null.
        /// </summary>
        private sealed class DealsWidget : ShopDealsWidget
        {
            public int NotEnoughGoldShown;
            public event Action<string> OnPurchase = _ => { };

            public void Tap(string dealId) { OnPurchase(dealId); }
            public void ShowNotEnoughGold() { NotEnoughGoldShown++; }
            public void ResetDeals() { }
            public void DisplayDealContainer(DateTime dealsExpirationDate) { }
            public Tradeable AddDealToContainer(Deal deal, bool isTradeable, bool unlocked) { return null; }
            public Tradeable AddStandAloneDeal(Deal deal, DateTime expirationDate, bool isTradeable) { return null; }
            public void SetUp(Translator translator) { }
        }
    }
}
