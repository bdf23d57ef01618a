/*
 * Chat activity states, from Active through Gone.
 */
namespace Quadevel.Core.Domain.ChatStates
{
    public enum ChatState
    {
        Active,
        Composing,
        Paused,
        Inactive,
        Gone
    }
}
