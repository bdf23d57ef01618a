/*
 * Drives the four answer buttons for one question at a time. It fills them when a new question
 * arrives, judges each guess against the correct answer, and reports the outcome on the event bus.
 * Bus subscriptions open when the widget is shown and are disposed when it is hidden. Show also
 * runs Present, which clears the shared question, double-guess and skip state. A new question
 * flows through an animation, then answer setup, then button reset, then a ready-to-answer event.
 * Power-up and time-up events change the flags and interactability that later guesses depend on.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.QuestionDisplay.Core;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.QuestionDisplay.Presentation.Widgets
{
    public class AnswersWidgetPresenter
    {
        private readonly AnswersWidget widget;
        private readonly IObservable<NewQuestion> newQuestionReceiver;
        private readonly IObservable<Unit> timeUpReceiver;
        private readonly IObservable<BombedAnswers> bombUsedReceiver;
        private readonly IObservable<Unit> doubleGuessUsedReceiver;
        private readonly IObservable<Unit> skipUsedReceiver;
        private readonly IObservable<Unit> requestRateReceiver;
        private readonly IObserver<Unit> readyToAnswerEmitter;
        private readonly IObserver<AnswerOrdinal> correctGuessEmitter;
        private readonly IObserver<IncorrectGuess> incorrectGuessEmitter;
        private readonly IObserver<AnswerOrdinal> retryGuessEmitter;
        private readonly IScheduler rxScheduler;

        /// <summary>
        /// Holds both the bus subscriptions and each per-question reveal pipeline, so hiding the
        /// widget also cancels a reveal still in progress.
        /// </summary>
        private readonly Disposer subscriptions = Disposer.Create();
        /// <summary>
        /// Is Nothing until the first question arrives after a show. ShowQuestion uses this to
        /// choose between the flip animation and an end-of-frame wait. Guess reads Value directly,
        /// so guesses presuppose a question has arrived.
        /// </summary>
        private Maybe<Question> currentQuestion;
        /// <summary>
        /// Set only by the double-guess power-up and turns the next wrong guess into a retry. Any
        /// guess outcome, time-up, skip or show clears it, so it covers one wrong guess only.
        /// </summary>
        private bool isUsingDoubleGuess;
        /// <summary>
        /// Passed to PlayFlip for the question that follows a skip, and cleared once that flip's
        /// pipeline runs.
        /// </summary>
        private bool justUsedSkip;

        public AnswersWidgetPresenter(AnswersWidget widget, IObservable<NewQuestion> newQuestionReceiver,
            IObservable<Unit> timeUpReceiver, IObservable<BombedAnswers> bombUsedReceiver,
            IObservable<Unit> doubleGuessUsedReceiver, IObservable<Unit> skipUsedReceiver,
            IObservable<Unit> requestRateReceiver, IObserver<Unit> readyToAnswerEmitter,
            IObserver<AnswerOrdinal> correctGuessEmitter, IObserver<IncorrectGuess> incorrectGuessEmitter,
            IObserver<AnswerOrdinal> retryGuessEmitter, IObserver<RateResult> rateResultEmitter,
            IScheduler rxScheduler)
        {
            this.widget = widget;
            this.newQuestionReceiver = newQuestionReceiver;
            this.timeUpReceiver = timeUpReceiver;
            this.bombUsedReceiver = bombUsedReceiver;
            this.doubleGuessUsedReceiver = doubleGuessUsedReceiver;
            this.skipUsedReceiver = skipUsedReceiver;
            this.requestRateReceiver = requestRateReceiver;
            this.readyToAnswerEmitter = readyToAnswerEmitter;
            this.correctGuessEmitter = correctGuessEmitter;
            this.incorrectGuessEmitter = incorrectGuessEmitter;
            this.retryGuessEmitter = retryGuessEmitter;
            this.rxScheduler = rxScheduler;

            // Handlers on the same event run in the order they were added, so ListenEvents
            // subscribes before Present resets the state.
            widget.OnShow += ListenEvents;
            widget.OnHide += StopListeningEvents;
            widget.OnShow += Present;
            widget.OnGuess += Guess;
            // Ratings need no presenter state, so they are forwarded straight to the emitter,
            // which is not stored.
            widget.OnRate += rateResultEmitter.OnNext;
        }

        private void ListenEvents()
        {
            newQuestionReceiver.Subscribe(newQuestion => ShowQuestion(newQuestion.Question)).AddTo(subscriptions);
            timeUpReceiver.Subscribe(_ => TimeUp()).AddTo(subscriptions);
            requestRateReceiver.Subscribe(_ => TransitionToRate()).AddTo(subscriptions);
            bombUsedReceiver.Subscribe(Bomb).AddTo(subscriptions);
            doubleGuessUsedReceiver.Subscribe(_ => DoubleGuess()).AddTo(subscriptions);
            skipUsedReceiver.Subscribe(_ => Skip()).AddTo(subscriptions);
        }

        private void Present()
        {
            isUsingDoubleGuess = false;
            justUsedSkip = false;
            currentQuestion = Maybe<Question>.Nothing;
            ResetWidgetState();
        }

        private void ResetWidgetState()
        {
            // Four blank slots keep the buttons empty until a question arrives.
            // AnswerOrdinal.First is a placeholder correct answer.
            widget.SetAnswers(new List<string>
            {
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty
            }, AnswerOrdinal.First);
            ResetAnswerButtons();
        }

        private void ShowQuestion(Question question)
        {
            // The choice is made from the previous question. On the first question after a show,
            // currentQuestion is Nothing, so the code waits for the end of frame; later questions
            // play the flip instead. Only after that step completes are the answers set, the
            // buttons re-enabled and ready-to-answer emitted. With Scheduler.Immediate the whole
            // chain runs before the next line stores the new question.
            currentQuestion.SelectOrElse(_ => widget.PlayFlip(justUsedSkip), WaitForEndOfFrame).Do(_ => justUsedSkip = false)
                .Do(_ => widget.SetAnswers(question.Answers, question.CorrectAnswer))
                .Do(_ => ResetAnswerButtons())
                .Do(_ => readyToAnswerEmitter.OnNext(Unit.Default))
                .Subscribe().AddTo(subscriptions);
            currentQuestion = question.ToMaybe();
            widget.PlayInitialSound();
        }

        private void Guess(AnswerOrdinal guess)
        {
            // A correct answer always wins, even under double guess. Example: the correct answer
            // is Third and the player guesses First with double guess active. That is a retry,
            // First is marked wrong, and the flag clears, so a second wrong guess becomes an
            // incorrect guess.
            if (currentQuestion.Value.CorrectAnswer == guess)
            {
                CorrectGuess(guess);
            }
            else if (isUsingDoubleGuess)
            {
                RetryGuess(guess);
            }
            else
            {
                IncorrectGuess(guess, currentQuestion.Value.CorrectAnswer);
            }
        }

        private void CorrectGuess(AnswerOrdinal guess)
        {
            isUsingDoubleGuess = false;
            widget.SetAnswerCorrect(guess);
            StopInteractability();
            correctGuessEmitter.OnNext(guess);
        }

        private void IncorrectGuess(AnswerOrdinal guess, AnswerOrdinal correctAnswer)
        {
            // Marks the correct answer as well as the wrong pick, so the player sees both.
            isUsingDoubleGuess = false;
            widget.SetAnswerCorrect(correctAnswer);
            widget.SetAnswerIncorrect(guess);
            StopInteractability();
            incorrectGuessEmitter.OnNext(new IncorrectGuess(guess, correctAnswer));
        }

        private void TimeUp()
        {
            isUsingDoubleGuess = false;
            StopInteractability();
        }

        /// <summary>
        /// A bomb always marks exactly two answers, taken from the First and Second fields of
        /// BombedAnswers.
        /// </summary>
        private void Bomb(BombedAnswers bombedAnswers)
        {
            widget.SetBomb(bombedAnswers.First);
            widget.SetBomb(bombedAnswers.Second);
        }

        private void DoubleGuess()
        {
            isUsingDoubleGuess = true;
            widget.ShowDoubleGuessAnimation();
        }

        private void Skip()
        {
            isUsingDoubleGuess = false;
            justUsedSkip = true;
            StopInteractability();
        }

        /// <summary>
        /// Unlike the other outcomes, the buttons stay interactable here so the player can guess
        /// again.
        /// </summary>
        private void RetryGuess(AnswerOrdinal guess)
        {
            widget.ShowWrongGuessAnimation();
            widget.SetAnswerIncorrect(guess);
            isUsingDoubleGuess = false;
            retryGuessEmitter.OnNext(guess);
        }

        private void TransitionToRate()
        {
            widget.TransitionToRate();
        }

        /// <summary>
        /// Also closes the double-guess animation, because every path that ends answering must drop
        /// that indicator.
        /// </summary>
        private void StopInteractability()
        {
            widget.SetButtonsInteractable(false);
            widget.CloseDoubleGuessAnimation();
        }

        private void ResetAnswerButtons()
        {
            widget.SetAnswerEnabled(AnswerOrdinal.First);
            widget.SetAnswerEnabled(AnswerOrdinal.Second);
            widget.SetAnswerEnabled(AnswerOrdinal.Third);
            widget.SetAnswerEnabled(AnswerOrdinal.Fourth);
        }

        private void StopListeningEvents()
        {
            subscriptions.Dispose();
        }

        /// <summary>
        /// Scheduler.Immediate yields a synchronous unit. Otherwise the code waits for the next end
        /// of frame and then completes after one value.
        /// </summary>
        private IObservable<Unit> WaitForEndOfFrame()
        {
            return rxScheduler == Scheduler.Immediate
                ? Observable.ReturnUnit()
                : Observable.EveryEndOfFrame().First().AsUnitObservable();
        }
    }
}
