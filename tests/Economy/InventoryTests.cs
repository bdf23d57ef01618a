/*
 * Feeds a fixed server inventory body through InventoryResponse into a real InventoryService. It
 * checks balances, lives, features and passes, plus the refill notification and the metrics
 * reported. ServerInventoryGateway parses its JSON on each GetInventory call, RecordingMetrics
 * keeps the latest balance per currency and each earned-currency event as a string, and
 * RecordingNotifications keeps the delay each notification was scheduled with. The other tests
 * change the inventory directly through AddCurrency and Subtract.
 */
using System;
using System.Collections.Generic;
using Garvotor.Collections;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Infrastructure.Response;
using Garvotor.Sylania.Notifications.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Translation;
using UniRx;
using UnityEngine;
using Xunit;
using Messages = Garvotor.Sylania.Inventory.Core.Actions.Messages;

namespace Tests.Economy
{
    // The inventory as Context joins it: SynchronizeInventory reads the server's inventory
    // (the project's InventoryResponse over a body the server sends) into the InventoryService,
    // the lives refill service and metrics; AddCurrency and SubstractCurrency change it.
    public class InventoryTests
    {
        /// <summary>
        /// Gold 250 and three lives of a five-life limit, with the next life 60 s away and 120 s
        /// per life after that. Features mark bombs locked and skip unlocked, and there is one
        /// double_guess pass.
        /// </summary>
        private const string ServerInventory = @"{
            ""inventory"": { ""gold"": { ""amount"": 250 }, ""live"": { ""amount"": 3, ""infinite"": false },
                             ""bomb"": { ""amount"": 2 }, ""ticket"": { ""amount"": 7 } },
            ""refill"": { ""live"": { ""limit"": 5, ""seconds_between_refills"": 120, ""seconds_until_refill"": 60 } },
            ""features"": { ""consumables"": { ""bomb"": ""locked"", ""skip"": ""unlocked"" } },
            ""passes"": { ""consumables"": [ { ""consumable"": ""double_guess"", ""expires_at"": 600000 } ] }
        }";

        /// <summary>
        /// Each test gets its own service, since xUnit builds a new instance per test.
        /// </summary>
        private readonly InventoryService inventory = new InventoryService(new SystemClock());
        private readonly RecordingMetrics metrics = new RecordingMetrics();
        private readonly RecordingNotifications notifications = new RecordingNotifications();
        private readonly List<Exception> errors = new List<Exception>();

        [Fact]
        public void SynchronizingStoresBalancesLivesLockedFeaturesAndPasses()
        {
            var refill = new LivesRefillService(notifications, new KeyTranslator());
            // Errors go to the list, so the first assert can show that synchronization reported
            // none.
            var errorObserver = Observer.Create<Exception>(errors.Add);
            new SynchronizeInventory(new ServerInventoryGateway(), inventory, refill, metrics, new SystemClock(),
                errorObserver).Execute().Subscribe();

            Assert.Empty(errors);
            Assert.Equal(250, inventory.Get(Currency.Gold));
            // The body's "ticket" key is read as Currency.Tickets.
            Assert.Equal(7, inventory.Get(Currency.Tickets));
            Assert.Equal(3, inventory.Get(Currency.Lives));
            Assert.Equal(5, inventory.GetLivesLimit());
            // Bombs are counted (2) yet the bomb feature is off, following the features section's
            // "locked".
            Assert.False(new FeaturesInventoryService(inventory).IsBombEnabled());
            Assert.True(new FeaturesInventoryService(inventory).IsSkipQuestionEnabled());
            Assert.True(inventory.HasAvailablePass(Currency.DoubleGuesses));
            // Only consumables listed under passes have a pass; a bomb balance is not one.
            Assert.False(inventory.HasAvailablePass(Currency.Bombs));
            // The next life in 60 s (one more for safety), the last of the two missing 120 s later.
            Assert.Equal(new[] { 181 }, notifications.ScheduledSeconds);
            // Synchronization also reports the gold balance to metrics.
            Assert.Equal(250, metrics.Balances[Currency.Gold]);
        }

