/*
 * Builds each battle mode presenter for a given view, taking its collaborators from
 * BattleModeConfigurationProvider, BattleModeActionProvider, BattleModeServiceProvider and the two
 * event bus providers at the moment For is called. Only the BattleQuestionView overload returns
 * the presenter it builds. The question presenter gets the emitter sides of the seconds-left and
 * player-scores subjects, and the timer and progress header presenters built here get the receiver
 * sides, so those widgets show what the running question presenter publishes. All configuration
 * setters have to run before these overloads, because each argument is read once here.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Presentation;
using Garvotor.Sylania.BattleMode.Presentation.BattleCategory;
using Garvotor.Sylania.BattleMode.Presentation.BattleContent;
using Garvotor.Sylania.BattleMode.Presentation.ResignFriendlyBattle;
using Garvotor.Sylania.BattleMode.Presentation.Widget;
using Garvotor.Sylania.QuestionDisplay.Infrastructure.Providers;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Infraestructure.Provider
{
    public class BattleModePresenterProvider
    {
        /// <summary>
        /// Takes the feature checker and player details that were in the registry at this moment;
        /// setting them later does not reach this presenter.
        /// </summary>
        public static void For(EndOfBattleModal endOfBattleModal)
        {
            EndOfBattleModalPresenter presenter = new EndOfBattleModalPresenter(endOfBattleModal,
                BattleModeConfigurationProvider.ProvideFeatureChecker(),
                BattleModeConfigurationProvider.ProvidePlayerDetails());
        }

        public static void For(BattleRulesModal battleRulesModal)
        {
            // The rules service comes from BattleModeServiceProvider, the same call that
            // BattleModePresenter uses, so both share whatever instance DependencyProvider returns
            // for that type.
            new BattleRulesModalPresenter(battleRulesModal, BattleModeConfigurationProvider.ProvideTranslator(), BattleModeServiceProvider.ProvideBattleRulesService());
        }

        public static void For(BattleCategoryModal battleCategoryModal)
        {
            // Pairs the category modal with the start-streak action plus the shared loader view,
            // player details and minishop factory.
            BattleCategoryModalPresenter battleCategoryModalPresenter = new BattleCategoryModalPresenter(
                battleCategoryModal,
                BattleModeActionProvider.ProvideStartStreak(),
                BattleModeConfigurationProvider.ProvideLoaderView(),
                BattleModeConfigurationProvider.ProvidePlayerDetails(),
                BattleModeConfigurationProvider.ProvideMinishopWidgetPresenterFactory());
        }

        /// <summary>
        /// Builds a new ResignFriendlyBattleModal and presenter on every call, each wrapping the
        /// single shared ModalWidget, so every BattleModePresenter gets its own resign modal while
        /// the underlying widget is shared.
        /// </summary>
        private static ResignFriendlyBattleModalPresenter ProvideResignFriendlyBattleModalPresenter()
        {
            return new ResignFriendlyBattleModalPresenter(
                new ResignFriendlyBattleModal(
                    BattleModeConfigurationProvider.ProvideGeneralModal(),
                    BattleModeConfigurationProvider.ProvideTranslator()),
                BattleModeActionProvider.ProvideResignFriendlyDuel());
        }

        public static void For(BattleModeView battleModeView)
        {
            // Built first so it can be passed as the third BattleModePresenter argument; it
            // gathers the start-battle action and the rating, inventory and out-of-lives gateways
            // used by the lobby.
            var battleLobbyWidgetPresenterFactory = new BattleLobbyWidgetPresenterFactory(
                BattleModeActionProvider.ProvideStartBattle(),
                BattleModeConfigurationProvider.ProvideBattleEloRatingGateway(),
                BattleModeConfigurationProvider.ProvideLoaderView(),
                BattleModeConfigurationProvider.ProvideBattleInventoryGateway(),
                BattleModeConfigurationProvider.ProvideOutOfLivesGateway(),
                BattleModeConfigurationProvider.ProvideMinishopWidgetPresenterFactory());
            // Gets the lobby factory built above, a freshly built resign modal presenter and
            // UniRx's default scheduler for time-based operations, alongside the shared actions,
            // services and gateways.
            new BattleModePresenter(
                battleModeView,
                new BattleContentPresenterFactory(
                    BattleModeConfigurationProvider.ProvidePlayerDetails(),
                    BattleModeConfigurationProvider.ProvideTranslator(),
                    null),
                battleLobbyWidgetPresenterFactory,
                BattleModeActionProvider.ProvideGetLocalBattle(),
                BattleModeActionProvider.ProvideRefreshBattle(),
                BattleModeConfigurationProvider.ProvidePlayerDetails(),
                BattleModeConfigurationProvider.ProvideTranslator(),
                BattleModeServiceProvider.ProvideBattleMetricsService(),
                BattleModeConfigurationProvider.ProvideAppConfigGateway(),
                BattleModeConfigurationProvider.ProvideAnotherChanceGateway(),
                BattleModeActionProvider.ProvideSendingGuesses(),
                BattleModeConfigurationProvider.ProvideLoaderView(),
                BattleModeServiceProvider.ProvideBattleAdsService(),
                BattleModeConfigurationProvider.ProvideGameSettingsWidgetPresenterFactory(),
                Scheduler.DefaultSchedulers.TimeBasedOperations,
                ProvideResignFriendlyBattleModalPresenter(),
                BattleModeServiceProvider.ProvideBattleRulesService(), BattleModeConfigurationProvider.ProvideTutorialEventPublisher(), BattleModeActionProvider.ProvideFinishBattle());
        }

        public static void For(GameTimerWidget gameTimerWidget)
        {
            // Gets only the receiver side of the seconds-left Subject; because a Subject does not
            // replay, seconds emitted before the presenter subscribes are not delivered to it.
            GameTimerWidgetPresenter gameTimerWidgetPresenter = new GameTimerWidgetPresenter(gameTimerWidget, BattleModeEventBusProvider.ProvideGameSecondsLeftReceiver());
        }

        public static BattleQuestionPresenter For(BattleQuestionView view)
        {
            // Gets the emitter sides of the seconds-left and current-scores subjects, whose
            // receiver sides go to the timer and progress header presenters, plus question-display
            // bus emitters and receivers for new questions, timer start, time up, guesses, skips
            // and failed power-ups.
            return new BattleQuestionPresenter(view,
                BattleModeActionProvider.ProvideGuessBattle(),
                BattleModeActionProvider.ProvideFindQuestion(),
                BattleModeActionProvider.ProvideSavePendingGuess(),
                BattleModeActionProvider.ProvideDeletePendingGuess(),
                BattleModeConfigurationProvider.ProvideBattleQuestionNavigator(),
                BattleModeConfigurationProvider.ProvideBattleAnswerGateway(),
                BattleModeConfigurationProvider.ProvideTryToUseAnotherChance(),
                BattleModeConfigurationProvider.ProvideAnotherChanceGateway(),
                BattleModeConfigurationProvider.ProvideBattleModeShopPopupGateway(),
                BattleModeServiceProvider.ProvideBattleAdsService(),
                BattleModeConfigurationProvider.ProvideMetrics(),
                EventBusProvider.ProvideNewQuestionEmitter(),
                EventBusProvider.ProvideStartTimerEmitter(),
                EventBusProvider.ProvideTimeUpEmitter(),
                BattleModeEventBusProvider.ProvideGameSecondsLeftEmitter(),
                BattleModeEventBusProvider.ProvideCurrentPlayerScoresEmitter(),
                EventBusProvider.ProvideCorrectGuessReceiver(),
                EventBusProvider.ProvideIncorrectGuessReceiver(),
                EventBusProvider.ProvideTimeUpReceiver(),
                EventBusProvider.ProvideSkipUsedReceiver(),
                EventBusProvider.ProvidePowerUpUseFailedReceiver(),
                BattleModeConfigurationProvider.ProvideLoaderView(),
                Scheduler.DefaultSchedulers.TimeBasedOperations
              );
        }

        public static void For(BattleProgressHeaderWidget battleProgress)
        {
            // Listens to the scores published by the question presenter together with the
            // new-question and ready-to-answer events from the question-display bus.
            BattleProgressHeaderWidgetPresenter battleProgressHeaderWidgetPresenter = new BattleProgressHeaderWidgetPresenter(
                battleProgress,
                BattleModeEventBusProvider.ProvideCurrentPlayerScoresReceiver(),
                EventBusProvider.ProvideNewQuestionReceiver(),
                EventBusProvider.ProvideReadyToAnswerReceiver());
        }
    }
}
