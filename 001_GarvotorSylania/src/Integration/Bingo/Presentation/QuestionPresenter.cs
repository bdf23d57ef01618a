/*
 * Runs one bingo question on the shared question screen. Present wires the view's guess and
 * time-up events, requests the another-chance video, clears the guesses buffer and looks up a
 * question for the tile's category. Every answer or time-up is recorded through ConsumeQuestion. A
 * right answer resets the another-chance price, sends the buffered guesses and resumes the card,
 * while a wrong answer or time-up offers another chance. Hide unhooks the events and disposes
 * every stream this presenter started.
 */
using System;
using Garvotor.Sylania.Bingo.Core;
using Garvotor.Sylania.Bingo.Core.Actions;
using Garvotor.Sylania.Bingo.Presentation.Navigators;
using Garvotor.Sylania.Bingo.Shared;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.QuestionDisplayOld.Presentation;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using Garvotor.Utilities.Rx;
using UniRx;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.Integration.Bingo.Presentation
{
    /// <summary>
    /// Asks a bingo tile's question on the game's shared question screen: each answer is kept in the
    /// guesses buffer, a wrong answer or time up is offered another chance, and the guesses are sent
    /// before the card resumes. The power-ups Context passes are not offered on bingo questions here.
    /// </summary>
    public class QuestionPresenter : Hideable
    {
        /// <summary>
        /// Seconds the view's timer runs for each question.
        /// </summary>
        private const int SecondsToAnswer = 21;
        /// <summary>
        /// Sent in place of an answer ordinal when time runs out.
        /// </summary>
        private const int NoGuess = -1;

        private readonly QuestionView view;
        private readonly FindQuestion findQuestion;
        private readonly ClearGuessesBuffer clearGuessesBuffer;
        private readonly SendGuesses sendGuesses;
        private readonly ConsumeQuestion consumeQuestion;
        private readonly BingoNavigator navigator;
        private readonly BingoAnotherChanceGateway anotherChance;
        private readonly LoaderView loader;
        /// <summary>
        /// Hide disposes this, so no feedback chain still running can resume the card after the
        /// screen is gone.
        /// </summary>
        private readonly Disposer subscriptions = new Disposer();
        /// <summary>
        /// Guess and TimeUp read this field, so they rely on a question having been shown first.
        /// </summary>
        private Question currentQuestion;

        public QuestionPresenter(QuestionView view, BingoPowerUpsGateway powerUps,
            PowerUpsWidgetPresenterFactory powerUpsWidgetPresenterFactory, FindQuestion findQuestion,
            ClearGuessesBuffer clearGuessesBuffer, SendGuesses sendGuesses, ConsumeQuestion consumeQuestion,
            BingoNavigator navigator, BingoAnotherChanceGateway anotherChance, BackgroundSpinnerLoaderView loader)
        {
            this.view = view;
            this.findQuestion = findQuestion;
            this.clearGuessesBuffer = clearGuessesBuffer;
            this.sendGuesses = sendGuesses;
            this.consumeQuestion = consumeQuestion;
            this.navigator = navigator;
            this.anotherChance = anotherChance;
            this.loader = loader;
        }

        public void Present(BingoCategory category)
        {
            // Removing the handlers before adding them keeps one handler per event if Present runs
            // again without Hide; otherwise each guess would be handled twice.
            view.OnGuess -= Guess;
            view.OnTimeUp -= TimeUp;
            view.OnGuess += Guess;
            view.OnTimeUp += TimeUp;
            anotherChance.RequestVideo();
            clearGuessesBuffer.Execute();
            // The category is matched by enum name, so Enum.Parse throws if a bingo category has
            // no shared Category of the same name.
            FindAndShowQuestion((Category) Enum.Parse(typeof(Category), category.ToString()));
        }

        public void Hide()
        {
            view.OnGuess -= Guess;
            view.OnTimeUp -= TimeUp;
            view.Hide();
            subscriptions.Dispose();
        }

        public Type GetViewType()
        {
            return view.GetType();
        }

        private void FindAndShowQuestion(Category category)
        {
            findQuestion.Execute(category)
                .ShowLoading(loader)
                .Subscribe(maybeQuestion =>
                {
                    // An empty lookup throws instead of leaving the screen without a question.
                    if (!maybeQuestion.HasValue)
                    {
                        throw new Exception("No questions found");
                    }

                    ShowQuestion(maybeQuestion.Value);
                })
                .AddTo(subscriptions);
        }

        private void ShowQuestion(Question question)
        {
            currentQuestion = question;
            view.FillQuestionData(question, SecondsToAnswer, GameMode.BINGO);
            view.SetCategoryTitle(question.Category);
            view.Show();
            view.ShowInitialQuestion();
        }

        private void Guess(AnswerOrdinal guess)
        {
            // The guess is recorded before it is judged, so right and wrong answers are both
            // consumed.
            consumeQuestion.Execute(currentQuestion.Id, currentQuestion.Category, (int) guess);
            if (currentQuestion.IsCorrect(guess))
            {
                // The steps run in order: feedback, price reset, guesses sent behind the loader,
                // then the card resumes once sending emits.
                view.ShowCorrectFeedback(currentQuestion.CorrectAnswer)
                    .Do(_ => anotherChance.ResetPrice())
                    .SelectMany(_ => sendGuesses.Execute().ShowLoading(loader))
                    .SelectMany(_ => navigator.ResumeAfterCorrectAnswer())
                    .Subscribe()
                    .AddTo(subscriptions);
                return;
            }

            OfferAnotherChance(view.ShowIncorrectFeedback(currentQuestion.CorrectAnswer, guess));
        }

        private void TimeUp()
        {
            consumeQuestion.Execute(currentQuestion.Id, currentQuestion.Category, NoGuess);
            OfferAnotherChance(view.ShowTimeUpFeedback());
        }

        private void OfferAnotherChance(IObservable<Unit> feedback)
        {
            // Accepting starts a new lookup in the missed question's category and stops this chain
            // at the Where, so the guesses are not sent yet. Declining resets the price, sends the
            // guesses and resumes after an incorrect answer.
            feedback
                .SelectMany(_ => anotherChance.PresentAnotherChance())
                .Do(accepted =>
                {
                    if (accepted)
                    {
                        FindAndShowQuestion(currentQuestion.Category);
                    }
                })
                .Where(accepted => !accepted)
                .Do(_ => anotherChance.ResetPrice())
                .SelectMany(_ => sendGuesses.Execute().ShowLoading(loader))
                .SelectMany(_ => navigator.ResumeAfterIncorrectAnswer())
                .Subscribe()
                .AddTo(subscriptions);
        }
    }
}
