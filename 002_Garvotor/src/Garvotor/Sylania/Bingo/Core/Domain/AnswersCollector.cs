/*
 * Counts correct and incorrect answers and keeps the last answer with the score it earned.
 * BingoCard replaces its collector with the returned instance on every change.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.Bingo.Core.Domain {
    public class AnswersCollector {

        private readonly int correctAnswers;
        private readonly int incorrectAnswers;
        private Maybe<CategoryAnswered> categoryAnswered;

        /// <summary>
        /// The defaults give zero counts and no last answer, which is the state GenerateCard starts
        /// each card with.
        /// </summary>
        public AnswersCollector(int correctAnswers = 0, int incorrectAnswers = 0, Maybe<CategoryAnswered> categoryAnswered = default(Maybe<CategoryAnswered>)) {
            this.correctAnswers = correctAnswers;
            this.incorrectAnswers = incorrectAnswers;
            this.categoryAnswered = categoryAnswered;
        }

        public int GetCorrectAnswers() {
            return correctAnswers;
        }

        public int GetIncorrectAnswers() {
            return incorrectAnswers;
        }

        public Maybe<CategoryAnswered> GetLastAnswered() {
            return categoryAnswered;
        }

        public AnswersCollector CountCorrectAnswer() {
            // The new collector carries no last answer, so BingoCard follows each count with
            // UpdateLastAnswer.
            return new AnswersCollector(correctAnswers + 1, incorrectAnswers);
        }

        public AnswersCollector CountIncorrectAnswer() {
            return new AnswersCollector(correctAnswers, incorrectAnswers + 1);
        }

        public AnswersCollector UpdateLastAnswer(int scoreBeforeAnswer, int scoreAfterAnswer, BingoCategory category, CategoryAnsweredResult result) {
            // The score gained is the difference: a score moving from 100 to 130 records 30.
            var lastAnsweredScore = scoreAfterAnswer - scoreBeforeAnswer;
            categoryAnswered = new CategoryAnswered(lastAnsweredScore, category, result).ToMaybe();
            return new AnswersCollector(correctAnswers, incorrectAnswers, categoryAnswered);
        }
    }
}
