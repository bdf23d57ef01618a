/*
 * Tells the question guess gateway that guessing has started on a question, and hands back a fixed
 * time allowance for it.
 */
using Garvotor.Sylania.ClassicMode.Shared;

namespace Garvotor.Sylania.ClassicMode.Core.Actions
{
    public class StartGuessing
    {
        private readonly ClassicQuestionGuessServiceGateway questionGuessServiceGateway;
        private const int MaximumTimeAllowedForGuessing = 20;

        protected StartGuessing()
        {
        }

        public StartGuessing(ClassicQuestionGuessServiceGateway questionGuessServiceGateway)
        {
            this.questionGuessServiceGateway = questionGuessServiceGateway;
        }

        public virtual int Execute(long questionId)
        {
            AddGuessTime(questionId);
            // The allowance is the constant 20 for every question. It is returned only after the
            // gateway call has been made.
            return MaximumTimeAllowedForGuessing;
        }

        private void AddGuessTime(long questionId)
        {
            questionGuessServiceGateway.StartGuess(questionId);
        }
    }
}
