using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garvotor.Sylania.AnotherChance.Core.Actions;
using Garvotor.Sylania.AnotherChance.Core.Domain;
using Garvotor.Sylania.AnotherChance.Infrastructure;
using Garvotor.Sylania.AnotherChance.Presentation;
using Garvotor.Sylania.AnotherChance.Presentation.Service;
using Garvotor.Sylania.AnotherChance.Shared;
using Garvotor.Sylania.AnotherChance.UnityDelivery;
using Garvotor.Sylania.AppSettings.Core;
using Garvotor.Sylania.AppSettings.Core.Domain;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.AppSettings.Core.Infrastructure;
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.Integration.AnotherChance;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Core.Infrastructure;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Factories;
using Tests.Accounts;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.ClassicMode
{
    /// <summary>
    /// Another chance after a miss in a classic game, as Context joins AnotherChancePresenter and the classic question
    /// presenter calls it with TryToUseAnotherChanceByGold: the turn's first chance is offered for a video too and
    /// watching it gives the chance for free; the next one is for gold only and takes its price from the inventory.
    /// </summary>
    public class AnotherChanceOfferTests : IDisposable
    {
        /// <summary>
        /// One paid chance leaves 50 - 20 = 30 gold.
        /// </summary>
        private const int Cost = 20;
        /// <summary>
        /// A Guid in "N" format gives a folder name that differs for each test instance.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

        public AnotherChanceOfferTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
        }

        [Fact]
        public void TheFirstChanceIsWonWithAVideoAndTheNextIsPaidInGold()
        {
            var inventory = new InventoryService(null);
            inventory.Set(Currency.Gold, new Garvotor.Sylania.Inventory.Core.Actions.Messages.DefaultInventoryCurrency(50));
            var metrics = new Metrics("key", new LoggedPlayer(42, "ana"));
            var settings = new AppSettingsService(new InMemoryAppSettingsRepository(new Prices()));
            // The settings load is started by subscribing. Prices answers it with
            // Observable.Return.
            settings.Initialize().Subscribe();
            var usesByGold = new UnityAnotherChanceUsesByGoldRepository();
            var usesByVideo = new UnityAnotherChanceUsesByVideoRepository();
            var price = new GetAnotherChancePrice(settings, usesByGold);
            var video = new ReadyVideo();
            // The modal is instantiated from its prefab on the first Get. Both presenters share
            // this one instance.
            var modal = new LazyInit<AnotherChanceModal>(prefab => UnityEngine.Object.Instantiate(prefab));
            var publisher = InfrastructureFactory.TutorialEventPublisher();
            // RetrieveAnotherChanceType decides whether the video-or-gold presenter or the
            // gold-only presenter is used. The two share the modal, the price, the publisher and
            // the metrics.
            var presenter = new AnotherChancePresenter(
                new GoldAnotherChancePresenter(modal, price, publisher, metrics, null),
                new VideoOrGoldAnotherChancePresenter(modal, price, video,
                    new ConfirmAnotherChanceByVideoUsed(usesByGold, usesByVideo, metrics), metrics,
                    new CancelAnotherChanceByVideo(usesByGold, usesByVideo), publisher, null),
                new RetrieveAnotherChanceType(usesByVideo, new VideoOfferOn(), new AnotherChanceRewardedVideoModuleGateway(video)));
            // When the gold option is accepted, byGold checks the balance, subtracts the price and
            // records one gold use.
            var byGold = new TryToUseAnotherChanceByGold(new ConsumablesRepository(new UnityStocksRepository()),
                new HasEnoughCurrency(inventory), new SubstractCurrency(inventory, null, metrics), usesByGold, metrics);
            var results = new List<Result>();

            presenter.Present(Metrics.Placement.ClassicGame, byGold.Execute, () => { }).Subscribe(results.Add);
            FrameLoop.RunSeconds(1);
            // The video button is pressed and one frame runs before the reward arrives, so the
            // video is shown before WatchedToTheEnd calls back.
            Find(modal.Get(), "acceptWithVideoSmallButton").onClick.Invoke();
            FrameLoop.RunFrames(1);
            video.WatchedToTheEnd();
            FrameLoop.RunSeconds(1);
            // A second Present in the same turn: since the first chance went to the video, only
            // gold is expected to be offered.
            presenter.Present(Metrics.Placement.ClassicGame, byGold.Execute, () => { }).Subscribe(results.Add);
            FrameLoop.RunSeconds(1);
            // The button's state is read before the gold press, because Find also returns inactive
            // buttons.
            var videoOffered = Find(modal.Get(), "acceptWithVideoSmallButton").gameObject.activeSelf;
            Find(modal.Get(), "acceptWithGoldBigButton").onClick.Invoke();
            FrameLoop.RunSeconds(1);

            Assert.Equal(new[] { "another-chance-reward" }, video.Shown);
            Assert.False(videoOffered);
            Assert.Equal(new[] { Result.Used, Result.Used }, results);
            // Gold goes down by the price once, so the video chance was free and the gold chance
            // was charged a single time.
            Assert.Equal(50 - Cost, inventory.Get(Currency.Gold));
        }

        /// <summary>
        /// The duel asks whether the gold offer is showing (BattleQuestionPresenter.Abort) before a later miss offers it:
        /// the offer accepted once is paid once.
        /// </summary>
        [Fact]
        public void AGoldOfferAskedAboutBeforeItOpensIsPaidOnce()
        {
            var inventory = new InventoryService(null);
            inventory.Set(Currency.Gold, new Garvotor.Sylania.Inventory.Core.Actions.Messages.DefaultInventoryCurrency(50));
            var metrics = new Metrics("key", new LoggedPlayer(42, "ana"));
            var settings = new AppSettingsService(new InMemoryAppSettingsRepository(new Prices()));
            settings.Initialize().Subscribe();
            var usesByGold = new UnityAnotherChanceUsesByGoldRepository();
            var modal = new LazyInit<AnotherChanceModal>(prefab => UnityEngine.Object.Instantiate(prefab));
            var presenter = new GoldAnotherChancePresenter(modal, new GetAnotherChancePrice(settings, usesByGold),
                InfrastructureFactory.TutorialEventPublisher(), metrics, null);
            var byGold = new TryToUseAnotherChanceByGold(new ConsumablesRepository(new UnityStocksRepository()),
                new HasEnoughCurrency(inventory), new SubstractCurrency(inventory, null, metrics), usesByGold, metrics);
            var results = new List<Result>();

            // IsShowing is asked before any offer exists. The test expects false, and it expects
            // this early call not to cause a second charge later.
            var showing = presenter.IsShowing();
            presenter.Present(Metrics.Placement.BattleMode, byGold.Execute, () => { }).Subscribe(results.Add);
            FrameLoop.RunSeconds(1);
            Find(modal.Get(), "acceptWithGoldBigButton").onClick.Invoke();
            FrameLoop.RunSeconds(1);

            Assert.False(showing);
            Assert.Equal(new[] { Result.Used }, results);
            Assert.Equal(50 - Cost, inventory.Get(Currency.Gold));
        }

        private static Button Find(Component view, string name)
        {
            // Passing true includes inactive buttons, so a hidden button is still found rather
            // than making First throw.
            return view.GetComponentsInChildren<Button>(true).First(button => button.name == name);
        }

        public void Dispose()
        {
            // The variable is cleared before the folder is deleted, so later code does not keep
            // using the removed path.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        private class Prices : AppSettingsGateway
        {
            public UniRx.IObservable<AppSettings> RetrieveAppSettings()
            {
                // Only the classic mode's another chance price is filled in. Every other part of
                // the settings is null.
                return Observable.Return(new AppSettings(null, new ClassicModeConfig(null, new AnotherChanceConfig(Cost), null),
                    null, null, null, null, null, null, null));
            }
        }

        private class ReadyVideo : RewardedVideoService
        {
            public readonly List<string> Shown = new List<string>();
            private Action rewarded;
            public void Request(string placementId) { }
            public bool IsAvailable(string placementId) { return true; }
            /// <summary>
            /// Show keeps the reward callback and ignores cancel, so the reward fires only when the
            /// test calls WatchedToTheEnd. That call must come after Show.
            /// </summary>
            public void Show(string placementId, Action onRewarded, Action onCancel) { Shown.Add(placementId); rewarded = onRewarded; }
            public void WatchedToTheEnd() { rewarded(); }
        }

        private class VideoOfferOn : AnotherChanceFeatureCheckerGateway
        {
            /// <summary>
            /// The video offer is always switched on here, so the modal's offer depends only on the
            /// turn's uses.
            /// </summary>
            public bool IsEnabled() { return true; }
        }
    }
}
