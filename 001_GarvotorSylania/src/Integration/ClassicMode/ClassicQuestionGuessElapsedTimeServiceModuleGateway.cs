/*
 * Times the classic game's guesses through the question warehouse's elapsed-time service, keyed by
 * question id.
 */
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.QuestionWarehouse.Core.Domain.Services;

namespace Garvotor.Sylania.Integration.ClassicMode
{
    /// <summary>
    /// The classic game times each guess with the question warehouse's elapsed-time service.
    /// </summary>
    public class ClassicQuestionGuessElapsedTimeServiceModuleGateway : ClassicQuestionGuessServiceGateway
    {
        private readonly QuestionGuessElapsedTimeService elapsedTimeService;

        public ClassicQuestionGuessElapsedTimeServiceModuleGateway(QuestionGuessElapsedTimeService elapsedTimeService)
        {
            this.elapsedTimeService = elapsedTimeService;
        }

        /// <summary>
        /// All three calls are keyed by question id, so StartGuess, EndGuess and
        /// FindGuessElapsedTime must use the same id for one guess.
        /// </summary>
        public void StartGuess(long questionId)
        {
            elapsedTimeService.StartGuess(questionId);
        }

        public void EndGuess(long questionId)
        {
            elapsedTimeService.EndGuess(questionId);
        }

        /// <summary>
        /// Returns the service's int for that id unchanged; QuestionGuessElapsedTimeService decides
        /// its unit.
        /// </summary>
        public int FindGuessElapsedTime(long questionId)
        {
            return elapsedTimeService.FindGuessElapsedTime(questionId);
        }
    }
}
