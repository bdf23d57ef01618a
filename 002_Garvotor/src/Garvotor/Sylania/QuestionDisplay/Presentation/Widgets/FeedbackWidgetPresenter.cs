/*
 * Shows a feedback message for each guess outcome, identified by text identifiers. Correct and
 * incorrect guesses draw a random identifier from fixed lists, while time-up and retry always use
 * one fixed identifier each. Bus subscriptions and running feedback animations share one Disposer,
 * so hiding the widget stops both. The presenter keeps no per-question state and does nothing on
 * show beyond subscribing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.QuestionDisplay.Core;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.QuestionDisplay.Presentation.Widgets
{
    public class FeedbackWidgetPresenter
    {
        private readonly QuestionFeedbackWidget widget;
        private readonly IObservable<AnswerOrdinal> correctGuessReceiver;
        private readonly IObservable<IncorrectGuess> incorrectGuessReceiver;
        private readonly IObservable<Unit> timeUpReceiver;
        private readonly IObservable<AnswerOrdinal> retryGuessReceiver;

        /// <summary>
        /// Collects each feedback observable's subscription alongside the bus ones, so hiding also
        /// cancels any feedback still playing.
        /// </summary>
        private readonly Disposer subscriptions = Disposer.Create();

        public FeedbackWidgetPresenter(QuestionFeedbackWidget widget, IObservable<AnswerOrdinal> correctGuessReceiver,
            IObservable<IncorrectGuess> incorrectGuessReceiver, IObservable<Unit> timeUpReceiver,
            IObservable<AnswerOrdinal> retryGuessReceiver)
        {
            this.widget = widget;
            this.correctGuessReceiver = correctGuessReceiver;
            this.incorrectGuessReceiver = incorrectGuessReceiver;
            this.timeUpReceiver = timeUpReceiver;
            this.retryGuessReceiver = retryGuessReceiver;

            widget.OnShow += ListenEvents;
            widget.OnHide += StopListeningEvents;
        }

        private void ListenEvents()
        {
            correctGuessReceiver.Subscribe(_ => PlayCorrectFeedback()).AddTo(subscriptions);
            incorrectGuessReceiver.Subscribe(_ => PlayIncorrectFeedback()).AddTo(subscriptions);
            timeUpReceiver.Subscribe(_ => PlayTimeUp()).AddTo(subscriptions);
            retryGuessReceiver.Subscribe(_ => PlaySecondChanceFeedback()).AddTo(subscriptions);
        }

        /// <summary>
        /// The widget returns an observable. Subscribing starts it, and storing the subscription
        /// lets hide dispose it.
        /// </summary>
        private void PlayCorrectFeedback()
        {
            widget.ShowCorrectFeedback(GuessFeedback.GetCorrect())
                .Subscribe()
                .AddTo(subscriptions);
        }

        private void PlayIncorrectFeedback()
        {
            widget.ShowIncorrectFeedback(GuessFeedback.GetIncorrect())
                .Subscribe()
                .AddTo(subscriptions);
        }

        private void PlayTimeUp()
        {
            // Time-up has no random variants and always shows this one identifier.
            widget.ShowTimeUpFeedback("TID_time_up")
                .Subscribe()
                .AddTo(subscriptions);
        }

        private void PlaySecondChanceFeedback()
        {
            widget.ShowSecondChanceFeedback("TID_try_again")
                .Subscribe()
                .AddTo(subscriptions);
        }

        private void StopListeningEvents()
        {
            subscriptions.Dispose();
        }
        
        /// <summary>
        /// Chooses feedback identifiers at random for correct and incorrect guesses.
        /// </summary>
        private static class GuessFeedback
        {
            /// <summary>
            /// A single Random created once for the type, so successive picks continue one sequence
            /// instead of reseeding on every call.
            /// </summary>
            private static readonly Random random = new Random();

            /// <summary>
            /// Nine variants, each picked with probability one in nine.
            /// </summary>
            private static readonly List<string> correctFeedbacks = new List<string>
            {
                "TID_answer_correct_001",
                "TID_answer_correct_002",
                "TID_answer_correct_003",
                "TID_answer_correct_004",
                "TID_answer_correct_005",
                "TID_answer_correct_006",
                "TID_answer_correct_007",
                "TID_answer_correct_008",
                "TID_answer_correct_009"
            };

            /// <summary>
            /// Three variants, each picked with probability one in three.
            /// </summary>
            private static readonly List<string> incorrectFeedbacks = new List<string>
            {
                "TID_answer_incorrect_001",
                "TID_answer_incorrect_002",
                "TID_answer_incorrect_003"
            };

            public static string GetCorrect()
            {
                return GetRandomFeedback(correctFeedbacks);
            }

            public static string GetIncorrect()
            {
                return GetRandomFeedback(incorrectFeedbacks);
            }

            private static string GetRandomFeedback(ICollection<string> feedbacks)
            {
                // Next(n) returns 0 through n - 1. With the three incorrect identifiers, the index
                // is 0, 1 or 2, which are always valid positions.
                return feedbacks.ElementAt(random.Next(feedbacks.Count));
            }
        }
    }
}
