/*
 * Turns each events metric into a named log entry for the event logger. Every entry tied to an
 * event starts from BuildProperties' event_id and showdown_id and then adds its own fields.
 * Rewards add one property per reward, keyed by the currency's metrics name. The two not-enough
 * entries carry no properties.
 */
using System.Collections.Generic;
using Garvotor.Analytics.Data;
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Events.Core.Domain.Mechanics;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Events.Infrastructure
{
    /// <summary>
    /// Sends the events' metrics to the event logger; currencies go by their MetricsName.
    /// </summary>
    public class EventMetricsLogger : MetricsLogger
    {
        private readonly EventLogger eventLogger;

        public EventMetricsLogger(EventLogger eventLogger)
        {
            this.eventLogger = eventLogger;
        }

        public void LogStartChallenge(int eventId, string showdownId, GameType challengeMode, int challengeIndex,
            Currency currency, int currencyAmount, int targetScore)
        {
            // For eventId 7, showdown "s1", challenge index 2, amount 100 and target 500, the
            // entry holds event_id 7, showdown_id "s1", challenge_mode, challenge_index 2,
            // currency, amount 100 and target_score 500.
            var properties = BuildProperties(eventId, showdownId);
            properties.Add("challenge_mode", challengeMode.ToString());
            properties.Add("challenge_index", challengeIndex);
            // The currency goes by its metrics name, the same naming that the reward keys use.
            properties.Add("currency", currency.GetMetricsName());
            properties.Add("amount", currencyAmount);
            properties.Add("target_score", targetScore);
            eventLogger.LogEvent("gpy_evt_challenge_start", properties);
        }

        public void LogEventCompleted(int eventId, string showdownId, List<CurrencyAmount> rewards)
        {
            var properties = BuildProperties(eventId, showdownId);
            // An empty rewards list sends only event_id and showdown_id.
            AddRewards(properties, rewards);
            eventLogger.LogEvent("gpy_evt_event_completed", properties);
        }

        public void LogFinishedChallenge(int eventId, string showdownId, GameType challengeMode, int challengeIndex,
            List<CurrencyAmount> rewards, bool eventCompleted, int targetScore)
        {
            var properties = BuildProperties(eventId, showdownId);
            properties.Add("challenge_mode", challengeMode.ToString());
            properties.Add("challenge_index", challengeIndex);
            properties.Add("event_completed", eventCompleted);
            properties.Add("target_score", targetScore);
            // The rewards are added after the fixed fields, each under its own currency's name
            // rather than under a shared key.
            AddRewards(properties, rewards);
            eventLogger.LogEvent("gpy_evt_challenge_finished", properties);
        }

        public void LogNavigateToEventLobby(int eventId, string showdownId, bool eventCompleted)
        {
            var properties = BuildProperties(eventId, showdownId);
            properties.Add("event_completed", eventCompleted);
            eventLogger.LogEvent("nav_view_event_lobby", properties);
        }

        public void LogNotEnoughGold()
        {
            eventLogger.LogEvent("gpy_evt_not_enough_gold");
        }

        public void LogNotEnoughTickets()
        {
            eventLogger.LogEvent("gpy_evt_not_enough_tickets");
        }

        private static Properties BuildProperties(int eventId, string showdownId)
        {
            return new Properties { { "event_id", eventId }, { "showdown_id", showdownId } };
        }

        private static void AddRewards(Properties properties, List<CurrencyAmount> rewards)
        {
            // Calls Add once per reward, in list order, with the currency's metrics name as the
            // key and the amount as the value. The list must not be null, since ForEach is called
            // on it.
            rewards.ForEach(reward => properties.Add(reward.Currency.GetMetricsName(), reward.Amount));
        }
    }
}
