/*
 * Lists the outcomes a guess can have, including a retry and a tutorial case.
 */
namespace Garvotor.Sylania.Shared.Core.Domain
{
    public enum GuessOutcome
    {
        Correct,
        Incorrect,
        AnotherGuess,
        Tutorial
    }
}
