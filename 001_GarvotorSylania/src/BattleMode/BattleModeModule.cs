/*
 * Wires the battle mode feature together at startup. Init receives every collaborator from its
 * caller, registers them one by one in the static BattleModeConfigurationProvider (the battle
 * navigator goes to BattleModeServiceProvider instead), and then builds a single
 * OldQuestionPresenter. That presenter is built from those registrations plus several arguments
 * passed straight through. The presenter lives in a static field and is handed out by
 * GetQuestionPresenter, so the module acts as process-wide state, and Init has to run before
 * GetQuestionPresenter is called.
 */
using System;
using Garvotor.Sylania.BattleMode.Core.Actions;
using Garvotor.Sylania.BattleMode.Infraestructure;
using Garvotor.Sylania.BattleMode.Infraestructure.Provider;
using Garvotor.Sylania.BattleMode.Presentation;
using Garvotor.Sylania.BattleMode.Presentation.Navigators;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Integration.BattleMode;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.QuestionDisplayOld.Presentation;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Tutorial.Presentation.Events;
using Garvotor.Sylania.Tutorial.UnityDelivery.Views;
using Garvotor.Translation;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.BattleMode
{
    public class BattleModeModule
    {
        /// <summary>
        /// Only Init assigns this field. Until Init has run it holds null, and a second Init call
        /// replaces it with a newly built presenter rather than reusing the old one.
        /// </summary>
        private static OldQuestionPresenter oldQuestionPresenter;

        /// <summary>
        /// Takes every dependency explicitly, so the caller owns their creation. Almost all
        /// parameters are registered in a provider; powerUpsWidgetPresenterFactory is the one that
        /// is never registered and only reaches the presenter constructor.
        /// </summary>
        public static void Init(
            Metrics metrics,
            Translator translator,
            SoundPlayer soundPlayer,
            LoaderView loaderView,
            Subject<Exception> errorPublisher,
            UrlResolver urlResolver,
            HttpGateway httpGateway,
            TutorialEventPublisher tutorialEventPublisher,
            MinishopWidgetPresenterFactory minishopPresenterFactory,
            GameLanguageService gameLanguageService,
            BattleAppConfigGateway appConfigGateway,
            Clock clock,
            GameSettingsWidgetPresenterFactory gameSettingsWidgetPresenterFactory,
            ModalWidget generalModalWidget,
            Maybe<UnityTutorialView> tutorialView,
            QuestionView questionView,
            BattleModeShopPopupGateway battleModeShopPopupGateway,
            PowerUpsWidgetPresenterFactory powerUpsWidgetPresenterFactory,
            TryToUseAnotherChance tryToUseAnotherChance,
            BattleModeNavigatorGateway moduleNavigator,
            BattleNavigator battleNavigator,
            BattleQuestionNavigator questionNavigator,
            BattleFeatureCheckerGateway featureCheckerModuleGateway,
            BattlePlayerDetailsGateway playerDetailsModuleGateway,
            BattleEloRatingGateway eloRatingModuleGateway,
            BattleInventoryGateway inventoryModuleGateway,
            BattleAnotherChanceGateway battleAnotherChanceModuleGateway,
            BattleOutOfLivesPopupGateway outOfLivesPopupModuleGateway,
            BattlePowerUpsGateway powerUpsModuleGateway,
            BattleInterstitialModuleGateway interstitialModuleGateway,
            BattleQuestionServiceGateway battleQuestionServiceGateway,
            BattleAnswerGateway battleAnswerGateway)
        {
            // All registrations come before the presenter is built, because several of its
            // constructor arguments are read back through the Provide calls below.
            BattleModeConfigurationProvider.SetMetrics(metrics);
            BattleModeConfigurationProvider.SetFeatureChecker(featureCheckerModuleGateway);
            BattleModeConfigurationProvider.SetTranslator(translator);
            BattleModeConfigurationProvider.SetSoundPlayer(soundPlayer);
            BattleModeConfigurationProvider.SetLoaderView(loaderView);
            BattleModeConfigurationProvider.SetPlayerDetails(playerDetailsModuleGateway);
            BattleModeConfigurationProvider.SetErrorPublisher(errorPublisher);
            BattleModeConfigurationProvider.SetUrlResolver(urlResolver);
            BattleModeConfigurationProvider.SetHttpGateway(httpGateway);
            BattleModeConfigurationProvider.SetTutorialEventPublisher(tutorialEventPublisher);
            BattleModeConfigurationProvider.SetMinishopPresenterFactory(minishopPresenterFactory);
            BattleModeConfigurationProvider.SetGameLanguageService(gameLanguageService);
            BattleModeConfigurationProvider.SetBattleEloRatingGateway(eloRatingModuleGateway);
            BattleModeConfigurationProvider.SetBattleInventoryGateway(inventoryModuleGateway);
            BattleModeConfigurationProvider.SetOutOfLivesPopupGateway(outOfLivesPopupModuleGateway);
            BattleModeConfigurationProvider.SetAppConfigGateway(appConfigGateway);
            BattleModeConfigurationProvider.SetAnotherChanceGateway(battleAnotherChanceModuleGateway);
            BattleModeConfigurationProvider.SetClock(clock);
            BattleModeConfigurationProvider.SetGameSettingsWidgetPresenterFactory(gameSettingsWidgetPresenterFactory);
            BattleModeConfigurationProvider.SetModalWidget(generalModalWidget);
            // tutorialView is a Maybe and is registered as it is, so it may be empty.
            BattleModeConfigurationProvider.SetTutorialView(tutorialView);
            BattleModeConfigurationProvider.SetQuestionView(questionView);
            BattleModeConfigurationProvider.SetPowerUpsGateway(powerUpsModuleGateway);
            BattleModeConfigurationProvider.SetNavigatorGateway(moduleNavigator);
            BattleModeConfigurationProvider.SetInterstitialGateway(interstitialModuleGateway);
            BattleModeConfigurationProvider.SetBattleQuestionServiceGateway(battleQuestionServiceGateway);
            BattleModeConfigurationProvider.SetBattleAnswerGateway(battleAnswerGateway);
            BattleModeConfigurationProvider.SetBattleQuestionNavigator(questionNavigator);
            BattleModeConfigurationProvider.SetTryToUseAnotherChance(tryToUseAnotherChance);
            BattleModeConfigurationProvider.SetBattleModeShopPopupGateway(battleModeShopPopupGateway);
            // This is the only dependency registered in BattleModeServiceProvider rather than in
            // the configuration provider.
            BattleModeServiceProvider.SetBattleModeNavigator(battleNavigator);

            // The arguments come from four places: values read back from the configuration
            // provider, actions from BattleModeActionProvider, the ads service from
            // BattleModeServiceProvider, and the raw parameters questionNavigator,
            // battleModeShopPopupGateway, powerUpsWidgetPresenterFactory and
            // tryToUseAnotherChance. Both SavePendingGuess and DeletePendingGuess are passed in,
            // so the presenter can both store and clean a pending guess.
            oldQuestionPresenter = new OldQuestionPresenter(
                BattleModeConfigurationProvider.ProvideQuestionView(),
                BattleModeActionProvider.ProvideGuessBattle(),
                BattleModeConfigurationProvider.ProvideLoaderView(),
                BattleModeActionProvider.ProvideFindQuestion(),
                questionNavigator,
                BattleModeConfigurationProvider.ProvidePowerUpsGateway(),
                battleModeShopPopupGateway,
                powerUpsWidgetPresenterFactory,
                tryToUseAnotherChance,
                BattleModeConfigurationProvider.ProvideAnotherChanceGateway(),
                BattleModeConfigurationProvider.ProvideMetrics(),
                BattleModeServiceProvider.ProvideBattleAdsService(),
                BattleModeActionProvider.ProvideSavePendingGuess(),
                BattleModeActionProvider.ProvideDeletePendingGuess(),
                BattleModeConfigurationProvider.ProvideErrorPublisher(),
                BattleModeConfigurationProvider.ProvideBattleAnswerGateway());
        }

        /// <summary>
        /// Returns the presenter from the last Init call, or null if Init has not run yet.
        /// </summary>
        public static OldQuestionPresenter GetQuestionPresenter()
        {
            return oldQuestionPresenter;
        }
    }
}
