/*
 * Checks the lives refill loop against a test server whose lives count the test changes between
 * calls. The first test uses SystemClock and real time. After the first synchronization, a frame
 * before the countdown ends keeps 3 lives, and a frame after sleeping past it picks up the
 * server's 4 and fires OnLivesRefill once. The second test uses SteppedClock, moved by hand, to
 * check that a lives synchronization does not extend a pass's end.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Garvotor.Collections;
using Garvotor.Translation;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Infrastructure.Response;
using Garvotor.Sylania.Notifications.Core;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;
using UnityEngine;
using Xunit;
using Messages = Garvotor.Sylania.Inventory.Core.Actions.Messages;

namespace Tests.Economy
{
    // Lives refilling over time, as Context joins it: LivesRefillService with its synchronizeLives
    // set to the ActionProvider's SynchronizeLives. When the server's countdown to the next life
    // ends (the server's 0 s plus the response's one safe second), the service asks the server again
    // and the inventory shows the refilled life.
    public class LivesRefillTests : IDisposable
    {
        /// <summary>
        /// Used only by the first test; the second builds its own service over SteppedClock.
        /// </summary>
        private readonly InventoryService inventory = new InventoryService(new SystemClock());
        private readonly LivesServer server = new LivesServer();

        // The refill restarts its timer for the next life; Reset drops it so it does not tick in other tests.
        public void Dispose()
        {
            FrameLoop.Reset();
        }

        [Fact]
        public void WhenTheCountdownEndsTheRefilledLifeIsFetchedAndAnnounced()
        {
            FrameLoop.Reset();
            var refill = new LivesRefillService(new NoNotifications(), new KeyTranslator());
            // synchronizeLives must be set before the first Execute, because the service calls it
            // again when the countdown ends; errors are rethrown so that any failure fails the
            // test.
            refill.synchronizeLives = new SynchronizeLives(server, inventory, refill, new SilentMetrics(),
                new SystemClock(), Observer.Create<Exception>(e => { throw e; }));
            var refilled = 0;
            refill.OnLivesRefill += () => refilled++;
            server.Lives = 3;
            refill.synchronizeLives.Execute().Subscribe();
            // Raised after the first fetch, so only the refetch triggered by the countdown can see
            // 4.
            server.Lives = 4;

            FrameLoop.RunFrame();
            // A frame before the countdown ends leaves the lives at the first fetch's 3.
            Assert.Equal(3, inventory.Get(Currency.Lives));
            // Real wall time: the countdown here is about one second, so sleeping 1100 ms puts the
            // next frame past it.
            Thread.Sleep(1100);
            FrameLoop.RunFrame();

            Assert.Equal(4, inventory.Get(Currency.Lives));
            // Exactly one refill event for the one refetch.
            Assert.Equal(1, refilled);
        }

        /// <summary>
        /// A lives refill brings no pass times, so a pass still ends when the time the last full
        /// synchronization gave it runs out.
        /// </summary>
        [Fact]
        public void APassEndsOnTimeThoughTheLivesAreRefreshedMeanwhile()
        {
            var clock = new SteppedClock();
            var passInventory = new InventoryService(clock);
            // The pass's end counts from the time given to SetLastUpdated, here the stepped
            // clock's start.
            passInventory.Set(new Messages.Passes(new List<Messages.ConsumablePass>
            {
                new Messages.ConsumablePass(Currency.DoubleGuesses, 60000)
            }));
            passInventory.SetLastUpdated(clock.NowInUTC());
            var refill = new LivesRefillService(new NoNotifications(), new KeyTranslator());
            refill.synchronizeLives = new SynchronizeLives(server, passInventory, refill, new SilentMetrics(), clock,
                Observer.Create<Exception>(e => { throw e; }));

            // The lives synchronization happens 50 s after the pass was set.
            clock.Utc = clock.Utc.AddSeconds(50);
            refill.synchronizeLives.Execute().Subscribe();
            // Another 20 s brings the total to 70 s, and by then the pass must be gone even though
            // lives were synchronized at 50 s.
            clock.Utc = clock.Utc.AddSeconds(20);

            Assert.False(passInventory.GetPass(Currency.DoubleGuesses).HasValue);
        }

        private sealed class SteppedClock : Clock
        {
            /// <summary>
            /// A fixed UTC start that the test moves forward by assigning Utc.
            /// </summary>
            public DateTime Utc = new DateTime(2026, 1, 1, 12, 0, 0, DateTimeKind.Utc);
            public DateTime NowInUTC() { return Utc; }
            public DateTime Now() { return Utc.ToLocalTime(); }
        }

        private sealed class LivesServer : InventoryGateway
        {
            public int Lives;

            /// <summary>
            /// Rebuilds the body on each call with the current Lives, so the test can change what
            /// the next fetch returns.
            /// </summary>
            public UniRx.IObservable<Messages.Inventory> GetInventory()
            {
                return Observable.Return(InventoryResponse.Deserialize(@"{
                    ""inventory"": { ""gold"": { ""amount"": 0 }, ""live"": { ""amount"": " + Lives + @", ""infinite"": false } },
                    ""refill"": { ""live"": { ""limit"": 5, ""seconds_between_refills"": 120, ""seconds_until_refill"": 0 } }
                }").ToInventory());
            }

            public UniRx.IObservable<Unit> PayToRefillLives(
                Garvotor.Sylania.AppSettings.Core.Domain.PayToRefillLivesConfig payToRefillLives)
            {
                throw new NotSupportedException();
            }
        }

        private sealed class NoNotifications : LocalNotificationsService
        {
            /// <summary>
            /// Drops every notification.
            /// </summary>
            public override void Schedule(int secondsFromNow, string notificationType, string message)
            {
            }
        }

        private sealed class KeyTranslator : Translator
        {
            public event Action<string> OnKeyNotFound = key => { };
            public string Translate(string key) { return key; }
            public string TranslateByPosition(string key, params object[] replacements) { return key; }
            public string TranslateByName(string key, Map<string, object> replacements) { return key; }
            public string TranslateByName(string key, MixedParams mixedParams) { return key; }
            public string TranslateSingularOrPlural(string key, int value) { return key; }
        }

        private sealed class SilentMetrics : Metrics
        {
            /// <summary>
            /// Ignores balances; all other Metrics members keep their base behaviour.
            /// </summary>
            public override void SetCurrencyBalance(Currency currency, int balance)
            {
            }
        }
    }
}
