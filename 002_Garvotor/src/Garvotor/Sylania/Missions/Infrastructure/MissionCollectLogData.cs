/*
 * Flattens a MissionTask and a ticket count into read-only values for logging, turning the task
 * type and first target into strings.
 */
using Garvotor.Sylania.Missions.Core;

namespace Garvotor.Sylania.Missions.Infrastructure {
    public class MissionCollectLogData {
        public MissionCollectLogData(MissionTask task, int ticketsEarned)
        {
            TicketsEarned = ticketsEarned;
            EventType = task.Type.ToString();
            Target = task.Goal;
            // Targets must hold at least one entry, because only index 0 is read.
            Source = task.Targets[0].ToString();
            SpecialParameter = task.SpecialParameter;
            CrownsEarned = task.Reward;
        }

        public string EventType { get; }
        public int Target { get; }
        public string Source { get; }
        public string SpecialParameter { get; }
        public int CrownsEarned { get; }
        public object TicketsEarned { get; }
    }
}
