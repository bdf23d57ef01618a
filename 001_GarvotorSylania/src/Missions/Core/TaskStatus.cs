/*
 * Lists the four states a mission task moves through, from blocked to finished.
 */
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.Missions.Core
{
    public enum TaskStatus
    {
        Blocked,

        InProgress,

        Collectable,

        Finished
    }
}
