/*
 * Builds streaks mode once at startup. Init creates the interstitial ads entry point and stores
 * every dependency the mode reads later in the static configuration provider. It puts the
 * navigator in the service provider. It then builds the question presenter from actions taken from
 * the action provider and from the stored entries, and keeps it in a static field. The
 * registrations must come before the presenter is built, and Init must run before
 * GetQuestionPresenter. A second Init registers everything again and replaces the stored
 * presenter.
 */
using System;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Ads.Infrastructure.Factories;
using Garvotor.Sylania.Ads.UnityDelivery;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.QuestionDisplayOld.Presentation;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Sylania.StreaksMode.Core;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Garvotor.Sylania.StreaksMode.Infrastructure.Provider;
using Garvotor.Sylania.StreaksMode.Presentation;
using Garvotor.Sylania.StreaksMode.Presentation.Navigation;
using Garvotor.Sylania.StreaksMode.Shared;
using UniRx;

namespace Garvotor.Sylania.StreaksMode
{
    /// <summary>
    /// Startup wiring for streaks mode: every dependency goes into the streaks providers under the
    /// type they are read back with, then the question presenter is built from them.
    /// </summary>
    public static class StreaksModeModule
    {
        /// <summary>
        /// The one presenter kept for the whole mode; only Init writes it and only
        /// GetQuestionPresenter reads it.
        /// </summary>
        private static OldQuestionPresenter questionPresenter;

        /// <summary>
        /// Must run before GetQuestionPresenter or any streaks provider lookup.
        /// </summary>
        public static void Init(
            Subject<Exception> errorPublisher,
            Navigator navigator,
            Metrics metrics,
            ForegroundSpinnerLoaderView loaderView,
            UrlResolver urlResolver,
            HttpGateway httpGateway,
            StreaksGameRepository gameRepository,
            ConsumablesRepository consumablesRepository,
            GameLanguageService gameLanguageService,
            GameSettingsWidgetPresenterFactory gameSettingsWidgetPresenterFactory,
            StreaksInventoryGateway inventoryGateway,
            StreaksModeShopPopupGateway shopPopupGateway,
            StreaksPowerUpsGateway powerUpsGateway,
            StreaksFeatureCheckerGateway featureCheckerGateway,
            QuestionView questionView,
            OutOfLivesPresenter outOfLivesPresenter,
            MinishopWidgetPresenterFactory minishopWidgetPresenterFactory,
            PowerUpsWidgetPresenterFactory powerUpsWidgetPresenterFactory,
            StreaksAnotherChanceGateway anotherChanceGateway,
            BannerShowerDetector bannerDetector)
        {
            // One interstitial service is built from the banner detector. It is registered on its
            // own and also wrapped by the cyclic strategy below, so both registrations rest on the
            // same service object.
            var interstitialService = AdsFactory.CreateStreaksInterstitialAdsEntryPoint(bannerDetector);

            // Each Set stores one dependency in the configuration provider. The presenter's
            // actions and the later Provide calls read these entries, so removing a line here
            // takes away the entry its lookup reads.
            StreaksModeConfigurationProvider.Set(errorPublisher);
            StreaksModeConfigurationProvider.Set(metrics);
            StreaksModeConfigurationProvider.Set(loaderView);
            StreaksModeConfigurationProvider.Set(urlResolver);
            StreaksModeConfigurationProvider.Set(httpGateway);
            StreaksModeConfigurationProvider.Set(gameRepository);
            StreaksModeConfigurationProvider.Set(consumablesRepository);
            StreaksModeConfigurationProvider.Set(gameLanguageService);
            StreaksModeConfigurationProvider.Set(gameSettingsWidgetPresenterFactory);
            StreaksModeConfigurationProvider.Set(inventoryGateway);
            StreaksModeConfigurationProvider.Set(shopPopupGateway);
            StreaksModeConfigurationProvider.Set(powerUpsGateway);
            StreaksModeConfigurationProvider.Set(featureCheckerGateway);
            // This presenter and the gateways are both registered and passed to the question
            // presenter directly. questionView and powerUpsWidgetPresenterFactory are only passed
            // directly.
            StreaksModeConfigurationProvider.Set(outOfLivesPresenter);
            StreaksModeConfigurationProvider.Set(minishopWidgetPresenterFactory);
            StreaksModeConfigurationProvider.Set(anotherChanceGateway);
            StreaksModeConfigurationProvider.Set(interstitialService);
            // Registered after the service it wraps. The presenter below reads both the strategy
            // and the service back through their Provide calls.
            StreaksModeConfigurationProvider.Set(new CyclicInterstitialStrategy(interstitialService));
            // The navigator goes into the service provider, not the configuration provider. It
            // wraps the shared navigator together with the feature checker gateway, and the
            // presenter reads it back below.
            StreaksModeServiceProvider.SetStreaksModeNavigator(new StreaksModeMainNavigator(navigator, featureCheckerGateway));

            // Built after the registrations above: the actions it takes are built from them.
            questionPresenter = new OldQuestionPresenter(questionView,
                StreaksModeActionProvider.ProvideSendGuesses(),
                StreaksModeActionProvider.ProvideGuess(),
                StreaksModeActionProvider.ProvideTimeUp(),
                StreaksModeActionProvider.ProvideGetCurrentQuestion(),
                StreaksModeActionProvider.ProvideGetCurrentStreak(),
                StreaksModeActionProvider.ProvideGetCurrentGoal(),
                StreaksModeActionProvider.ProvideSkipQuestionPowerUp(),
                powerUpsGateway,
                shopPopupGateway,
                inventoryGateway,
                powerUpsWidgetPresenterFactory,
                StreaksModeConfigurationProvider.ProvideCyclicInterstitialStrategy(),
                StreaksModeConfigurationProvider.ProvideInterstitialService(),
                outOfLivesPresenter,
                anotherChanceGateway,
                StreaksModeServiceProvider.ProvideStreaksModeNavigator(),
                metrics,
                loaderView);
        }

        /// <summary>
        /// Null until Init has run.
        /// </summary>
        public static OldQuestionPresenter GetQuestionPresenter()
        {
            return questionPresenter;
        }
    }
}
