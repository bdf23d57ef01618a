/*
 * Three rating outcomes: Negative, Neutral and Positive.
 */
namespace Garvotor.Sylania.QuestionDisplay.Core
{
    public enum RateResult
    {
        Negative,
        Neutral,
        Positive
    }
}
