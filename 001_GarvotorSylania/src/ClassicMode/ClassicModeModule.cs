/*
 * Wires the classic game mode at startup. Init stores every dependency it receives except
 * questionView in ClassicModeConfigurationProvider. It then builds one OldQuestionPresenter from
 * provider calls and a few direct arguments, and GetQuestionPresenter hands that presenter out
 * afterwards. Init must run first, because until it has finished GetQuestionPresenter returns
 * null. The presenter's actions come from ClassicModeActionProvider, its navigator from
 * ClassicModeServiceProvider, and its configured services from ClassicModeConfigurationProvider.
 */
using System;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.AnotherChance.Core.Domain;
using Garvotor.Sylania.AnotherChance.Infrastructure;
using Garvotor.Sylania.AnotherChance.Presentation;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.ClassicMode.Infrastructure.Provider;
using Garvotor.Sylania.ClassicMode.Presentation;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Modals;
using Garvotor.Sylania.Friends.Core.Actions;
using Garvotor.Sylania.Friends.Core.Domain;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.PowerUps;
using Garvotor.Sylania.PowerUps.Actions;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Progress.Core.Actions;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Infrastructure;
using Garvotor.Sylania.Tutorial.Domain;
using Garvotor.Sylania.Tutorial.Presentation.Events;
using Garvotor.Sylania.Tutorial.UnityDelivery.Views;
using Garvotor.Sylania.VideoReward.Core.Actions;
using Garvotor.Sylania.QuestionDisplayOld.Presentation;
using Garvotor.Translation;
using Functional.Maybe;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Actions;
using UniRx;

namespace Garvotor.Sylania.ClassicMode
{
    /// <summary>
    /// The class is static, so the presenter it keeps is process-wide. A second Init call repeats
    /// every Set call and replaces the presenter held in questionPresenter.
    /// </summary>
    public static class ClassicModeModule 
    {
        /// <summary>
        /// This field is null until Init reaches its end, and it is the only state the class keeps
        /// itself.
        /// </summary>
        private static OldQuestionPresenter questionPresenter;
        
