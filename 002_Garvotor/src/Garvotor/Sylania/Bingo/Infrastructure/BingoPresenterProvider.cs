/*
 * Constructs the bingo presenters for a Unity view, assembling every action, gateway and event-bus
 * endpoint each one needs from the other providers. Neither method returns the presenter it
 * creates.
 */
using Garvotor.Sylania.Bingo.Presentation;
using Garvotor.Sylania.Bingo.UnityDelivery;
using Garvotor.Sylania.QuestionDisplay.Infrastructure.Providers;
using UniRx;

namespace Garvotor.Sylania.Bingo.Infrastructure
{
    public static class BingoPresenterProvider
    {
        /// <summary>
        /// lineCount becomes the line size GenerateCard passes to its categories factory. The ads,
        /// reward, rules and metrics pieces are fetched from their providers at call time.
        /// </summary>
        public static void ProvideCardPresenter(UnityBingoCardView view, int lineCount)
        {
            new BingoCardPresenter(view,
                BingoActionProvider.ProvideGenerateCardAction(lineCount),
                BingoActionProvider.ProvideLoadInterstitialAction(),
                BingoActionProvider.ProvideShowInterstitialAction(),
                BingoActionProvider.ProvideCollectReward(),
                BingoActionProvider.ProvideRulesWereShown(),
                BingoActionProvider.ProvideRulesMarkAsShown(),
                BingoServiceProvider.ProvideBingoMetrics());
        }

        /// <summary>
        /// The older question screen's presenter, over the question display's event bus; like the card's, it is
        /// reached only through the view it listens to.
        /// </summary>
        public static void For(UnityBingoQuestionView view)
        {
            // Scheduler.MainThread is handed to the presenter as its scheduler. The two emitters
            // and four receivers come from the question display's EventBusProvider.
            new BingoQuestionPresenter(view,
                BingoActionProvider.ProvideFindQuestion(),
                BingoActionProvider.ProvideConsumeQuestion(),
                BingoActionProvider.ProvideSendGuesses(),
                BingoActionProvider.ProvideClearGuessesBuffer(),
                BingoConfigurationProvider.GetAnotherChance(),
                BingoServiceProvider.ProvideBingoNavigator(),
                EventBusProvider.ProvideNewQuestionEmitter(),
                EventBusProvider.ProvideStartTimerEmitter(),
                EventBusProvider.ProvideCorrectGuessReceiver(),
                EventBusProvider.ProvideIncorrectGuessReceiver(),
                EventBusProvider.ProvideTimeUpReceiver(),
                EventBusProvider.ProvideSkipUsedReceiver(),
                BingoConfigurationProvider.GetWillyLoader(),
                Scheduler.MainThread);
        }
    }
}
