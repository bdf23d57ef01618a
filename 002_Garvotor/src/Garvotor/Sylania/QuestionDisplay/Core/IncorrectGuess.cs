/*
 * Immutable pair of the answer the player picked and the answer that was correct, passed along as
 * one value.
 */
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.QuestionDisplay.Core
{
    public class IncorrectGuess
    {
        public IncorrectGuess(AnswerOrdinal guess, AnswerOrdinal correctAnswer)
        {
            Guess = guess;
            CorrectAnswer = correctAnswer;
        }

        public AnswerOrdinal Guess { get; private set; }
        public AnswerOrdinal CorrectAnswer { get; private set; }
    }
}
