/*
 * Mission lifecycle states, each tagged with the name used in metrics; TaskCompleted and TimedUp
 * both report as "end".
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Missions.Core
{
    public enum MissionStatus
    {
        [MetricsName("new")]
        AvailableToStart,
        [MetricsName("in_progress")]
        InProgress,
        [MetricsName("end")]
        TaskCompleted,
        [MetricsName("end")]
        TimedUp,
    }
}
