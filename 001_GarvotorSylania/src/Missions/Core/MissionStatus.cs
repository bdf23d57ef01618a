/*
 * Lists mission states, each tagged with a MetricsName string. TaskCompleted and TimedUp share the
 * "end" tag, so the tag alone cannot tell them apart.
 */
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.Missions.Core
{
    public enum MissionStatus
    {
        [MetricsName("new")] AvailableToStart,
        [MetricsName("in_progress")] InProgress,
        [MetricsName("end")] TaskCompleted,
        [MetricsName("end")] TimedUp
    }
}
