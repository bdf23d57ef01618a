/*
 * Builds the new game popup presenter over a real InventoryService, the lives check on top of it
 * and a battle button factory, with recording classes for the out-of-lives presenter and the home
 * navigator. The test presents the popup, clicks the classic button read from a private field, and
 * runs the frame loop. With zero lives the out-of-lives popup is asked for with the classic mode
 * referral and no game starts; after one life is added a second click starts the classic game.
 */
using System;
using System.Reflection;
using Garvotor.Sylania.BattleMode.Presentation.Widget;
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Home.Presentation.Navigation;
using Garvotor.Sylania.Home.UnityDelivery.Views;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Factories;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Messages = Garvotor.Sylania.Inventory.Core.Actions.Messages;

namespace Tests.Shell
{
    /// <summary>
    /// The new game popup as the start wires it over the inventory: classic mode without lives shows the out of
    /// lives popup; with a life it starts a classic game behind the loader.
    /// </summary>
    public class NewGamePopupTests
    {
        public NewGamePopupTests()
        {
            FrameLoop.Reset();
        }

        [Fact]
        public void ClassicModeNeedsALife()
        {
            var inventory = new InventoryService(new SystemClock());
            // Zero lives, so HasEnoughLives fails on the first click.
            inventory.Set(Currency.Lives, new Messages.LivesInventoryCurrency(0, 5, false));
            var outOfLives = new RecordingOutOfLives();
            var navigator = new RecordingHomeNavigator();
            // The loader as its prefab holds it, with its animator (the blank placeholder has none).
            var loader = new GameObject("WillyLoader", typeof(Animator));
            var willyLoader = loader.AddComponent<WillyLoaderView>();
            var view = new LazyInit<UnityNewGamePopupView>(prefab => UnityEngine.Object.Instantiate(prefab));
            var metrics = new SilentMetrics();
            var presenter = new NewGamePopupPresenter(view, outOfLives,
                new HasEnoughLives(new HasEnoughCurrency(inventory)),
                new BattleButtonWidgetPresenterFactory(new NoBattle(), willyLoader, null, null, null, null, null, metrics),
                navigator, InfrastructureFactory.TutorialEventPublisher(), willyLoader, metrics);

            presenter.Present();
            // The assertions below call view.Get() several times and expect the same popup each
            // time, so the button clicked twice is one button.
            Assert.True(view.Get().gameObject.activeSelf);

            ClassicButton(view.Get()).onClick.Invoke();
            // Settles the frame loop so the lives check and the out-of-lives call finish before
            // the asserts.
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(5));

            Assert.Equal(OutOfLivesReferral.ClassicMode, outOfLives.Referral);
            Assert.False(navigator.ClassicStarted);

            inventory.Add(Currency.Lives, 1);
            ClassicButton(view.Get()).onClick.Invoke();
            // One second of frames for the start path to reach OnClassicGameStart before
            // ClassicStarted is read.
            FrameLoop.RunSeconds(1);

            Assert.True(navigator.ClassicStarted);
        }

        private static Button ClassicButton(UnityNewGamePopupView view)
        {
            // If the field were renamed, GetField would return null and GetValue would throw.
            return (Button) typeof(UnityNewGamePopupView)
                .GetField("classicModeButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        }

        private class RecordingOutOfLives : OutOfLivesPresenter
        {
            public OutOfLivesReferral? Referral;
            /// <summary>
            /// Keeps the last referral; stays null while the out-of-lives popup is never asked for.
            /// </summary>
            public override void Present(OutOfLivesReferral referral) => Referral = referral;
        }

        private class RecordingHomeNavigator : HomeNavigator
        {
            public bool ClassicStarted;

            public override UniRx.IObservable<Unit> OnClassicGameStart()
            {
                // Defer sets the flag only when the result is subscribed, so ClassicStarted shows
                // the start really ran, not just that the method was called.
                return Observable.Defer(() =>
                {
                    ClassicStarted = true;
                    return Observable.ReturnUnit();
                });
            }
        }

        // Remote config with the battle mode off (the flag is read from the app config server).
        private class NoBattle : FeatureChecker
        {
            public override bool IsBattleModeEnabled() => false;
        }

        private class SilentMetrics : Metrics
        {
            /// <summary>
            /// Metrics calls made by the popup and the battle button are dropped.
            /// </summary>
            public override void OpenGamesPopup(GamesNavigationLocation location, bool tutorial = false)
            {
            }

            public override void ClickClassicGameButton(GamesNavigationLocation location, bool tutorial = false)
            {
            }
        }
    }
}
