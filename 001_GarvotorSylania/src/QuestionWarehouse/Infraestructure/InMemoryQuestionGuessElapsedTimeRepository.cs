/*
 * Keeps one QuestionGuess per question id in a dictionary in process memory. Saving again for the
 * same id replaces the earlier entry, and Find returns Nothing for an id that was never saved.
 * Nothing survives the process.
 */
using System.Collections.Generic;
using Garvotor.Sylania.QuestionWarehouse.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;

namespace Garvotor.Sylania.QuestionWarehouse.Infraestructure
{
    public class InMemoryQuestionGuessElapsedTimeRepository : QuestionGuessElapsedTimeRepository
    {
        private readonly Dictionary<long, QuestionGuess> guessTimes = new Dictionary<long, QuestionGuess>();

        public void Save(QuestionGuess questionGuess)
        {
            guessTimes[questionGuess.QuestionId] = questionGuess;
        }

        public Maybe<QuestionGuess> Find(long questionId)
        {
            return guessTimes.MaybeGet(questionId);
        }
    }
}
