/*
 * Lists the display states of a single answer button.
 */
namespace Garvotor.Sylania.Shared.Core.Domain
{
    public enum AnswerState
    {
        Enabled,
        Disabled,
        Incorrect
    }
}
