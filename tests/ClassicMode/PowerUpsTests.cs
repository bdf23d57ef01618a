/*
 * Checks how classic-mode power-ups are paid for and what they do. One InventoryService,
 * PowerUpsUsed and ConsumablesRepository are shared by every object the constructor builds.
 * PowerUpService gets PayWithAvailablePass and PayWithGold, and the gold payment reads prices from
 * an AppSettingsService filled by Prices. Each test sets currencies, then runs a power-up or the
 * question screen's power-up bar, and then reads gold, stock, the used list and the consumed
 * currencies. The last two tests create the QuestionScreen prefab and drive its bar through
 * PowerUpsWidgetPresenterFactory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garvotor.Sylania.AppSettings.Core;
using Garvotor.Sylania.AppSettings.Core.Domain;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.AppSettings.Core.Infrastructure;
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Collections;
using Garvotor.Sylania.Integration.PowerUps;
using Garvotor.Sylania.Integration.PowerUps.Rules;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Actions.Messages;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Core.Infrastructure;
using Garvotor.Sylania.PowerUps;
using Garvotor.Sylania.PowerUps.Actions;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.PowerUps.Payment;
using Garvotor.Sylania.QuestionDisplayOld.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Sylania.Tutorial;
using Garvotor.Sylania.Tutorial.Domain;
using Garvotor.Sylania.Tutorial.Presentation;
using Tests.Accounts;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.ClassicMode
{
    public class PowerUpsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        private readonly InventoryService inventory;
        private readonly PowerUpsUsed powerUpsUsed = new PowerUpsUsed();
        private readonly ConsumablesRepository consumables = new ConsumablesRepository(new UnityStocksRepository());
        private readonly PowerUpService powerUpService;

        public PowerUpsTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
            // FixedClock makes every time the inventory asks for the same instant.
            inventory = new InventoryService(new FixedClock());
            var metrics = new Metrics("key", new LoggedPlayer(42, "ana"));
            var settings = new AppSettingsService(new InMemoryAppSettingsRepository(new Prices()));
            // Subscribed here and not awaited; the tests expect the prices from Prices to be in
            // place before the first payment.
            settings.Initialize().Subscribe();
            // One SubstractCurrency serves both PayWithGold and PowerUpService, so gold taken by
            // either comes off this same inventory.
            var substractCurrency = new SubstractCurrency(inventory, null, metrics);
            // The skip test shows these two payments spending a stocked power-up first and gold
            // only once the stock is empty.
            powerUpService = new PowerUpService(new PayWithAvailablePass(inventory, metrics, powerUpsUsed),
                new PayWithGold(substractCurrency, new HasEnoughCurrency(inventory), new GetCurrency(inventory), settings,
                    powerUpsUsed, consumables, metrics),
                inventory, substractCurrency, powerUpsUsed, consumables, metrics);
        }

        [Fact]
        public void ABombIsPaidInGoldAndTakesTwoWrongAnswersAway()
        {
            inventory.Set(Currency.Gold, new DefaultInventoryCurrency(100));

            // Seed 7 fixes which two answers are removed, so runs repeat. The test checks only
            // that the two differ and neither is the Third answer passed in.
            var bombed = new BombPowerUp(new System.Random(7), powerUpService)
                .Execute(AnswerOrdinal.Third, Category.Sports, GameMode.CLASSIC, "NORMAL");

            Assert.True(bombed.HasValue);
            var answers = new[] { bombed.Value.First, bombed.Value.Second };
            Assert.DoesNotContain(AnswerOrdinal.Third, answers);
            Assert.NotEqual(bombed.Value.First, bombed.Value.Second);
            // The bomb costs 40 in Prices: 100 - 40 = 60.
            Assert.Equal(60, inventory.Get(Currency.Gold));
            Assert.Equal(new[] { PowerUp.Bomb }, powerUpsUsed.Get());
        }

        [Fact]
        public void ASkipComesFromTheStockFirstThenFromGoldAndNothingIsUsedWithoutEnoughGold()
        {
            inventory.Set(Currency.Gold, new DefaultInventoryCurrency(50));
            inventory.Set(Currency.Skips, new PowerUpsInventoryCurrency(1));
            var skip = new SkipQuestionPowerUp(powerUpService);

            // The first skip takes the one stocked skip, so Skips goes from 1 to 0 and gold stays
            // at 50.
            Assert.True(skip.Execute(Category.Arts, GameMode.CLASSIC));
            Assert.Equal(0, inventory.Get(Currency.Skips));
            Assert.Equal(50, inventory.Get(Currency.Gold));
            // With the stock empty, gold pays the skip price of 30: 50 - 30 = 20.
            Assert.True(skip.Execute(Category.Arts, GameMode.CLASSIC));
            Assert.Equal(20, inventory.Get(Currency.Gold));
            // 20 gold is below the price of 30, so the skip fails and nothing is charged or
            // recorded.
            Assert.False(skip.Execute(Category.Arts, GameMode.CLASSIC));

            Assert.Equal(20, inventory.Get(Currency.Gold));
            Assert.Equal(new[] { PowerUp.Skip, PowerUp.Skip }, powerUpsUsed.Get());
            // The consumables record which currency paid each skip, in order.
            Assert.Equal(new[] { Currency.Skips, Currency.Gold }, consumables.Take().Select(used => used.Currency));
        }

        [Fact]
        public void ExtraTimeIsOfferedAtItsGoldPriceBuysFifteenSecondsAndIsNotOfferedAgainInTheTurn()
        {
            inventory.Set(Currency.Gold, new DefaultInventoryCurrency(100));
            var canBuyExtraTime = new CanBuyExtraTime(powerUpsUsed, powerUpService);

            var offer = canBuyExtraTime.Execute();
            Assert.True(offer.Succeed());
            // The offer's amount is the extra-time price of 20 from Prices.
            Assert.Equal(20, offer.amount);
            // Buying gives 15 seconds and charges the 20: 100 - 20 = 80.
            Assert.Equal(15, new OldExtraTimePowerUp(powerUpService).Execute(Category.History, "NORMAL"));

            Assert.Equal(80, inventory.Get(Currency.Gold));
            // The purchase went into the same PowerUpsUsed that CanBuyExtraTime reads, and the
            // offer now fails.
            Assert.False(canBuyExtraTime.Execute().Succeed());
        }

        [Fact]
        public void AfterABombTheClassicQuestionsPowerUpBarOffersNoOtherPowerUp()
        {
            var view = UnityEngine.Object.Instantiate(Resources.Load<UnityQuestionView>("Prefabs/QuestionScreen"));
            // With no locking rules, IsPowerUpLocked locks nothing here, so the bar follows only
            // the question state and the inventory.
            var bar = new PowerUpsWidgetPresenterFactory(new CurrencyPowerUpInventoryModuleGateway(inventory,
                    new IsPowerUpLocked(new List<PowerUpLockingRule>(), Map.Empty<PowerUp, List<PowerUpLockingRule>>(), new EarlyUnlockingOff())),
                powerUpService).Create(view.GetPowerUpsWidgetView());
            var state = ClassicQuestionState.Default(default(QuestionGroup));

            // Two of the four answers are bombed. After Refresh, the bomb, double guess and skip
            // buttons are all not interactable.
            state.BombAnswers(new BombedAnswers(AnswerOrdinal.First, AnswerOrdinal.Fourth));
            bar.Refresh(state.PowerUps);

            Assert.All(new[] { "bombButton", "doubleGuessButton", "skipButton" }, name => Assert.False(
                view.GetComponentsInChildren<UnityEngine.UI.Button>(true).First(button => button.name == name).interactable));
        }

        [Fact]
        public void UntilTheTutorialShowsTheAnotherChanceTheClassicQuestionsPowerUpsAreLockedAndABombCannotBeUsed()
        {
            inventory.Set(Currency.Gold, new DefaultInventoryCurrency(100));
            var tutorial = new UnityTutorialRepository();
            // The only locking rule ties power-ups to the another-chance tutorial step.
            // TutorialService reads that step from tutorial, the repository the test later marks
            // the step on.
            var locked = new IsPowerUpLocked(new List<PowerUpLockingRule>
            {
                new AnotherChanceTutorialStepAvailable(new TutorialService(tutorial, new UnityTutorialStorage(), null))
            }, Map.Empty<PowerUp, List<PowerUpLockingRule>>(), new EarlyUnlockingOff());
            var view = UnityEngine.Object.Instantiate(Resources.Load<UnityQuestionView>("Prefabs/QuestionScreen"));
            // Button.OnPointerClick presses only an active, interactable button, so the view must
            // be active for the later click to count.
            view.gameObject.SetActive(true);
            var bar = new PowerUpsWidgetPresenterFactory(new CurrencyPowerUpInventoryModuleGateway(inventory, locked), powerUpService)
                .Create(view.GetPowerUpsWidgetView());
            var bombs = 0;
            bar.OnBombPowerUp += () => bombs++;
            var bomb = view.GetComponentsInChildren<UnityEngine.UI.Button>(true).First(button => button.name == "bombButton");

            bar.Present();
            // The bomb is locked, so this click raises no OnBombPowerUp.
            bomb.OnPointerClick(null);
            Assert.False(bomb.interactable);
            Assert.Equal(0, bombs);

            tutorial.StepCompleted(TutorialStep.SHOW_ANOTHER_CHANCE);
            // Present runs again after the step is completed; the next click then raises
            // OnBombPowerUp once.
            bar.Present();
            bomb.OnPointerClick(null);
            Assert.Equal(1, bombs);
        }

        public void Dispose()
        {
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
                // Gold prices per power-up; the tests use the bomb, skip and extra-time prices.
                var prices = new PowerUpsConfig(new Dictionary<PowerUp, int>
                {
                    { PowerUp.Bomb, 40 }, { PowerUp.Skip, 30 }, { PowerUp.DoubleGuess, 50 }, { PowerUp.ExtraTime, 20 }
                });
                // Only the classic-mode power-up prices are given; every other part of AppSettings
                // is null.
                return Observable.Return(new AppSettings(null, new ClassicModeConfig(null, null, prices), null, null, null,
                    null, null, null, null));
            }
        }

        /// <summary>
        /// Keeps the second version of early power-up unlocking off for IsPowerUpLocked.
        /// </summary>
        private class EarlyUnlockingOff : FeatureChecker
        {
            public override bool IsEarlyPowerUpUnLockingV2Enabled()
            {
                return false;
            }
        }

        /// <summary>
        /// Both methods return one constant UTC instant, so the inventory's time never moves during
        /// a test.
        /// </summary>
        private class FixedClock : Clock
        {
            public DateTime NowInUTC()
            {
                return new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            }

            public DateTime Now()
            {
                return NowInUTC();
            }
        }
    }
}