        [Fact]
        public void AddedGoldIsReportedAsEarnedWithTheNewBalance()
        {
            // Starting from 40, adding 100 must give 140.
            inventory.Set(Currency.Gold, new Messages.DefaultInventoryCurrency(40));

            new AddCurrency(inventory, metrics).Execute(Currency.Gold, 100, AddCurrency.Concept.Shop);

            Assert.Equal(140, inventory.Get(Currency.Gold));
            // The recorded string is the currency, the amount added, the new balance and the
            // concept: 100 added to 40 gives 140.
            Assert.Equal("Gold 100 140 Shop", Assert.Single(metrics.Earned));
        }

        [Fact]
        public void InfiniteLivesAreNeverSpent()
        {
            // Zero lives, limit 5, infinite flag set.
            inventory.Set(Currency.Lives, new Messages.LivesInventoryCurrency(0, 5, true));

            inventory.Subtract(Currency.Lives, 1);

            // With the infinite flag set, subtracting does not throw and leaves the count at 0,
            // and HasEnough still allows a life.
            Assert.True(inventory.HasEnough(Currency.Lives, 1));
            Assert.Equal(0, inventory.Get(Currency.Lives));
            // Gold was never set in this test, so subtracting even 1 throws.
            Assert.Throws<NotEnoughCurrencyException>(() => inventory.Subtract(Currency.Gold, 1));
        }

        /// <summary>
        /// An inventory without a refill section still synchronizes, with no lives limit.
        /// </summary>
        [Fact]
        public void AnInventoryWithoutRefillsStillSynchronizes()
        {
            var refill = new LivesRefillService(notifications, new KeyTranslator());
            // Only gold and lives; there are no refill, features or passes sections.
            var json = @"{ ""inventory"": { ""gold"": { ""amount"": 250 }, ""live"": { ""amount"": 3, ""infinite"": false } } }";
            new SynchronizeInventory(new ServerInventoryGateway(json), inventory, refill, metrics, new SystemClock(),
                Observer.Create<Exception>(errors.Add)).Execute().Subscribe();

            // No error shows that parsing and synchronization both tolerate the missing sections.
            Assert.Empty(errors);
            Assert.Equal(250, inventory.Get(Currency.Gold));
            Assert.Equal(3, inventory.Get(Currency.Lives));
        }

        private class ServerInventoryGateway : InventoryGateway
        {
            private readonly string json;

            /// <summary>
            /// Defaults to the full ServerInventory body; a test can pass a smaller one.
            /// </summary>
            public ServerInventoryGateway(string json = ServerInventory)
            {
                this.json = json;
            }

            public UniRx.IObservable<Messages.Inventory> GetInventory()
            {
                // The body is parsed anew on every call, so each synchronization gets its own
                // inventory from the same JSON.
                return Observable.Return(InventoryResponse.Deserialize(json).ToInventory());
            }

            public UniRx.IObservable<Unit> PayToRefillLives(
                Garvotor.Sylania.AppSettings.Core.Domain.PayToRefillLivesConfig payToRefillLives)
            {
                throw new NotSupportedException();
            }
        }

        private class RecordingMetrics : Metrics
        {
            /// <summary>
            /// Keeps only the last balance reported for each currency.
            /// </summary>
            public readonly Dictionary<Currency, int> Balances = new Dictionary<Currency, int>();
            public readonly List<string> Earned = new List<string>();

            public override void SetCurrencyBalance(Currency currency, int balance)
            {
                Balances[currency] = balance;
            }

            public override void CurrencyEarned(Currency currency, int amount, int balance, AddCurrency.Concept concept)
            {
                Earned.Add(currency + " " + amount + " " + balance + " " + concept);
            }
        }

        private class RecordingNotifications : LocalNotificationsService
        {
            public readonly List<int> ScheduledSeconds = new List<int>();

            /// <summary>
            /// Keeps just the delay; the type and message are ignored.
            /// </summary>
            public override void Schedule(int secondsFromNow, string notificationType, string message)
            {
                ScheduledSeconds.Add(secondsFromNow);
            }
        }

        private sealed class KeyTranslator : Translator
        {
            public event Action<string> OnKeyNotFound = key => { };
            /// <summary>
            /// Each translation returns the key unchanged, so messages need no translation tables.
            /// </summary>
            public string Translate(string key) { return key; }
            public string TranslateByPosition(string key, params object[] replacements) { return key; }
            public string TranslateByName(string key, Map<string, object> replacements) { return key; }
            public string TranslateByName(string key, MixedParams mixedParams) { return key; }
            public string TranslateSingularOrPlural(string key, int value) { return key; }
        }
    }
}
