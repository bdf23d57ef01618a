/*
 * Three answer states: Enabled, Disabled and Incorrect.
 */
namespace Garvotor.Sylania.Questions.Core.Domain
{
    public enum AnswerState
    {
        Enabled,
        Disabled,
        Incorrect
    }
}
