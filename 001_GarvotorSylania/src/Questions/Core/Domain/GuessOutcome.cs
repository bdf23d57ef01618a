/*
 * Lists the four outcomes a guess can produce, including a tutorial case.
 */
namespace Garvotor.Sylania.Questions.Core.Domain {

    public enum GuessOutcome {

        Correct,
        Incorrect,
        AnotherGuess,
        Tutorial
    }

}
