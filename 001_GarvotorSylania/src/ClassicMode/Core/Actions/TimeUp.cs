/*
 * Records that the player ran out of time on a question. It takes the power-ups used, stores a
 * TimeUp guess in the pending game, and then ends the guess on the question gateway.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Questions.Core.Domain;

namespace Garvotor.Sylania.ClassicMode.Core.Actions
{
    public class TimeUp
    {
        private readonly PendingGameRepository pendingGameRepository;
        private readonly ClassicQuestionGuessServiceGateway questionGuessServiceGateway;
        private readonly PowerUpsUsed powerUpsUsed;

        protected TimeUp()
        {
        }

        public TimeUp(PendingGameRepository pendingGameRepository, PowerUpsUsed powerUpsUsed,
            ClassicQuestionGuessServiceGateway questionGuessServiceGateway)
        {
            this.pendingGameRepository = pendingGameRepository;
            this.powerUpsUsed = powerUpsUsed;
            this.questionGuessServiceGateway = questionGuessServiceGateway;
        }

        public virtual void Execute(long gameId, Question question, string stepType, bool isAnotherChance = false)
        {
            // Pop comes first so that its result can go into the guess record built on the next
            // line.
            var powerUpsCollection = powerUpsUsed.Pop();
            // The question id and category are passed separately, alongside the question itself.
            // isAnotherChance defaults to false when the caller omits it.
            pendingGameRepository.AddPlayerGuess(PlayerGuess.TimeUp(gameId, question.Id, question, question.Category, powerUpsCollection,stepType, isAnotherChance));
            UpdateGuessTime(question);
        }

        private void UpdateGuessTime(Question question)
        {
            // Ending the guess happens only after the guess has been recorded in the repository.
            questionGuessServiceGateway.EndGuess(question.Id);
        }
    }
}
