/*
 * Builds presenters for streaks-mode views and widgets, with one For overload per view type and a
 * new presenter on each call. Collaborators come from the action, configuration and service
 * providers and from shared event buses, so all of them must be registered first. The question
 * presenter gathers the most: question, guess, time-up, skip, streak, goal and send-guesses
 * actions, ad and shop gateways, and guess and timer streams. It also gets the GameProgress
 * emitter that ProgressHeaderWidgetPresenter listens to.
 */
using Garvotor.Sylania.QuestionDisplay.Infrastructure.Providers;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Garvotor.Sylania.StreaksMode.Presentation;
using Garvotor.Sylania.StreaksMode.Presentation.Modals;
using Garvotor.Sylania.StreaksMode.Presentation.Widgets;
using UniRx;

namespace Garvotor.Sylania.StreaksMode.Infrastructure.Provider
{
    internal static class StreaksModePresenterProvider
    {
        public static StreaksMainPresenter For(StreaksModeScreen view)
        {
            // The main screen gets both StartGame and GetChallenge, along with inventory,
            // out-of-lives, navigator, rules, metrics, loader and settings collaborators.
            return new StreaksMainPresenter(view,
                                            StreaksModeActionProvider.ProvideStartGame(),
                                            StreaksModeActionProvider.ProvideGetChallenge(),
                                            StreaksModeConfigurationProvider.ProvideInventoryGateway(),
                                            StreaksModeConfigurationProvider.ProvideOutOfLivesPresenter(),
                                            StreaksModeServiceProvider.ProvideStreaksModeNavigator(),
                                            StreaksModeServiceProvider.ProvideRulesService(),
                                            StreaksModeConfigurationProvider.ProvideMetrics(),
                                            StreaksModeConfigurationProvider.ProvideLoaderView(),
                                            StreaksModeConfigurationProvider.ProvideGameSettingsWidgetPresenterFactory());
        }

        public static TryAgainPresenter For(StreaksModeTryAgainModal modal)
        {
            // Try-again takes StartGame from the same ProvideStartGame call that the main screen
            // uses, plus the minishop factory for buying more.
            return new TryAgainPresenter(modal,
                StreaksModeConfigurationProvider.ProvideMinishopPresenterFactory(),
                StreaksModeConfigurationProvider.ProvideInventoryGateway(),
                StreaksModeConfigurationProvider.ProvideOutOfLivesPresenter(),
                StreaksModeActionProvider.ProvideStartGame(),
                StreaksModeConfigurationProvider.ProvideLoaderView(),
                StreaksModeServiceProvider.ProvideStreaksModeNavigator());
        }

        public static StreaksQuestionPresenter For(StreaksQuestionView view)
        {
            // New-question and start-timer events are emitted into EventBusProvider, while
            // correct, incorrect, time-up, skip-used and power-up-failure events are received from
            // it.
            return new StreaksQuestionPresenter(view,
                StreaksModeActionProvider.ProvideGetCurrentQuestion(),
                StreaksModeActionProvider.ProvideGuess(),
                StreaksModeActionProvider.ProvideTimeUp(),
                StreaksModeActionProvider.ProvideSkipQuestion(),
                StreaksModeActionProvider.ProvideGetCurrentStreak(),
                StreaksModeActionProvider.ProvideGetCurrentGoal(),
                StreaksModeActionProvider.ProvideSendGuesses(),
                StreaksModeConfigurationProvider.ProvideInventoryGateway(),
                StreaksModeConfigurationProvider.ProvideCyclicInterstitialStrategy(),
                StreaksModeConfigurationProvider.ProvideInterstitialService(),
                StreaksModeConfigurationProvider.ProvideOutOfLivesPresenter(),
                StreaksModeConfigurationProvider.ProvideAnotherChanceGateway(),
                StreaksModeConfigurationProvider.ProvideStreaksModeShopPopupGateway(),
                StreaksModeServiceProvider.ProvideStreaksModeNavigator(),
                StreaksModeConfigurationProvider.ProvideMetrics(),
                EventBusProvider.ProvideNewQuestionEmitter(),
                StreaksModeEventBusProvider.ProvideGameProgressEmitter(),
                EventBusProvider.ProvideStartTimerEmitter(),
                EventBusProvider.ProvideCorrectGuessReceiver(),
                EventBusProvider.ProvideIncorrectGuessReceiver(),
                EventBusProvider.ProvideTimeUpReceiver(),
                EventBusProvider.ProvideSkipUsedReceiver(),
                EventBusProvider.ProvidePowerUpUseFailedReceiver(),
                StreaksModeConfigurationProvider.ProvideLoaderView(),
                Scheduler.DefaultSchedulers.TimeBasedOperations);
        }

        public static ProgressHeaderWidgetPresenter For(ProgressHeaderWidget widget)
        {
            // The widget receives the same Subject that the question presenter pushes GameProgress
            // into, through StreaksModeEventBusProvider.
            return new ProgressHeaderWidgetPresenter(widget, StreaksModeEventBusProvider.ProvideGameProgressReceiver());
        }
    }
}