        /// <summary>
        /// Every collaborator arrives as an explicit argument, so the caller picks each concrete
        /// instance and this method resolves nothing on its own. The parameter order does not match
        /// the order of the Set calls below; for example, appSettingsService is declared before
        /// resetAnotherChance but stored after it. The presenter constructor depends on none of
        /// that ordering.
        /// </summary>
        public static void Init(PlayerDetails playerDetails, ForegroundSpinnerLoaderView loaderView,
            Metrics metrics, Subject<Exception> errorPublisher,
            GameLanguageService gameLanguageService,
            ClassicModeFeatureChecker featureChecker,
            FilterDelayerService filterDelayerService,
            UrlResolver urlResolver, HttpGateway httpGateway,
            GameSettingsWidgetPresenterFactory gameSettingsWidgetPresenterFactory,
            RetrieveNextLevel retrieveNextLevel, RetrieveUserProgressFromApi retrieveUserProgressFromApi,
            RouletteFactory rouletteFactory,
            SoundPlayer soundPlayer, Translator translator, Navigator navigator,
            MinishopWidgetPresenterFactory minishopPresenterFactory, RewardedVideoService rewardedVideoService,
            AddReward addVideoReward,
            AddCrowns addCrowns, SubstractCurrency substractCurrency,ConsumablesRepository consumablesRepository,
            AppSettingsService appSettingsService, ClassicQuestionGuessServiceGateway questionGuessServiceGateway,
            QuestionView questionView, PowerUpsWidgetPresenterFactory powerUpsWidgetPresenterFactory,
            ClassicModeAnotherChanceGateway anotherChanceGateway, AnotherChancePresenter anotherChancePresenter,
            ResetAnotherChance resetAnotherChance, UnityAnotherChanceUsesByGoldRepository anotherChanceUsesByGoldRepository,
            InterstitialService intertitialService, TutorialEventPublisher tutorialEventPublisher,
            ClassicModeShopPopupGateway classicModeShopPopupGateway,
            ClassicQuestionServiceGateway classicQuestionServiceGateway,
            PowerUpsUsed powerUpsUsed, PowerUpService powerUpService, BombPowerUp bombPowerUp,
            OldExtraTimePowerUp oldExtraTimePowerUp, SkipQuestionPowerUp skipPowerUp,
            DoubleGuessPowerUp doubleGuessPowerUp, HasEnoughCurrency hasEnoughCurrency,
            AutoAddFriendsOnPlay autoAddFriendsOnPlay, ModalWidget generalPopUpWidget,
            LazyInit<CategoryModal> categoryModal, TutorialService tutorialService, Maybe<UnityTutorialView> tutorialView, Garvotor.Sylania.GamesScreen.Presentation.Services.GamesBadgeService gamesBadgeService, GetFriends getFriends, SearchUsers searchUsers, GetActiveRoulette getActiveRoulette, GetNextRoulette getNextRoulette, MarkActiveRoulette markActiveRoulette, GetRoulettes getRoulettes,
            ClassicModeRoulettesCollectionGateway roulettesCollectionGateway)
        {
            // Each Set call targets the overload or generic parameter that C# selects from the
            // argument's static type, so the call's argument alone decides which entry it fills.
            ClassicModeConfigurationProvider.Set(playerDetails);
            ClassicModeConfigurationProvider.Set(loaderView);
            ClassicModeConfigurationProvider.Set(metrics);
            // errorPublisher is a UniRx Subject<Exception>, so anything that receives it can both
            // push exceptions into it and subscribe to them.
            ClassicModeConfigurationProvider.Set(errorPublisher);
            ClassicModeConfigurationProvider.Set(gameLanguageService);
            ClassicModeConfigurationProvider.Set(featureChecker);
            ClassicModeConfigurationProvider.Set(filterDelayerService);
            ClassicModeConfigurationProvider.Set(urlResolver);
            ClassicModeConfigurationProvider.Set(httpGateway);
            ClassicModeConfigurationProvider.Set(gameSettingsWidgetPresenterFactory);
            ClassicModeConfigurationProvider.Set(retrieveNextLevel);
            ClassicModeConfigurationProvider.Set(retrieveUserProgressFromApi);
            ClassicModeConfigurationProvider.Set(rouletteFactory);
            ClassicModeConfigurationProvider.Set(soundPlayer);
            ClassicModeConfigurationProvider.Set(translator);
            ClassicModeConfigurationProvider.Set(navigator);
            ClassicModeConfigurationProvider.Set(minishopPresenterFactory);
            ClassicModeConfigurationProvider.Set(rewardedVideoService);
            ClassicModeConfigurationProvider.Set(addVideoReward);
            ClassicModeConfigurationProvider.Set(addCrowns);
            ClassicModeConfigurationProvider.Set(substractCurrency);
            ClassicModeConfigurationProvider.Set(consumablesRepository);
            // resetAnotherChance, anotherChanceGateway, anotherChancePresenter and
            // anotherChanceUsesByGoldRepository are stored at separate points in this list; their
            // position among the Set calls carries no meaning.
            ClassicModeConfigurationProvider.Set(resetAnotherChance);
            ClassicModeConfigurationProvider.Set(appSettingsService);
            ClassicModeConfigurationProvider.Set(questionGuessServiceGateway);
            ClassicModeConfigurationProvider.Set(powerUpsWidgetPresenterFactory);
            ClassicModeConfigurationProvider.Set(anotherChanceGateway);
            ClassicModeConfigurationProvider.Set(anotherChancePresenter);
            ClassicModeConfigurationProvider.Set(intertitialService);
            ClassicModeConfigurationProvider.Set(tutorialEventPublisher);
            ClassicModeConfigurationProvider.Set(classicModeShopPopupGateway);
            ClassicModeConfigurationProvider.Set(classicQuestionServiceGateway);
            ClassicModeConfigurationProvider.Set(powerUpsUsed);
            ClassicModeConfigurationProvider.Set(powerUpService);
            ClassicModeConfigurationProvider.Set(bombPowerUp);
            ClassicModeConfigurationProvider.Set(oldExtraTimePowerUp);
            ClassicModeConfigurationProvider.Set(skipPowerUp);
            ClassicModeConfigurationProvider.Set(doubleGuessPowerUp);
            ClassicModeConfigurationProvider.Set(anotherChanceUsesByGoldRepository);
            ClassicModeConfigurationProvider.Set(hasEnoughCurrency);
            ClassicModeConfigurationProvider.Set(autoAddFriendsOnPlay);
            ClassicModeConfigurationProvider.Set(generalPopUpWidget);
            // categoryModal is stored as its LazyInit wrapper and tutorialView as a Maybe, so
            // whatever reads them back gets the wrapped forms, not the modal or view.
            ClassicModeConfigurationProvider.Set(categoryModal);
            ClassicModeConfigurationProvider.Set(tutorialService);
            ClassicModeConfigurationProvider.Set(tutorialView);
            ClassicModeConfigurationProvider.Set(gamesBadgeService);
            ClassicModeConfigurationProvider.Set(getFriends);
            ClassicModeConfigurationProvider.Set(searchUsers);
            ClassicModeConfigurationProvider.Set(getActiveRoulette);
            ClassicModeConfigurationProvider.Set(getNextRoulette);
            ClassicModeConfigurationProvider.Set(markActiveRoulette);
            ClassicModeConfigurationProvider.Set(getRoulettes);
            ClassicModeConfigurationProvider.Set(roulettesCollectionGateway);

            // The presenter is built only after every Set call of this Init, so each Provide call
            // below runs once all dependencies have been handed over. questionView, loaderView,
            // featureChecker and gameLanguageService are passed directly from the arguments; every
            // other argument comes from one of the three providers. The arguments are positional,
            // so their order must match the OldQuestionPresenter constructor exactly.
            questionPresenter = new OldQuestionPresenter(
                ClassicModeActionProvider.ProvideGetNextStep(),
                ClassicModeActionProvider.ProvideStartGuessing(),
                ClassicModeActionProvider.ProvideClassicGuess(),
                ClassicModeActionProvider.ProvideClassicTimeUp(),
                ClassicModeConfigurationProvider.ProvideBombPowerUp(),
                ClassicModeActionProvider.ProvideCanBuyExtraTime(),
                ClassicModeConfigurationProvider.ProvideExtraTime(),
                ClassicModeActionProvider.ProvideClassicModeSkipPowerUp(),
                ClassicModeConfigurationProvider.ProvideDoubleGuessPowerUp(),
                questionView,
                ClassicModeConfigurationProvider.ProvidePowerUpsWidgetPresenterFactory(),
                loaderView,
                ClassicModeConfigurationProvider.ProvideOldAnotherChancePresenter(),
                ClassicModeActionProvider.ProvideTryToUseAnotherChance(),
                ClassicModeServiceProvider.ProvideClassicQuestionNavigator(),
                ClassicModeConfigurationProvider.ProvideTutorialEventPublisher(),
                featureChecker,
                ClassicModeConfigurationProvider.ProvideRewardedVideoService(),
                gameLanguageService,
                ClassicModeConfigurationProvider.ProvideClassicModeShopPopupGateway(),
                ClassicModeActionProvider.ProvideFindQuestion()
            );
        }

        /// <summary>
        /// Returns the presenter from the latest Init call, or null if Init has not run.
        /// </summary>
        public static OldQuestionPresenter GetQuestionPresenter()
        {
            return questionPresenter;
        }
    }
}
