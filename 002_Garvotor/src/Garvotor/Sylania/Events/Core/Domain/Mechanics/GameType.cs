/*
 * Challenge game types, where TicTac5 is the only member.
 */
namespace Garvotor.Sylania.Events.Core.Domain.Mechanics
{
    public enum GameType
    {
        TicTac5
    }
}
