/*
 * Drives the minishop presenter through its public calls and checks what ends up in the inventory,
 * the widget and the shop popup. Every collaborator the presenter talks to is an in-memory class
 * in this file that records what it was asked. The constructor loads settings, sets a zero bomb
 * balance and presents the widget, so each test starts from a shown widget. The only thing a test
 * changes before buying is the gold balance.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.AppSettings.Core;
using Garvotor.Sylania.AppSettings.Core.Domain;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.AppSettings.Core.Infrastructure;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Actions.Messages;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Infrastructure.Response;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Minishop.Core;
using Garvotor.Sylania.Minishop.Core.Actions;
using Garvotor.Sylania.Minishop.Core.Domain;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.Minishop.Shared;
using Garvotor.Sylania.Minishop.UnityDelivery;
using Garvotor.Sylania.PowerUps.Shared;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;
using Xunit;

namespace Tests.Economy
{
    // The minishop as MinishopWidgetPresenterFactory builds it: confirming a power-up in the buy modal
    // trades gold on the server once (ExchangeGold over MinishopGateway), the inventory takes the server's
    // balances and the widget is shown again with them; too little gold opens the shop instead.
    public class MinishopTests
    {
        /// <summary>
        /// One inventory is shared by ExchangeGold and MinishopService, so the service reads the
        /// balances the exchange writes.
        /// </summary>
        private readonly InventoryService inventory = new InventoryService(new SystemClock());
        private readonly MinishopServer server = new MinishopServer();
        private readonly Widget widget = new Widget();
        private readonly ShopPopup shopPopup = new ShopPopup();
        private readonly MinishopWidgetPresenter presenter;

        public MinishopTests()
        {
            // The settings gateway answers with Observable.Return, which emits during the
            // subscription, so the minishop config is loaded before the presenter is built.
            var settings = new AppSettingsService(new InMemoryAppSettingsRepository(new SettingsGateway()));
            settings.Initialize().Subscribe();
            presenter = new MinishopWidgetPresenter(widget, new LazyInit<MinishopBuyModal>(modal => modal), shopPopup,
                new ExchangeGold(inventory, server, new SilentMetrics()),
                new MinishopService(inventory, settings, new NothingLocked()), new Loader(), null, new SilentMetrics());
            // Bombs start at zero. PresentForStreaksMode must then fill the widget, because
            // Widget.Item searches only the list passed to Show.
            inventory.Set(Currency.Bombs, new PowerUpsInventoryCurrency(0));
            presenter.PresentForStreaksMode();
        }

        [Fact]
        public void GoldBuysBombsOnTheServerAndTheMinishopShowsTheNewBalances()
        {
            inventory.Set(Currency.Gold, new DefaultInventoryCurrency(100));

            // The purchase is triggered by calling the presenter directly, not by raising the
            // widget's button event.
            presenter.OnPowerUpPurchased(widget.Item(Currency.Bombs));

            // The gateway records a trade only when its observable is subscribed, so this checks
            // that the trade ran exactly once.
            Assert.Equal(new[] { Currency.Bombs }, server.Traded);
            // 100 gold minus the configured cost of 30 gives 70, which is also the gold the server
            // reply carries.
            Assert.Equal(70, inventory.Get(Currency.Gold));
            // The item is fetched again because the presenter shows a new list after the trade; 3
            // is the bomb amount in the server reply.
            Assert.Equal(3, widget.Item(Currency.Bombs).Balance);
            Assert.Empty(shopPopup.Shown);
        }

        [Fact]
        public void TooLittleGoldOpensTheShopWithTheNotEnoughGoldTitle()
        {
            inventory.Set(Currency.Gold, new DefaultInventoryCurrency(10));

            presenter.OnPowerUpPurchased(widget.Item(Currency.Bombs));

            // The entry is the shop location followed by the title flag, as ShowShopPopup formats
            // it; 10 gold is below the cost of 30.
            Assert.Equal(new[] { "StreaksModeMinishop True" }, shopPopup.Shown);
            Assert.Empty(server.Traded);
            Assert.Equal(10, inventory.Get(Currency.Gold));
        }

        /// <summary>
        /// Only the minishop config is given; every other settings section is null.
        /// </summary>
        private sealed class SettingsGateway : AppSettingsGateway
        {
            public UniRx.IObservable<AppSettings> RetrieveAppSettings()
            {
                var items = new Dictionary<Currency, MinishopItemConfig>();
                foreach (var powerUp in new[] { Currency.Bombs, Currency.ExtraTimes, Currency.Skips, Currency.DoubleGuesses })
                {
                    // All four power-ups get the same config: 3 units for 30 gold.
                    items[powerUp] = new MinishopItemConfig { Amount = 3, Cost = 30, CostCurrency = Currency.Gold };
                }
                return Observable.Return(new AppSettings(null, null, null, null, null, null, new MinishopConfig(items),
                    null, null));
            }
        }

        private sealed class MinishopServer : MinishopGateway
        {
            public readonly List<Currency> Traded = new List<Currency>();

            /// <summary>A trade is made when subscribed to, as the HTTP gateway's request is sent.</summary>
            public UniRx.IObservable<Inventory> TradeCurrency(Currency currency)
            {
                // Defer delays the recording until subscription, so Traded counts trades actually
                // requested, not observables merely built.
                return Observable.Defer(() =>
                {
                    Traded.Add(currency);
                    // The reply is identical on every call: 70 gold, 5 lives and 3 bombs.
                    return Observable.Return(InventoryResponse.Deserialize(@"{ ""inventory"": {
                        ""gold"": { ""amount"": 70 }, ""live"": { ""amount"": 5, ""infinite"": false },
                        ""bomb"": { ""amount"": 3 } },
                        ""refill"": { ""live"": { ""limit"": 5, ""seconds_between_refills"": 120 } } }").ToInventory());
                });
            }
        }

        private sealed class Widget : MinishopWidget
        {
            /// <summary>
            /// The list starts empty, so Item returns null until Show has run.
            /// </summary>
            private List<MinishopItem> shown = new List<MinishopItem>();
            /// <summary>
            /// The event is never raised here; the empty handler only means it is never null.
            /// </summary>
            public event Action<MinishopItem> OnItemButtonPressed = _ => { };

            public void Show(List<MinishopItem> powerUps) { shown = powerUps; }
            public MinishopItem Item(Currency currency) { return shown.Find(item => item.Currency == currency); }
        }

        private sealed class ShopPopup : MinishopShopPopupGateway
        {
            public readonly List<string> Shown = new List<string>();

            public void ShowShopPopup(ShopLocation shopLocation, bool showNotEnoughGoldTitle = true)
            {
                Shown.Add(shopLocation + " " + showNotEnoughGoldTitle);
            }
        }

        private sealed class NothingLocked : IsPowerUpLockedGateway
        {
            /// <summary>
            /// No power-up is ever locked, so locking never hides an item.
            /// </summary>
            public bool IsLocked(Currency currency) { return false; }
        }

        private sealed class Loader : LoaderView
        {
            /// <summary>
            /// The source is returned unchanged, so no loading view wraps the trade.
            /// </summary>
            public UniRx.IObservable<T> SetupObservable<T>(UniRx.IObservable<T> source) { return source; }
            public void Begin() { }
            public void End() { }
        }

        private sealed class SilentMetrics : Metrics
        {
            public override void SetCurrencyBalance(Currency currency, int balance) { }
            public override void NotEnoughGold() { }
            public override void CurrencySpent(Currency currency, int amount, int balance, SubstractReason reason,
                SubstractedAt location) { }
            public override void CurrencyEarned(Currency currency, int amount, int balance, AddCurrency.Concept concept) { }
            public override void TradeMinishopItem(Category category, bool isCrownQuestion, Currency exchangedItem,
                MinishopReferral referral) { }
        }
    }
}
