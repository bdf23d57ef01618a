/*
 * Runs the countdown clock on the timer widget from game-flow streams and reports when time runs
 * out. While the widget is shown, a start value in seconds starts the clock one frame later, or at
 * once under Scheduler.Immediate. Time up, either kind of guess, or a skip stops the clock, and
 * extra time restarts it from the last start value. When the clock expires, the widget calls
 * TimeUp, which emits on the time-up observer. Hiding disposes every subscription.
 */
using Garvotor.Sylania.QuestionDisplay.Core;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.QuestionDisplay.Presentation.Widgets
{
    public class TimerWidgetPresenter
    {
        private readonly TimerWidget widget;
        private readonly IObservable<int> startTimerReceiver;
        private readonly IObservable<Unit> timeUpReceiver;
        private readonly IObservable<AnswerOrdinal> correctGuessReceiver;
        private readonly IObservable<IncorrectGuess> incorrectGuessReceiver;
        private readonly IObservable<Unit> extraTimeUsedReceiver;
        private readonly IObservable<Unit> skipUsedReceiver;
        private readonly IObserver<Unit> timeUpEmitter;
        private readonly IScheduler rxScheduler;

        private readonly Disposer subscriptions = Disposer.Create();
        
        /// <summary>
        /// Last start value, reused by ResetTimer; it is 0 until the first start.
        /// </summary>
        private int timerSeconds;

        public TimerWidgetPresenter(TimerWidget widget, IObservable<int> startTimerReceiver,
            IObservable<Unit> timeUpReceiver, IObservable<AnswerOrdinal> correctGuessReceiver,
            IObservable<IncorrectGuess> incorrectGuessReceiver, IObservable<Unit> extraTimeUsedReceiver,
            IObservable<Unit> skipUsedReceiver, IObserver<Unit> timeUpEmitter, IScheduler rxScheduler)
        {
            this.widget = widget;
            this.startTimerReceiver = startTimerReceiver;
            this.timeUpReceiver = timeUpReceiver;
            this.correctGuessReceiver = correctGuessReceiver;
            this.incorrectGuessReceiver = incorrectGuessReceiver;
            this.extraTimeUsedReceiver = extraTimeUsedReceiver;
            this.skipUsedReceiver = skipUsedReceiver;
            this.timeUpEmitter = timeUpEmitter;
            this.rxScheduler = rxScheduler;

            widget.OnShow += ListenEvents;
            widget.OnHide += StopListeningEvents;
            widget.OnShow += ResetWidgetState;
        }

        private void ListenEvents()
        {
            // Under Scheduler.Immediate the start is handled synchronously; otherwise it is pushed
            // back by one frame.
            if (rxScheduler == Scheduler.Immediate)
                startTimerReceiver.Subscribe(StartTimer).AddTo(subscriptions);
            else
                startTimerReceiver.DelayFrame(1).Subscribe(StartTimer).AddTo(subscriptions);

            timeUpReceiver.Subscribe(_ => StopTimer()).AddTo(subscriptions);
            correctGuessReceiver.Subscribe(_ => StopTimer()).AddTo(subscriptions);
            incorrectGuessReceiver.Subscribe(_ => StopTimer()).AddTo(subscriptions);
            // Extra time restarts the full duration: a 20-second clock used with 5 seconds left
            // starts again from 20, not 25.
            extraTimeUsedReceiver.Subscribe(_ => ResetTimer()).AddTo(subscriptions);
            skipUsedReceiver.Subscribe(_ => StopTimer()).AddTo(subscriptions);
        }

        private void ResetWidgetState()
        {
            widget.Clear();
        }

        private void StartTimer(int seconds)
        {
            timerSeconds = seconds;
            // The widget receives the duration, the TimeUp callback and the subscriptions
            // disposer, and StartClock then runs the clock.
            widget.SetUpClock(seconds, TimeUp, subscriptions);
            widget.StartClock();
        }

        private void ResetTimer()
        {
            StartTimer(timerSeconds);
        }

        private void StopTimer()
        {
            widget.StopClock();
        }

        private void TimeUp()
        {
            timeUpEmitter.OnNext(Unit.Default);
        }

        private void StopListeningEvents()
        {
            subscriptions.Dispose();
        }
    }
}
