/*
 * Event bus for the question display flow, built from fourteen static UniRx Subjects. Each event
 * has a pair of accessors that return the same Subject. The emitting side gets it typed as
 * IObserver and the listening side as IObservable. The Subjects are hot and keep no history, so a
 * listener sees only values sent after it subscribes. The Subjects are static and never replaced,
 * so an OnCompleted or OnError sent through any emitter ends that stream for every current and
 * later subscriber.
 */
using Garvotor.Sylania.QuestionDisplay.Core;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.QuestionDisplay.Infrastructure.Providers
{
    public static class EventBusProvider
    {
        /// <summary>
        /// Carries each question to be shown, with its mode and power-up flag; because it is
        /// static, every consumer in the process shares it.
        /// </summary>
        private static readonly Subject<NewQuestion> newQuestion =
            new Subject<NewQuestion>();

        private static readonly Subject<Unit> readyToAnswer =
            new Subject<Unit>();

        /// <summary>
        /// Correct and retry guesses carry only the ordinal, while incorrect guesses carry an
        /// IncorrectGuess holding both the pick and the right answer.
        /// </summary>
        private static readonly Subject<AnswerOrdinal> correctGuess =
            new Subject<AnswerOrdinal>();

        private static readonly Subject<IncorrectGuess> incorrectGuess =
            new Subject<IncorrectGuess>();

        private static readonly Subject<AnswerOrdinal> retryGuess =
            new Subject<AnswerOrdinal>();

        /// <summary>
        /// The int payload passes through unchanged; its meaning is settled between emitters and
        /// listeners.
        /// </summary>
        private static readonly Subject<int> startTimer =
            new Subject<int>();

        private static readonly Subject<Unit> timeUp =
            new Subject<Unit>();

        /// <summary>
        /// Bomb use carries its BombedAnswers, while the other power-up events carry only Unit, so
        /// their listeners learn that the use happened and nothing more.
        /// </summary>
        private static readonly Subject<BombedAnswers> bombUsed =
            new Subject<BombedAnswers>();

        private static readonly Subject<Unit> doubleGuessUsed =
            new Subject<Unit>();

        private static readonly Subject<Unit> extraTimeUsed =
            new Subject<Unit>();

        private static readonly Subject<Unit> skipUsed =
            new Subject<Unit>();

        private static readonly Subject<Unit> powerUpUseFailed =
            new Subject<Unit>();

        private static readonly Subject<Unit> requestRate =
            new Subject<Unit>();

        private static readonly Subject<RateResult> rateResult =
            new Subject<RateResult>();


        /// <summary>
        /// OnNext on this observer delivers synchronously, on the calling thread, to every
        /// subscriber of ProvideNewQuestionReceiver.
        /// </summary>
        public static IObserver<NewQuestion> ProvideNewQuestionEmitter()
        {
            return newQuestion;
        }

        public static IObservable<NewQuestion> ProvideNewQuestionReceiver()
        {
            return newQuestion;
        }

        public static IObserver<Unit> ProvideReadyToAnswerEmitter()
        {
            return readyToAnswer;
        }

        public static IObservable<Unit> ProvideReadyToAnswerReceiver()
        {
            return readyToAnswer;
        }

        public static IObserver<AnswerOrdinal> ProvideCorrectGuessEmitter()
        {
            return correctGuess;
        }

        /// <summary>
        /// A receiver subscribed after a guess was sent never sees that guess.
        /// </summary>
        public static IObservable<AnswerOrdinal> ProvideCorrectGuessReceiver()
        {
            return correctGuess;
        }

        public static IObserver<IncorrectGuess> ProvideIncorrectGuessEmitter()
        {
            return incorrectGuess;
        }

        public static IObservable<IncorrectGuess> ProvideIncorrectGuessReceiver()
        {
            return incorrectGuess;
        }

        public static IObserver<AnswerOrdinal> ProvideRetryGuessEmitter()
        {
            return retryGuess;
        }

        public static IObservable<AnswerOrdinal> ProvideRetryGuessReceiver()
        {
            return retryGuess;
        }

        public static IObserver<int> ProvideStartTimerEmitter()
        {
            return startTimer;
        }

        public static IObservable<int> ProvideStartTimerReceiver()
        {
            return startTimer;
        }

        public static IObserver<Unit> ProvideTimeUpEmitter()
        {
            return timeUp;
        }

        public static IObservable<Unit> ProvideTimeUpReceiver()
        {
            return timeUp;
        }

        public static IObserver<BombedAnswers> ProvideBombUsedEmitter()
        {
            return bombUsed;
        }

        public static IObservable<BombedAnswers> ProvideBombUsedReceiver()
        {
            return bombUsed;
        }

        public static IObserver<Unit> ProvideDoubleGuessUsedEmitter()
        {
            return doubleGuessUsed;
        }

        public static IObservable<Unit> ProvideDoubleGuessUsedReceiver()
        {
            return doubleGuessUsed;
        }

        public static IObserver<Unit> ProvideExtraTimeUsedEmitter()
        {
            return extraTimeUsed;
        }

        public static IObservable<Unit> ProvideExtraTimeUsedReceiver()
        {
            return extraTimeUsed;
        }

        public static IObserver<Unit> ProvideSkipUsedEmitter()
        {
            return skipUsed;
        }

        public static IObservable<Unit> ProvideSkipUsedReceiver()
        {
            return skipUsed;
        }

        public static IObserver<Unit> ProvidePowerUpUseFailedEmitter()
        {
            return powerUpUseFailed;
        }

        public static IObservable<Unit> ProvidePowerUpUseFailedReceiver()
        {
            return powerUpUseFailed;
        }

        public static IObserver<Unit> ProvideRequestRateEmitter()
        {
            return requestRate;
        }

        public static IObservable<Unit> ProvideRequestRateReceiver()
        {
            return requestRate;
        }

        public static IObserver<RateResult> ProvideRateResultEmitter()
        {
            return rateResult;
        }

        /// <summary>
        /// As with every receiver here, the static Subject holds a reference to each subscriber
        /// until that subscription is disposed.
        /// </summary>
        public static IObservable<RateResult> ProvideRateResultReceiver()
        {
            return rateResult;
        }

      
    }
}
