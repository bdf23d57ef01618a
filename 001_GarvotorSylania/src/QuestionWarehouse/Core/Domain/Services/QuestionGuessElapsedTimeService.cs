/*
 * Records when a guess at a question starts and ends, using the injected clock's UTC time, and
 * reports the seconds between the two. StartGuess saves a fresh QuestionGuess for the question id,
 * EndGuess stamps the end time on the stored guess and saves it again, and FindGuessElapsedTime
 * reads it back. The repository is the only shared state, so the calls are meant to come in that
 * order.
 */
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;

namespace Garvotor.Sylania.QuestionWarehouse.Core.Domain.Services
{
    public class QuestionGuessElapsedTimeService
    {
        private readonly Clock clock;
        private readonly QuestionGuessElapsedTimeRepository questionGuessElapsedTimeRepository;

        public QuestionGuessElapsedTimeService(Clock clock, QuestionGuessElapsedTimeRepository questionGuessElapsedTimeRepository)
        {
            this.clock = clock;
            this.questionGuessElapsedTimeRepository = questionGuessElapsedTimeRepository;
        }

        public void StartGuess(long questionId)
        {
            var questionGuess = new QuestionGuess(questionId, clock.NowInUTC());
            questionGuessElapsedTimeRepository.Save(questionGuess);
        }

        /// <summary>
        /// If StartGuess was never called for this id, Find yields nothing and the method does
        /// nothing.
        /// </summary>
        public void EndGuess(long questionId)
        {
            questionGuessElapsedTimeRepository.Find(questionId)
                .Do((QuestionGuess guessTime) =>
                {
                    guessTime.UpdateEndGuessTime(clock.NowInUTC());
                    questionGuessElapsedTimeRepository.Save(guessTime);
                });
        }

        public int FindGuessElapsedTime(long questionId)
        {
            var guessTime = questionGuessElapsedTimeRepository.Find(questionId);
            // Returns -1 when no guess has been stored for this question id.
            return guessTime.HasValue ? guessTime.Value.SecondsBetweenStartGuessingAndDoGuess() : -1;
        }
    }
}
