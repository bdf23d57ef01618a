/*
 * Drives a bingo question round between a view, game actions and event streams. When the view
 * raises OnShowQuestion, the presenter subscribes to the correct, incorrect, time-up and skip
 * streams. It then requests an another-chance video, clears buffered guesses and fetches a
 * question, which it pushes to the new-question and timer emitters. Each answer event consumes the
 * current question: a correct one sends guesses and resumes the navigator, while a wrong one or
 * time-up offers another chance after a short wait. All subscriptions share one Disposer, released
 * when the view hides.
 */
using System;
using Garvotor.Sylania.Bingo.Core.Actions;
using Garvotor.Sylania.Bingo.Presentation.Navigators;
using Garvotor.Sylania.Bingo.Shared;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.QuestionDisplay.Core;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;
using Unit = UniRx.Unit;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.Bingo.Presentation
{
    public class BingoQuestionPresenter
    {
        /// <summary>
        /// Emitted to the timer stream each time a question is shown.
        /// </summary>
        const int SecondsToAnswer = 21;
        /// <summary>
        /// Delay before offering another chance, and the time after which sending guesses for a
        /// correct answer shows the loader.
        /// </summary>
        const float SecondsToWaitAfterGuessing = 1.5f;

        private readonly BingoQuestionView view;
        private readonly FindQuestion findQuestion;
        private readonly ConsumeQuestion consumeQuestion;
        private readonly SendGuesses sendGuesses;
        private readonly ClearGuessesBuffer clearGuessesBuffer;
        private readonly BingoNavigator navigator;
        private readonly BingoAnotherChanceGateway anotherChanceGateway;
        private readonly IObserver<NewQuestion> newQuestionEmitter;
        private readonly IObserver<int> startTimerEmitter;
        private readonly IObservable<AnswerOrdinal> correctGuessReceiver;
        private readonly IObservable<IncorrectGuess> incorrectGuessReceiver;
        private readonly IObservable<Unit> timeUpReceiver;
        private readonly IObservable<Unit> skipReceiver;
        private readonly Disposer subscriptions = new Disposer();
        private readonly LoaderView loader;
        private readonly IScheduler rxScheduler;
        /// <summary>
        /// Set by ShowQuestion and read by every guess, time-up and skip handler, so those events
        /// must only arrive after a question has been shown.
        /// </summary>
        private Question currentQuestion;

        public BingoQuestionPresenter(
            BingoQuestionView view,
            FindQuestion findQuestion,
            ConsumeQuestion consumeQuestion,
            SendGuesses sendGuesses,
            ClearGuessesBuffer clearGuessesBuffer,
            BingoAnotherChanceGateway anotherChanceGateway,
            BingoNavigator navigator,
            IObserver<NewQuestion> newQuestionEmitter,
            IObserver<int> startTimerEmitter,
            IObservable<AnswerOrdinal> correctGuessReceiver,
            IObservable<IncorrectGuess> incorrectGuessReceiver,
            IObservable<Unit> timeUpReceiver,
            IObservable<Unit> skipReceiver,
            LoaderView loader,
            IScheduler rxScheduler)
        {
            this.view = view;
            this.findQuestion = findQuestion;
            this.consumeQuestion = consumeQuestion;
            this.sendGuesses = sendGuesses;
            this.clearGuessesBuffer = clearGuessesBuffer;
            this.anotherChanceGateway = anotherChanceGateway;
            this.navigator = navigator;
            this.newQuestionEmitter = newQuestionEmitter;
            this.startTimerEmitter = startTimerEmitter;
            this.correctGuessReceiver = correctGuessReceiver;
            this.incorrectGuessReceiver = incorrectGuessReceiver;
            this.timeUpReceiver = timeUpReceiver;
            this.skipReceiver = skipReceiver;
            this.loader = loader;
            this.rxScheduler = rxScheduler;

            // Handlers on OnShowQuestion run in the order added, so the answer streams are
            // subscribed before the first question is requested and emitted.
            view.OnShowQuestion += _ =>
            {
                ListenEvents();
            };
            
            view.OnHide += StopListeningEvents;

            view.OnShowQuestion += PresentInitialQuestion;
        }

        void ListenEvents()
        {
            correctGuessReceiver
                .Subscribe(CorrectGuess)
               .AddTo(subscriptions);

            incorrectGuessReceiver
                .Subscribe(IncorrectGuess)
               .AddTo(subscriptions);

            timeUpReceiver
                .Subscribe(_ => TimeUp())
               .AddTo(subscriptions);

            skipReceiver
                .Subscribe(_ => SkipQuestion())
               .AddTo(subscriptions);
        }

        /// <summary>
        /// Starts a fresh round by asking the another-chance gateway for a video and emptying the
        /// guesses buffer before the first question is fetched.
        /// </summary>
        void PresentInitialQuestion(Category category)
        {
            anotherChanceGateway.RequestVideo();
            clearGuessesBuffer.Execute();
            FindAndShowNewQuestion(category);
        }

        /// <summary>
        /// Fetches a question with the loader shown; if none is found, the subscription callback
        /// throws. allowPowerups is false only on skip, so a replacement question is shown without
        /// powerups.
        /// </summary>
        void FindAndShowNewQuestion(Category category, bool allowPowerups = true)
        {
            findQuestion.Execute(category)
                .ShowLoading(loader)
                .Subscribe(maybeQuestion =>
                {
                    var _ = maybeQuestion
                        .Do(question =>
                        {
                            ShowQuestion(question, allowPowerups);
                        })
                        .DoWhenAbsent(ThrowNoQuestionsFoundError);
                })
               .AddTo(subscriptions);
        }

        void ShowQuestion(Question question, bool allowPowerups)
        {
            NewQuestion newQuestion = allowPowerups
                ? NewQuestion.WithPowerups(question, GameMode.BINGO)
                : NewQuestion.WithoutPowerups(question, GameMode.BINGO);

            currentQuestion = question;

            newQuestionEmitter.OnNext(newQuestion);
            startTimerEmitter.OnNext(SecondsToAnswer);
        }

        /// <summary>
        /// Records the chosen answer's index and resets the another-chance price. It then sends the
        /// buffered guesses before resuming the navigator after a correct answer.
        /// </summary>
        void CorrectGuess(AnswerOrdinal guess)
        {
            ConsumeCurrentQuestion(guess.ToIndex());
            anotherChanceGateway.ResetPrice();
            SendGuesses(navigator.ResumeAfterCorrectAnswer());
        }

        void IncorrectGuess(IncorrectGuess incorrectGuess)
        {
            ConsumeCurrentQuestion(incorrectGuess.Guess.ToIndex());
            PresentAnotherChance()
                .Subscribe()
                .AddTo(subscriptions);
        }

        void TimeUp()
        {
            // A time-up is consumed with -1 as the guess, the same value SkipQuestion passes, and
            // is then handled like a wrong answer.
            const int timeUp = -1;

            ConsumeCurrentQuestion(timeUp);
            PresentAnotherChance()
                .Subscribe()
                .AddTo(subscriptions);
        }

        /// <summary>
        /// Consumes the current question with -1 and immediately fetches another in the same
        /// category without powerups; no another-chance offer is made.
        /// </summary>
        void SkipQuestion()
        {
            const int anyOption = -1;
            ConsumeCurrentQuestion(anyOption);

            FindAndShowNewQuestion(currentQuestion.Category, false);
        }

        /// <summary>
        /// Offers another chance after a 1.5 second wait. If accepted, ProceedIfAccepted shows a
        /// new question and the Where filter ends this chain. If declined, the price is reset,
        /// guesses are sent with the loader shown, and the navigator resumes after the incorrect
        /// answer.
        /// </summary>
        IObservable<Unit> PresentAnotherChance()
        {
            return Wait(SecondsToWaitAfterGuessing)
                .SelectMany(_ => anotherChanceGateway.PresentAnotherChance())
               .Do(ProceedIfAccepted)
               .Where(accepted => !accepted)
               .Do(_ => anotherChanceGateway.ResetPrice())
               .SelectMany(_ => sendGuesses.Execute().ShowLoading(loader))
               .SelectMany(_ => navigator.ResumeAfterIncorrectAnswer());
        }

        /// <summary>
        /// Sends buffered guesses and shows the loader only if sending outlasts the 1.5 second
        /// wait. Once sending emits, it subscribes to onFinish.
        /// </summary>
        void SendGuesses(IObservable<Unit> onFinish)
        {
            sendGuesses.Execute()
                .ShowLoadingIfTakesLongerThan(Wait(SecondsToWaitAfterGuessing), UniRx.Tuple.Create, loader)
                .SelectMany(_ => onFinish)
                .Subscribe()
                .AddTo(subscriptions);
        }

        void ProceedIfAccepted(bool accepted)
        {
            if (accepted)
            {
                FindAndShowNewQuestion(currentQuestion.Category);
            }
        }

        /// <summary>
        /// Reports the current question's id and category with the guess index, where -1 stands for
        /// time-up and skip.
        /// </summary>
        void ConsumeCurrentQuestion(int guess)
        {
            consumeQuestion.Execute(currentQuestion.Id, currentQuestion.Category, guess);
        }

        void StopListeningEvents()
        {
            subscriptions.Dispose();
        }

        static void ThrowNoQuestionsFoundError()
        {
            throw new Exception("No questions found");
        }

        /// <summary>
        /// With the immediate scheduler the wait emits at once, so the flow continues
        /// synchronously; any other scheduler gets a real timer.
        /// </summary>
        private IObservable<Unit> Wait(float seconds)
        {
            if(rxScheduler == UniRx.Scheduler.Immediate)
            {
                return Observable.ReturnUnit();
            }
            else
            {
                return Observable.Timer(TimeSpan.FromSeconds(seconds), rxScheduler)
                    .AsUnitObservable();
            }
        }
    }
}
