using System;
using Garvotor.Sylania.AppRater;
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.Dock.Presentation;
using Garvotor.Sylania.Events.Shared;
using Garvotor.Sylania.Home.Presentation.Navigation;
using Garvotor.Sylania.Home.UnityDelivery.Views;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.LuckySpin.Presentation;
using Garvotor.Sylania.Missions;
using Garvotor.Sylania.PiggyBank;
using Garvotor.Sylania.PlayerSettings.Presentation;
using Garvotor.Sylania.Quests;
using Garvotor.Sylania.Rating.Core.Actions;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shop.Infrastructure;
using Garvotor.Sylania.Tutorial.Presentation.Events;
using Garvotor.Sylania.UserHeader.Presentation;
using Garvotor.Sylania.Utils;
using Garvotor.Utilities.Rx;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Home.Presentation
{
    /// <summary>
    /// The home screen: shown with its header and the dock on home, it refreshes the inventory
    /// (the progress widget updates once it is done), the games (for the dock badge) and the Elo, opens the settings from the header, and starts a game from the new game popup when
    /// the player has a life left, or offers lives when not. The piggy bank, missions and quests show
    /// their home widgets as their flags allow and run their updates (a jar to open, a new mission,
    /// new quests). The other collaborators the start hands in (pending game resume, VIP check, events
    /// and promo offers, which its own trigger runs) are not used here.
    /// </summary>
    public class HomePresenter : Hideable
    {
        private readonly RetrieveGameSummaries retrieveGames;
        private readonly HasEnoughLives hasEnoughLives;
        private readonly HomeView view;
        private readonly DockWidgetPresenter dockWidgetPresenter;
        private readonly UserHeaderPresenter userHeaderPresenter;
        private readonly OutOfLivesPresenter outOfLivesPresenter;
        private readonly SynchronizeInventory synchronizeInventory;
        private readonly FindPlayerEloRating findPlayerEloRating;
        private readonly MusicPlayer musicPlayer;
        private readonly NewGamePopupPresenter newGamePopupPresenter;
        private readonly FeatureChecker featureChecker;
        private readonly LuckySpinButtonWidgetPresenter luckySpinPresenter;
        private readonly SylaniaAppRater appRater;
        private readonly PiggyBankModule piggyBankModule;
        private readonly MissionModule missionModule;
        private readonly QuestsModule questsModule;
        private readonly TutorialEventPublisher tutorialEventPublisher;
        private readonly Disposer subscriptions = new Disposer();

        public HomePresenter(RetrieveGameSummaries retrieveGames, ResumeGameIfPending resumeGameIfPending,
            HasEnoughLives hasEnoughLives, FeatureChecker featureChecker, HomeView view,
            DockWidgetPresenter dockWidgetPresenter, UserHeaderPresenter userHeaderPresenter,
            OutOfLivesPresenter outOfLivesPresenter, HomeNavigator homeNavigator,
            SynchronizeInventory synchronizeInventory, FindPlayerEloRating findPlayerEloRating,
            VipMembershipSubscriptionChecker vipPassSubscriptionChecker, MusicPlayer musicPlayer, LoaderView loader,
            TutorialEventPublisher tutorialEventPublisher, SettingsPresenter settingsPresenter,
            NewGamePopupPresenter newGamePopupPresenter,
            LuckySpinWidgetPresenterFactory luckySpinWidgetPresenterFactory, SylaniaAppRater appRater,
            PiggyBankModule piggyBankModule, MissionModule missionModule, QuestsModule questsModule,
            EventUserPropertyLogger eventUserPropertyLogger, IPromoOfferModule promoOfferModule)
        {
            this.retrieveGames = retrieveGames;
            this.hasEnoughLives = hasEnoughLives;
            this.view = view;
            this.dockWidgetPresenter = dockWidgetPresenter;
            this.userHeaderPresenter = userHeaderPresenter;
            this.outOfLivesPresenter = outOfLivesPresenter;
            this.synchronizeInventory = synchronizeInventory;
            this.findPlayerEloRating = findPlayerEloRating;
            this.musicPlayer = musicPlayer;
            this.newGamePopupPresenter = newGamePopupPresenter;
            this.featureChecker = featureChecker;
            this.appRater = appRater;
            this.piggyBankModule = piggyBankModule;
            this.missionModule = missionModule;
            this.questsModule = questsModule;
            this.tutorialEventPublisher = tutorialEventPublisher;
            userHeaderPresenter.OnSettings(settingsPresenter.Present);
            luckySpinPresenter = luckySpinWidgetPresenterFactory.Create(view.GetLuckySpinWidgetView());
            view.Setup();
            view.OnCreateGame += CreateGame;
            view.OnCreateGameDuringTutorial += () =>
                newGamePopupPresenter.Present(Shared.Infrastructure.Metrics.GamesNavigationLocation.PopupHome, true);
        }

        public void Present()
        {
            view.Show();
            userHeaderPresenter.Present();
            dockWidgetPresenter.Present(DockLocation.Home);
            luckySpinPresenter.Present();
            appRater.ShowIfApplies();
            piggyBankModule.Show();
            missionModule.Show();
            questsModule.Show();
            if (featureChecker.IsNewsFeedEnabled())
            {
                view.ShowNewsFeed();
            }
            else
            {
                view.HideNewsFeed();
            }
            if (featureChecker.IsEventsFeatureEnabled())
            {
                view.ShowEventsButton();
            }
            else
            {
                view.HideEventsButton();
            }
            if (!musicPlayer.IsPlaying())
            {
                musicPlayer.PlayInGameMusic();
            }

            // Out of lives, the out-of-lives video is prepared while home shows, so the popup can offer it.
            subscriptions.Add(view.GetProgressWidget().PerformUpdate(synchronizeInventory.Execute()
                .DoOnFalse(hasEnoughLives.Execute, _ => outOfLivesPresenter.PrepareVideoReward()).SubscribeImproved()).Subscribe());
            subscriptions.Add(retrieveGames.Execute().Subscribe());
            subscriptions.Add(findPlayerEloRating.Execute().Subscribe());
            subscriptions.Add(piggyBankModule.Update().Subscribe(openScreenIfUpdated => openScreenIfUpdated()));
            subscriptions.Add(missionModule.Update().Subscribe());
            subscriptions.Add(questsModule.Update().Subscribe());
            // The welcome step's tap goes on to the new game popup, with the tutorial's own step.
            subscriptions.Add(tutorialEventPublisher.DoPublish(new ShowHomeEvent(featureChecker))
                .Where(shown => shown).Subscribe(_ => view.DoCreateGameTutorialClick()));
        }

        public void Hide()
        {
            subscriptions.Dispose();
            userHeaderPresenter.Hide();
            view.Hide();
        }

        public Type GetViewType()
        {
            return typeof(UnityHomeView);
        }

        private void CreateGame()
        {
            if (hasEnoughLives.Execute())
            {
                newGamePopupPresenter.Present();
            }
            else
            {
                outOfLivesPresenter.Present(OutOfLivesReferral.ClassicMode);
            }
        }
    }
}
