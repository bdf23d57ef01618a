/*
 * Turns quest screen views and quest collections into analytics events. ShowQuests logs directly,
 * while collecting takes two steps: DataForCollectEvent builds the properties, and Collect logs
 * whatever properties it is given.
 */
using Garvotor.Analytics.Data;
using Garvotor.Sylania.Quests.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Quests.Infrastructure
{
    /// <summary>
    /// Sends the quests' metrics to the event logger; referrals and targets go by their MetricsName.
    /// </summary>
    public class QuestsMetricsLogger
    {
        private readonly EventLogger eventLogger;

        public QuestsMetricsLogger(EventLogger eventLogger)
        {
            this.eventLogger = eventLogger;
        }

        public void ShowQuests(QuestsReferral referral, bool anyCompleted)
        {
            eventLogger.LogEvent("nav_view_quests", new Properties
            {
                { "referral", referral.GetMetricsName() },
                { "any_completed", anyCompleted }
            });
        }

        /// <summary>
        /// Builds the properties without logging them, so a caller can keep or extend them before
        /// passing them to Collect. The quest type goes in as its enum name and the target by its
        /// metrics name.
        /// </summary>
        public Properties DataForCollectEvent(Quest quest, int questPosition)
        {
            return new Properties
            {
                { "quest_id", quest.Id },
                { "quest_type", quest.Type.ToString() },
                { "quest_target", quest.Target.GetMetricsName() },
                { "quest_goal", quest.Goal },
                { "quest_position", questPosition },
                { "crowns", quest.Reward.GetAmount(RewardType.Crown) },
                { "tickets", quest.Reward.GetAmount(RewardType.Ticket) }
            };
        }

        public void Collect(Properties properties)
        {
            eventLogger.LogEvent("gpy_quest_collect", properties);
        }
    }
}
