/*
 * The four possible results of a guess.
 */
namespace Garvotor.Sylania.Questions.Core.Domain
{
    public enum GuessOutcome
    {
        Correct,
        Incorrect,
        AnotherGuess,
        Tutorial
    }
}
