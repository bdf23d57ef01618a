/*
 * Builds each question-screen presenter by handing it its widget plus the event bus streams,
 * configuration gateways and scheduler it needs. Receivers are observables the presenter listens
 * to, and emitters are observers it pushes events into. This wiring fixes which presenter produces
 * and which consumes each event. For example, the answers presenter gets the correct and incorrect
 * guess emitters, while the feedback, timer and power-ups presenters get the matching receivers.
 * Each call creates a new presenter that attaches itself to the widget's show and hide events in
 * its constructor.
 */
using Garvotor.Sylania.QuestionDisplay.Presentation.Widgets;
using UniRx;

namespace Garvotor.Sylania.QuestionDisplay.Infrastructure.Providers
{
    public static class PresenterProvider
    {
        /// <summary>
        /// Overloads are picked by widget type, so a caller only needs the widget to get a fully
        /// wired presenter.
        /// </summary>
        public static QuestionWidgetPresenter For(QuestionWidget questionWidget)
        {
            return new QuestionWidgetPresenter(questionWidget,
                ConfigurationProvider.GetGameLanguageGateway(),
                EventBusProvider.ProvideNewQuestionReceiver(),
                EventBusProvider.ProvideRequestRateReceiver(),
                ConfigurationProvider.GetNavigator(),
                Scheduler.DefaultSchedulers.TimeBasedOperations);
        }

        /// <summary>
        /// The answers presenter receives the time-based default scheduler. When that scheduler is
        /// set to Scheduler.Immediate, the presenter skips its end-of-frame wait and reveals the
        /// first answers synchronously. The rate result emitter is used only in the constructor,
        /// where it forwards ratings straight from the widget.
        /// </summary>
        public static AnswersWidgetPresenter For(AnswersWidget answersWidget)
        {
            return new AnswersWidgetPresenter(
                answersWidget,
                EventBusProvider.ProvideNewQuestionReceiver(),
                EventBusProvider.ProvideTimeUpReceiver(),
                EventBusProvider.ProvideBombUsedReceiver(),
                EventBusProvider.ProvideDoubleGuessUsedReceiver(),
                EventBusProvider.ProvideSkipUsedReceiver(),
                EventBusProvider.ProvideRequestRateReceiver(),
                EventBusProvider.ProvideReadyToAnswerEmitter(),
                EventBusProvider.ProvideCorrectGuessEmitter(),
                EventBusProvider.ProvideIncorrectGuessEmitter(),
                EventBusProvider.ProvideRetryGuessEmitter(),
                EventBusProvider.ProvideRateResultEmitter(),
                Scheduler.DefaultSchedulers.TimeBasedOperations);
        }

        public static FeedbackWidgetPresenter For(QuestionFeedbackWidget feedbackWidget)
        {
            return new FeedbackWidgetPresenter(
                feedbackWidget,
                EventBusProvider.ProvideCorrectGuessReceiver(),
                EventBusProvider.ProvideIncorrectGuessReceiver(),
                EventBusProvider.ProvideTimeUpReceiver(),
                EventBusProvider.ProvideRetryGuessReceiver()
            );
        }

        /// <summary>
        /// The timer presenter both receives and emits time-up. The time-up receiver given here is
        /// also passed to the answers and feedback presenters.
        /// </summary>
        public static TimerWidgetPresenter For(TimerWidget timerWidget)
        {
            return new TimerWidgetPresenter(
                timerWidget,
                EventBusProvider.ProvideStartTimerReceiver(),
                EventBusProvider.ProvideTimeUpReceiver(),
                EventBusProvider.ProvideCorrectGuessReceiver(),
                EventBusProvider.ProvideIncorrectGuessReceiver(),
                EventBusProvider.ProvideExtraTimeUsedReceiver(),
                EventBusProvider.ProvideSkipUsedReceiver(),
                EventBusProvider.ProvideTimeUpEmitter(),
                Scheduler.DefaultSchedulers.TimeBasedOperations);
        }

        public static CategoryHeaderWidgetPresenter For(CategoryHeaderWidget categoryHeaderWidget)
        {
            return new CategoryHeaderWidgetPresenter(
                categoryHeaderWidget,
                EventBusProvider.ProvideNewQuestionReceiver(),
                EventBusProvider.ProvideReadyToAnswerReceiver());
        }

        public static CategoryWidgetPresenter For(CategoryWidget categoryWidget)
        {
            return new CategoryWidgetPresenter(
                categoryWidget,
                EventBusProvider.ProvideNewQuestionReceiver(),
                EventBusProvider.ProvideReadyToAnswerReceiver());
        }
        
        /// <summary>
        /// The power-ups presenter emits the bomb, double guess, extra time and skip events that
        /// the answers and timer presenters are given receivers for. It also reads power-up data
        /// through the configuration gateway.
        /// </summary>
        public static PowerUpsWidgetPresenter For(PowerUpsWidget powerUpsWidget)
        {
            return new PowerUpsWidgetPresenter(powerUpsWidget,
                ConfigurationProvider.GetPowerUpsGateway(),
                EventBusProvider.ProvideNewQuestionReceiver(),
                EventBusProvider.ProvideReadyToAnswerReceiver(),
                EventBusProvider.ProvideCorrectGuessReceiver(),
                EventBusProvider.ProvideIncorrectGuessReceiver(),
                EventBusProvider.ProvideTimeUpReceiver(),
                EventBusProvider.ProvideBombUsedEmitter(),
                EventBusProvider.ProvideDoubleGuessUsedEmitter(),
                EventBusProvider.ProvideExtraTimeUsedEmitter(),
                EventBusProvider.ProvideSkipUsedEmitter(),
                EventBusProvider.ProvidePowerUpUseFailedEmitter());
        }
    }
}
