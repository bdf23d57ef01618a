/*
 * Game modes a task can send the player to; NO_TARGET (0) means none, and values are fixed
 * explicitly so reordering keeps them.
 */
namespace Garvotor.Sylania.Missions.Core
{
    public enum TaskTarget
    {
        NO_TARGET = 0,
        STREAK_MODE = 1,
        CLASSIC_MODE = 2,
        BATTLE_MODE = 3,
    }
}
