/*
 * Metrics sink for mission lifecycle events: progress shown, mission start, loss at a task index,
 * and reward collection with crowns, task ordinal and a won flag.
 */
namespace Garvotor.Sylania.Missions.Core
{
    public interface MissionMetrics
    {
        void ShowMissionProgress(MissionProgress any);
        void MissionLost(long missionId, int currentTaskIndex);
        void MissionCollect(long missionId, int crownsEarned, int taskOrdinal, bool wonMission);
        void MissionStart(long missionId);
    }
}
