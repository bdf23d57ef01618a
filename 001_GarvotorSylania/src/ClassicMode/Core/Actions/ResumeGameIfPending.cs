/*
 * Resumes a turn the app left with unsent guesses. Execute looks up the pending game and, only if
 * it has pending guesses, fetches that game from the server; when the game is playable,
 * RestoreQuestions rebuilds the pending game so every guess carries its question again, taken from
 * the current step. Without pending guesses the result is an empty observable that completes at
 * once.
 */
using System;
using System.Linq;
using Functional.Maybe;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.Core.Domain.Services;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.ClassicMode.Core.Actions
{
    /// <summary>
    /// When the app stopped in the middle of a turn, the guesses of that turn are still pending:
    /// this fetches that game again and gives each pending guess its question back from the
    /// current step, so the turn can go on. With nothing pending it completes without a value.
    /// </summary>
    public class ResumeGameIfPending
    {
        private readonly PendingGameRepository pendingGameRepository;
        private readonly ClassicModeGateway classicModeGateway;
        private readonly StepQuestionFinder stepQuestionFinder;
        private readonly IObserver<Exception> errorPublisher;
        private readonly ClassicModeFeatureChecker featureChecker;

        protected ResumeGameIfPending()
        {
        }

        public ResumeGameIfPending(PendingGameRepository pendingGameRepository, ClassicModeGateway classicModeGateway,
            StepQuestionFinder stepQuestionFinder, IObserver<Exception> errorPublisher,
            ClassicModeFeatureChecker featureChecker)
        {
            this.pendingGameRepository = pendingGameRepository;
            this.classicModeGateway = classicModeGateway;
            this.stepQuestionFinder = stepQuestionFinder;
            this.errorPublisher = errorPublisher;
            this.featureChecker = featureChecker;
        }

        public virtual IObservable<GameInMyTurn> Execute()
        {
            // Where turns a pending game without pending guesses into no value, so both cases take
            // the empty path below.
            var pendingGame = pendingGameRepository.Find().Where(game => game.HasPendingGuesses());
            if (!pendingGame.HasValue)
            {
                return Observable.Empty<GameInMyTurn>();
            }

            var game = pendingGame.Value;
            return classicModeGateway.GetGameInMyTurn(game.GameId, featureChecker.IsImageQuestionsEnabled())
                .Do(gameInMyTurn => gameInMyTurn.IfPlayable((state, step) => RestoreQuestions(game, step)))
                .PublishError(errorPublisher);
        }

        private void RestoreQuestions(PendingGame game, Step currentStep)
        {
            // Guesses that still hold their question are kept as they are; the others get the
            // question the finder picks from the current step for that guess.
            var guesses = game.Guesses.Select(guess => guess.Question != null
                ? guess
                : WithQuestion(guess, stepQuestionFinder.FindQuestionOrDefault(currentStep, guess))).ToList();
            // ToList above has already built every guess, so the repository can be cleared and
            // started again for the same game id before the guesses are added back in their
            // original order.
            pendingGameRepository.Clear();
            pendingGameRepository.Start(game.GameId);
            guesses.ForEach(pendingGameRepository.AddPlayerGuess);
        }

        private static PlayerGuess WithQuestion(PlayerGuess guess, Questions.Core.Domain.Question question)
        {
            // Keeps the guess's kind: a time-up guess is rebuilt as time-up, any other as an
            // answer with the same index; all other fields are copied over.
            return guess.IsTimeUp()
                ? PlayerGuess.TimeUp(guess.GameId, guess.QuestionId, question, guess.Category, guess.PowerUps,
                    guess.StepType, guess.IsAnotherChance())
                : PlayerGuess.Guess(guess.GameId, guess.QuestionId, question, guess.Category, guess.AnswerIndex,
                    guess.PowerUps, guess.StepType, guess.IsAnotherChance());
        }
    }
}
