/*
 * Read-only record of one answered question: its id, its category and the index of the guess the
 * player chose, as buffered by ConsumeQuestion.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Bingo.Core
{
    public class BingoAnswer
    {
        public BingoAnswer(long questionId, Category category, int guessIndex) {
            QuestionId = questionId;
            Category = category;
            GuessIndex = guessIndex;
        }

        public long QuestionId { get; private set; }

        public Category Category { get; private set; }

        public int GuessIndex { get; private set; }
    }
}
