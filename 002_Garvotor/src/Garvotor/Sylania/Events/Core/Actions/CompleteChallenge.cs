/*
 * Completes the current challenge of the stored active event through the events API. For each
 * emitted event, the event returned by the server replaces the stored one and challenge rewards
 * are granted. A finished-challenge metric is then logged. If the whole event is now complete,
 * event rewards are granted and an event-completed metric is logged, in that order.
 */
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Events.Core.Domain.Mechanics;
using Garvotor.Sylania.Events.Shared;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Events.Core.Actions
{
    public class CompleteChallenge
    {
        private readonly EventsApiGateway apiGateway;
        private readonly EventRepository eventRepository;
        private readonly AddChallengeRewardsGateway addChallengeRewards;
        private readonly AddEventRewardsGateway addEventRewards;
        private readonly MetricsLogger metricsLogger;

        public CompleteChallenge(EventsApiGateway apiGateway, EventRepository eventRepository,
            AddChallengeRewardsGateway addChallengeRewards, AddEventRewardsGateway addEventRewards,
            MetricsLogger metricsLogger)
        {
            this.apiGateway = apiGateway;
            this.eventRepository = eventRepository;
            this.addChallengeRewards = addChallengeRewards;
            this.addEventRewards = addEventRewards;
            this.metricsLogger = metricsLogger;
        }

        public IObservable<ActiveEvent> Execute()
        {
            // Reads Value of the stored Maybe, so an active event must already be in the
            // repository when Execute is called.
            int eventId = eventRepository.Get().Value.EventId;

            return apiGateway.CompleteChallenge(eventId)
                .Do(eventRepository.Set)
                .Do(AddChallengeRewards)
                .Do(SendChallengeCompletedMetric)
                .Do(HandleEventCompletion);
        }

        /// <summary>
        /// Grants rewards only when the last completed challenge has a rewards value; an absent
        /// value is skipped.
        /// </summary>
        private void AddChallengeRewards(ActiveEvent activeEvent)
        {
            activeEvent.GetLastCompletedChallengeRewards()
                .Do(addChallengeRewards.Execute);
        }

        /// <summary>
        /// Unlike AddChallengeRewards, this reads Value on the last completed mechanic type, index
        /// and rewards, so all three must be present.
        /// </summary>
        private void SendChallengeCompletedMetric(ActiveEvent activeEvent)
        {
            metricsLogger.LogFinishedChallenge(
                activeEvent.EventId,
                activeEvent.ShowdownId,
                activeEvent.GetLastCompletedMechanicType().Value,
                activeEvent.GetLastCompletedChallengeIndex().Value,
                activeEvent.GetLastCompletedChallengeRewards().Value,
                activeEvent.HasBeenCompleted(),
                GetTargetScore(activeEvent));
        }

        /// <summary>
        /// Casts the last completed mechanic config to TicTac5Config; any other config type makes
        /// the cast throw InvalidCastException.
        /// </summary>
        private static int GetTargetScore(ActiveEvent activeEvent)
        {
            return ((TicTac5Config) activeEvent.GetLastCompletedMechanicConfig().Value).TargetScore;
        }

        private void HandleEventCompletion(ActiveEvent activeEvent)
        {
            if (activeEvent.HasBeenCompleted())
            {
                AddEventRewards(activeEvent);
                SendEventCompletedMetric(activeEvent);
            }
        }

        private void SendEventCompletedMetric(ActiveEvent activeEvent)
        {
            metricsLogger.LogEventCompleted(activeEvent.EventId, activeEvent.ShowdownId, activeEvent.Rewards);
        }

        private void AddEventRewards(ActiveEvent activeEvent)
        {
            addEventRewards.Execute(activeEvent.Rewards);
        }
    }
}
