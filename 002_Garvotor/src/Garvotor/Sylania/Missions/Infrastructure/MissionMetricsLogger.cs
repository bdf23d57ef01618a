/*
 * Sends mission analytics events through EventLogger, building a Properties map for each call.
 * ShowMissionProgress and MissionLost receive zero-based task indexes and shift them to 1-based
 * positions before logging.
 */
using Garvotor.Analytics.Data;
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.Missions.Infrastructure
{
    public class MissionMetricsLogger : MissionMetrics
    {
        private readonly EventLogger eventLogger;

        private const string True = "true";
        private const string False = "false";

        public MissionMetricsLogger(EventLogger eventLogger)
        {
            this.eventLogger = eventLogger;
        }

        public virtual void ShowMissionProgress(MissionProgress missionProgress)
        {
            // Stays 0 when CurrentTaskIndex is Nothing, so 0 in the event means no task is
            // current; an index of 2 becomes position 3.
            var taskPosition = 0;

            missionProgress
                .CurrentTaskIndex()
                .Do(taskIndex => taskPosition = taskIndex + 1);

            var properties = new Properties
            {
                {"status", missionProgress.Status.GetMetricsName()},
                {"task_position", taskPosition}
            };

            eventLogger.LogEvent("gpy_mis_click_button", properties);
        }

        public virtual void MissionLost(long missionId, int currentTaskIndex)
        {
            // A currentTaskIndex of 0 logs task_position 1.
            var taskPosition = currentTaskIndex + 1;

            var properties = new Properties {{"mission_id", missionId}, {"task_position", taskPosition}};

            eventLogger.LogEvent("gpy_mis_lost", properties);
        }

        public virtual void MissionCollect(long missionId, int crownsEarned, int taskOrdinal, bool wonMission)
        {
            // taskOrdinal goes into task_position as given, without the +1 the other methods add.
            // wonMission is sent as the string "true" or "false" rather than as a boolean.
            var properties = new Properties
            {
                {"crowns_earned", crownsEarned},
                {"type", "mis_collect"},
                {"task_position", taskOrdinal},
                {"mission_id", missionId},
                {"action", "collect"},
                {"won_mission", wonMission ? True : False}
            };
            eventLogger.LogEvent("gpy_mis_collect", properties);
        }

        public virtual void MissionStart(long missionId)
        {
            var properties = new Properties
            {
                {"mission_id", missionId}
            };

            eventLogger.LogEvent("gpy_mis_start_mission", properties);
        }
    }
}
