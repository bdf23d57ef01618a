/*
 * Exercises the pay-to-refill service with an in-memory gateway that can refuse, and with metrics
 * that record spending. Each test sets a gold balance, asks whether a refill is affordable and
 * then pays. It checks the gateway, the balances, the metrics and the collected errors. Lives
 * start at 1 in the constructor so a refill is visible as a change.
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
using Garvotor.Sylania.Inventory.Presentation;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;
using Xunit;

namespace Tests.Economy
{
    // Paying gold to refill the lives, as Context joins it: PayToRefillLivesPresenterService over
    // the settings service (the refill cost from the server's settings), HasEnoughCurrency and
    // PayToRefillLives over the inventory gateway.
    public class PayToRefillLivesTests
    {
        private readonly InventoryService inventory = new InventoryService(new SystemClock());
        private readonly RefillGateway gateway = new RefillGateway();
        private readonly SpendingMetrics metrics = new SpendingMetrics();
        /// <summary>
        /// PayToRefillLives reports errors into this list, which is how a refusal is observed.
        /// </summary>
        private readonly List<Exception> errors = new List<Exception>();
        private readonly PayToRefillLivesPresenterService refill;

        public PayToRefillLivesTests()
        {
            var settings = new AppSettingsService(new InMemoryAppSettingsRepository(new SettingsGateway()));
            settings.Initialize().Subscribe();
            refill = new PayToRefillLivesPresenterService(settings, new HasEnoughCurrency(inventory),
                new PayToRefillLives(gateway, inventory, settings, metrics, Observer.Create<Exception>(errors.Add)));
            inventory.Set(Currency.Lives, new LivesInventoryCurrency(1, 5, false));
        }

        [Fact]
        public void GoldPaysForFullLives()
        {
            inventory.Set(Currency.Gold, new DefaultInventoryCurrency(50));

            // 50 gold covers the cost of 30 from settings.
            Assert.True(refill.CanPayToRefill());
            refill.PayToRefillLives(SubstractedAt.ClassicMode).Subscribe();

            Assert.Equal(30, Assert.Single(gateway.Paid));
            Assert.Equal(20, inventory.Get(Currency.Gold));
            Assert.Equal(5, inventory.Get(Currency.Lives));
            // The entry reads currency, amount, balance after spending, reason and location: 50
            // minus 30 leaves 20.
            Assert.Equal("Gold 30 20 PayToRefill ClassicMode", Assert.Single(metrics.Spent));
        }

        [Fact]
        public void TooLittleGoldCannotPayAndARefusedPaymentChangesNothing()
        {
            inventory.Set(Currency.Gold, new DefaultInventoryCurrency(10));
            // 10 gold is below the cost of 30.
            Assert.False(refill.CanPayToRefill());

            // Gold is raised so that the gateway's refusal, not the gold check, is what stops the
            // payment.
            inventory.Set(Currency.Gold, new DefaultInventoryCurrency(50));
            gateway.Refuse = true;
            // An error handler is passed so the refusal does not escape Subscribe.
            refill.PayToRefillLives(SubstractedAt.ClassicMode).Subscribe(_ => { }, _ => { });

            Assert.Single(errors);
            Assert.Equal(50, inventory.Get(Currency.Gold));
            // Lives stay at the constructor's 1, so a failed payment refills nothing.
            Assert.Equal(1, inventory.Get(Currency.Lives));
            Assert.Empty(metrics.Spent);
        }

        private class SettingsGateway : AppSettingsGateway
        {
            public UniRx.IObservable<AppSettings> RetrieveAppSettings()
            {
                return Observable.Return(new AppSettings(null, null, null, null, new PayToRefillLivesConfig(30), null,
                    null, null, null));
            }
        }

        private class RefillGateway : InventoryGateway
        {
            public readonly List<int> Paid = new List<int>();
            public bool Refuse;

            public UniRx.IObservable<Inventory> GetInventory()
            {
                // Reading the inventory is not part of paying, so a call here fails the test.
                throw new NotSupportedException();
            }

            public UniRx.IObservable<Unit> PayToRefillLives(PayToRefillLivesConfig payToRefillLives)
            {
                if (Refuse)
                {
                    // A refusal returns before recording, so Paid stays empty.
                    return Observable.Throw<Unit>(new InvalidOperationException("refused"));
                }
                Paid.Add(payToRefillLives.Cost);
                return Observable.Return(Unit.Default);
            }
        }

        private class SpendingMetrics : Metrics
        {
            public readonly List<string> Spent = new List<string>();

            /// <summary>
            /// Only spending is recorded; the other metrics keep the base behaviour.
            /// </summary>
            public override void CurrencySpent(Currency currency, int amount, int balance, SubstractReason reason,
                SubstractedAt location)
            {
                Spent.Add(currency + " " + amount + " " + balance + " " + reason + " " + location);
            }
        }
    }
}
