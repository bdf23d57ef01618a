using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.ClassicMode.Core.Actions
{
    /// <summary>
    /// Pairs a guess outcome with the ordinal of the right answer. The outcome stays private and is
    /// exposed only through four flags, each comparing it against one GuessOutcome case.
    /// </summary>
    public struct GuessResult
    {
        private readonly GuessOutcome Outcome;
        public readonly AnswerOrdinal CorrectAnswer;

        public GuessResult(GuessOutcome outcome, AnswerOrdinal correctAnswer) {
            Outcome = outcome;
            CorrectAnswer = correctAnswer;
        }

        public bool IsCorrect => Outcome is GuessOutcome.Correct;
        public bool IsIncorrect => Outcome is GuessOutcome.Incorrect;
        public bool IsAnotherGuess => Outcome is GuessOutcome.AnotherGuess;
        public bool IsTutorial => Outcome is GuessOutcome.Tutorial;
    }
}
