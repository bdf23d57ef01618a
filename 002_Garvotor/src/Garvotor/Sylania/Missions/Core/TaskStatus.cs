/*
 * Possible states of a single mission task, from Blocked through Finished.
 */
namespace Garvotor.Sylania.Missions.Core
{
    public enum TaskStatus
    {
        Blocked, InProgress, Collectable, Finished, AvailableToStart
    }
}
