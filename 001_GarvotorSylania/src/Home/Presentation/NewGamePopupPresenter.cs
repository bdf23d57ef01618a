/*
 * Drives the game-selection popup on the home screen. It opens the view, reports metrics for
 * opening, clicks and closing, and reacts to the view's click events by starting classic mode,
 * starting streaks mode or showing an out-of-lives popup. The view is created lazily, and its
 * setup callback both wires the event handlers and creates the battle button widget presenter that
 * Present relies on. Navigation requests go through HomeNavigator and run under a loader. One
 * Disposer holds that loader subscription, is shared with the battle widget presenter, and is
 * disposed on hide and before every new navigation.
 */
using System;
using Garvotor.Sylania.BattleMode.Presentation.Widget;
using Garvotor.Sylania.Home.Presentation.Navigation;
using Garvotor.Sylania.Home.UnityDelivery.Views;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Presentation;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Tutorial.Presentation.Events;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.Home.Presentation
{
    public class NewGamePopupPresenter : Hideable
    {
        private readonly LazyInit<UnityNewGamePopupView> lazyView;
        private readonly OutOfLivesPresenter outOfLivesPresenter;
        private readonly HasEnoughLives hasEnoughLives;
        private readonly BattleButtonWidgetPresenterFactory battleButtonWidgetPresenterFactory;
        private readonly HomeNavigator navigator;
        private readonly TutorialEventPublisher tutorialEventPublisher;
        private readonly LoaderView willyLoader;
        private readonly Shared.Infrastructure.Metrics metrics;

        /// <summary>
        /// Assigned only inside the setup callback in GetView, so it is null until the view has
        /// been fetched.
        /// </summary>
        private BattleButtonWidgetPresenter battleButtonWidgetPresenter;
        private readonly Disposer subscriptions = new Disposer();
        
        /// <summary>
        /// Stored by Present and reused by every later click and close metric, so those metrics
        /// report where the popup was opened from.
        /// </summary>
        private Shared.Infrastructure.Metrics.GamesNavigationLocation location;

        protected NewGamePopupPresenter()
        {
        }

        public NewGamePopupPresenter(LazyInit<UnityNewGamePopupView> lazyView,
            OutOfLivesPresenter outOfLivesPresenter, HasEnoughLives hasEnoughLives,
            BattleButtonWidgetPresenterFactory battleButtonWidgetPresenterFactory, HomeNavigator navigator,
            TutorialEventPublisher tutorialEventPublisher, LoaderView willyLoader, Shared.Infrastructure.Metrics metrics)
        {
            this.lazyView = lazyView;
            this.outOfLivesPresenter = outOfLivesPresenter;
            this.hasEnoughLives = hasEnoughLives;
            this.battleButtonWidgetPresenterFactory = battleButtonWidgetPresenterFactory;
            this.navigator = navigator;
            this.tutorialEventPublisher = tutorialEventPublisher;
            this.willyLoader = willyLoader;
            this.metrics = metrics;
        }

        public virtual void Present(Shared.Infrastructure.Metrics.GamesNavigationLocation aLocation = Shared.Infrastructure.Metrics.GamesNavigationLocation.PopupHome, bool isTutorial = false)
        {
            location = aLocation;
            metrics.OpenGamesPopup(location, isTutorial);
            // GetView must run before Show is subscribed, because it is what creates
            // battleButtonWidgetPresenter, which the DoOnSubscribe callback uses.
            var view = GetView();
            view.ToggleClassicModeButtonHighlight(true);
            // The battle widget is presented with the same location when the show starts. The
            // tutorial selection events are published only after the show observable completes.
            view.Show().DoOnSubscribe(() => battleButtonWidgetPresenter.Present(location)).DoOnCompleted(PublishTutorialEvent).Subscribe();
        }

        private void PublishTutorialEvent()
        {
            tutorialEventPublisher.DoPublish(new ClassicModeSelectionEvent()).Subscribe();
            tutorialEventPublisher.DoPublish(new BattleModeSelectionEvent()).Subscribe();
        }

        private void PresentClassicMode(bool isTutorial)
        {
            metrics.ClickClassicGameButton(location, isTutorial);
            // Only classic mode checks lives, and streaks mode navigates without this check. With
            // no lives left, the out-of-lives popup opens with the ClassicMode referral and no
            // navigation happens.
            if (HasEnoughLivesToPlay())
            {
                GoToClassicMode();
            }
            else
            {
                ShowOutOfLivesPopup(OutOfLivesReferral.ClassicMode);
            }
        }
        
        private void PresentStreakMode()
        {
            metrics.ClickStreaksGameButton(location);
            ShowWillyLoader(navigator.OnStreaksModeStart());
        }

        private bool HasEnoughLivesToPlay()
        {
            return hasEnoughLives.Execute();
        }

        private void ShowOutOfLivesPopup(OutOfLivesReferral referral)
        {
            outOfLivesPresenter.Present(referral);
        }

        private void GoToClassicMode()
        {
            ShowWillyLoader(navigator.OnClassicGameStart());
        }

        private void ShowWillyLoader(IObservable<Unit> observable)
        {
            // Disposing first releases whatever the Disposer holds, including an earlier loader
            // subscription, so two quick clicks leave only the latest navigation registered.
            subscriptions.Dispose();
            // The source emits one Unit, which the selector ignores and replaces with the
            // navigation observable; subscribing here is what starts that navigation.
            var subscription = Loader.Presentation.Loader.ShowLoading(Observable.ReturnUnit(), willyLoader, _ => observable).Subscribe();
            subscriptions.Add(subscription);
        }

        private void Close()
        {
            metrics.CloseGamesPopup(location);
            Hide();
        }

        public void Hide()
        {
            // Hiding also releases the shared subscriptions, ending a running loader. The
            // IsInstantiated check keeps a hide that comes before any Present from creating the
            // view just to hide it.
            subscriptions.Dispose();
            if (lazyView.IsInstantiated())
            {
                GetView().Hide();
            }
        }
        
        private NewGamePopupView GetView()
        {
            return lazyView.Get(view =>
            {
                view.OnClassicModeClicked += () => PresentClassicMode(false);
                view.OnClassicModeClickedDuringTutorial += () => PresentClassicMode(true);
                view.OnStreakModeClicked += PresentStreakMode;
                view.OnClosePopup += Close;
                battleButtonWidgetPresenter = battleButtonWidgetPresenterFactory.Create(view.GetBattleButtonWidgetView(), subscriptions);
            });
        }

        public Type GetViewType()
        {
            return typeof(UnityNewGamePopupView);
        }
    }
}
