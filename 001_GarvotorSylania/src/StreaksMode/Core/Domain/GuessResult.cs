/*
 * Outcome of one guess plus the correct answer. The outcome is private and is exposed only through
 * three checks, each comparing it with one GuessOutcome value.
 */
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;

namespace Garvotor.Sylania.StreaksMode.Core.Domain
{
    public class GuessResult
    {
        private readonly GuessOutcome Outcome;
        public readonly AnswerOrdinal CorrectAnswer;

        public GuessResult(GuessOutcome outcome, AnswerOrdinal correctAnswer)
        {
            Outcome = outcome;
            CorrectAnswer = correctAnswer;
        }

        public bool IsCorrect => Outcome == GuessOutcome.Correct;

        public bool IsIncorrect => Outcome == GuessOutcome.Incorrect;

        public bool IsAnotherGuess => Outcome == GuessOutcome.AnotherGuess;
    }
}
