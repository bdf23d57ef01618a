using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Tutorial.Presentation.Events;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.ClassicMode.Core.Actions
{
    /// <summary>
    /// Answers the question on screen: the answer, with the power-ups used on it, joins the turn's
    /// pending guesses and the guess timer stops. A wrong answer made with a double guess leaves
    /// another guess.
    /// </summary>
    public class Guess
    {
        private readonly PendingGameRepository pendingGameRepository;
        private readonly PowerUpsUsed powerUpsUsed;
        private readonly ClassicQuestionGuessServiceGateway questionGuessServiceGateway;

        /// <summary>
        /// Asked by the tutorial whether a tutorial step would be shown now (TutorialPresenter answers).
        /// </summary>
        public event System.Func<TutorialEvent, bool> TutorialEnabled = _ => false;

        protected Guess()
        {
        }

        public Guess(PendingGameRepository pendingGameRepository, PowerUpsUsed powerUpsUsed,
            ClassicQuestionGuessServiceGateway questionGuessServiceGateway, ClassicModeFeatureChecker featureChecker)
        {
            this.pendingGameRepository = pendingGameRepository;
            this.powerUpsUsed = powerUpsUsed;
            this.questionGuessServiceGateway = questionGuessServiceGateway;
        }

        public virtual GuessResult Execute(long gameId, Question question, AnswerOrdinal answer, string stepType,
            bool isAnotherChance = false)
        {
            var powerUps = powerUpsUsed.Pop();
            pendingGameRepository.AddPlayerGuess(PlayerGuess.Guess(gameId, question.Id, question, question.Category,
                answer.ToIndex(), powerUps, stepType, isAnotherChance));
            questionGuessServiceGateway.EndGuess(question.Id);
            return new GuessResult(Outcome(question, answer, powerUps), question.CorrectAnswer);
        }

        private static GuessOutcome Outcome(Question question, AnswerOrdinal answer, PowerUpsCollection powerUps)
        {
            if (question.IsCorrect(answer))
            {
                return GuessOutcome.Correct;
            }

            return powerUps.GetPowerUps().Contains(PowerUp.DoubleGuess) ? GuessOutcome.AnotherGuess : GuessOutcome.Incorrect;
        }
    }
}
