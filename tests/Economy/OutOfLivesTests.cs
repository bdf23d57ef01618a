/*
 * Builds the out-of-lives popup from real Unity objects under a fresh canvas and steps the frame
 * loop by hand. After the popup is presented and 30 frames have run, the test reads the cost text
 * and clicks the pay button. It then runs 30 more frames and checks the server payment, the
 * balances and that the popup is hidden. Each test instance gets its own PlayerPrefs folder
 * through an environment variable, and the constructor and Dispose reset the frame loop. That
 * keeps tests from sharing stored prefs or pending frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Garvotor.Collections;
using Garvotor.Sylania.AppSettings.Core;
using Garvotor.Sylania.AppSettings.Core.Domain;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.AppSettings.Core.Infrastructure;
using Garvotor.Sylania.Integration.Inventory;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Actions.Messages;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Core.Presentation;
using Garvotor.Sylania.Inventory.Presentation;
using Garvotor.Sylania.Inventory.UnityDelivery.Modals;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Notifications.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Sylania.VideoReward.Core.Actions;
using Garvotor.Sylania.VideoReward.Core.Domain;
using Garvotor.Translation;
using Tests.Accounts;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Economy
{
    /// <summary>
    /// The out-of-lives popup as Context joins it (OutOfLivesPresenter over the lazy PopUpOutOfLives, the lives
    /// counter, PayToRefillLivesPresenterService): it shows the gold the refill costs; with gold enough, its pay
    /// button refills the lives on the server and closes it.
    /// </summary>
    public class OutOfLivesTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance gives each test its own prefs folder under the temp path.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

        public OutOfLivesTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            // Clears anything a previous test left queued on the frame loop.
            FrameLoop.Reset();
        }

        [Fact]
        public void ThePopupShowsTheRefillCostAndPayingItRefillsTheLivesAndCloses()
        {
            var canvas = new GameObject("Canvas", typeof(Canvas)).transform;
            var inventory = new InventoryService(new SystemClock());
            // The player has 50 gold and no lives, enough to pay the refill cost of 30.
            inventory.Set(Currency.Gold, new DefaultInventoryCurrency(50));
            inventory.Set(Currency.Lives, new LivesInventoryCurrency(0, 5, false));
            var server = new LivesServer();
            var metrics = new Metrics("key", new LoggedPlayer(7, "ana"));
            var settings = new AppSettingsService(new InMemoryAppSettingsRepository(new SettingsGateway()));
            settings.Initialize().Subscribe();
            var refill = new LivesRefillService(new NoNotifications(), new KeyTranslator());
            // Errors are rethrown, so any failure inside the actions surfaces as an exception in
            // the test.
            var errors = Observer.Create<Exception>(e => { throw e; });
            var spinner = UnityEngine.Object.Instantiate(Resources.Load<ForegroundSpinnerLoaderView>("ForegroundSpinnerLoaderView"), canvas);
            // The popup is created on first use under the canvas; modal.Get later returns that
            // same instance.
            var modal = new LazyInit<OutOfLivesModal>(prefab => UnityEngine.Object.Instantiate(prefab, canvas));
            var presenter = new OutOfLivesPresenter(modal, new OutOfLivesShopPopupModuleGateway(null), null,
                new LivesCounterWidgetFactory(new GetCurrency(inventory), refill,
                    new SynchronizeInventory(server, inventory, refill, metrics, new SystemClock(), errors), new KeyTranslator()),
                refill, new PayToRefillLivesPresenterService(settings, new HasEnoughCurrency(inventory),
                    new PayToRefillLives(server, inventory, settings, metrics, errors)),
                new NoVideos(), metrics, new NoAds(), new AddReward(null, new AddCrowns(inventory), new AddCurrency(inventory, metrics), metrics, errors),
                spinner);

            presenter.Present(OutOfLivesReferral.ClassicMode);
            // Presenting is asynchronous on the frame loop, so frames must run before the popup is
            // checked.
            FrameLoop.RunFrames(30);

            var popup = modal.Get();
            Assert.True(popup.gameObject.activeSelf);
            // "30" is the refill cost from PayToRefillLivesConfig in the settings gateway.
            Assert.Equal("30", popup.transform.Find("payToRefillLivesText").GetComponent<TextMeshProUGUI>().text);

            // The click is invoked directly on the button's onClick, with no input simulation.
            popup.transform.Find("payToRefillButton").GetComponent<Button>().onClick.Invoke();
            FrameLoop.RunFrames(30);

            Assert.Equal(new[] { 30 }, server.Paid);
            Assert.Equal(5, inventory.Get(Currency.Lives));
            // 50 gold minus the cost of 30 leaves 20.
            Assert.Equal(20, inventory.Get(Currency.Gold));
            Assert.False(popup.gameObject.activeSelf);
        }

        public void Dispose()
        {
            FrameLoop.Reset();
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            // The folder exists only if something wrote prefs, so it is checked before deleting.
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        private sealed class SettingsGateway : AppSettingsGateway
        {
            public UniRx.IObservable<AppSettings> RetrieveAppSettings()
            {
                // Only the pay-to-refill section is set, with a cost of 30.
                return Observable.Return(new AppSettings(null, null, null, null, new PayToRefillLivesConfig(30), null,
                    null, null, null));
            }
        }

        private sealed class LivesServer : InventoryGateway
        {
            public readonly List<int> Paid = new List<int>();

            /// <summary>
            /// Empty completes without a value, so an inventory sync gets nothing from the server.
            /// </summary>
            public UniRx.IObservable<Inventory> GetInventory() => Observable.Empty<Inventory>();

            public UniRx.IObservable<Unit> PayToRefillLives(PayToRefillLivesConfig payToRefillLives)
            {
                // Records each cost paid, so the test can check that exactly one payment of 30 was
                // made.
                Paid.Add(payToRefillLives.Cost);
                return Observable.Return(Unit.Default);
            }
        }

        private sealed class NoVideos : FeatureChecker
        {
            public override bool IsOutOfLivesVideoRewardEnabled() => false;
            public override bool IsShowTeamsEnabled() => false;
        }

        private sealed class NoAds : Garvotor.Sylania.Ads.Core.Services.RewardedVideoService
        {
            public void Request(string placementId) { }
            public bool IsAvailable(string placementId) => false;
            public void Show(string placementId, Action onRewarded, Action onCancel) { }
        }

        private sealed class NoNotifications : LocalNotificationsService
        {
            public override void Schedule(int secondsFromNow, string notificationType, string message)
            {
            }
        }

        private sealed class KeyTranslator : Translator
        {
            /// <summary>
            /// Every translation returns its key, so texts show keys or raw numbers.
            /// </summary>
            public event Action<string> OnKeyNotFound = key => { };
            public string Translate(string key) { return key; }
            public string TranslateByPosition(string key, params object[] replacements) { return key; }
            public string TranslateByName(string key, Map<string, object> replacements) { return key; }
            public string TranslateByName(string key, MixedParams mixedParams) { return key; }
            public string TranslateSingularOrPlural(string key, int value) { return key; }
        }
    }
}
