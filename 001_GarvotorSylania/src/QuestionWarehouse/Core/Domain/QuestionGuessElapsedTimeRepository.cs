/*
 * Saves question guesses and finds one by question id as a Maybe.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.QuestionWarehouse.Core.Domain
{
    public interface QuestionGuessElapsedTimeRepository
    {
        void Save(QuestionGuess questionGuess);
        Maybe<QuestionGuess> Find(long questionId);
    }
}
