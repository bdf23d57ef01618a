/*
 * Selects the opponent kind a mission counts: random players or friends.
 */
namespace Garvotor.Sylania.Missions.Core
{
    public enum OpponentTypeFilter
    {
        Random,
        Friends
    }
}
