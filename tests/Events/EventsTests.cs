/*
 * Drives the events flow through the HTTP gateway against ServerStub with fixed JSON bodies.
 * RetrieveEventsCalendar fills InMemoryEventRepository, and CompleteChallenge reads that stored
 * event. The calendar test checks the current challenge, its price and the soonest next event. The
 * completion test checks the stored result, which rewards each gateway grants, and the metric keys
 * in order.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Events.Core.Actions;
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Events.Infrastructure;
using Garvotor.Sylania.Events.Shared;
using Garvotor.Analytics.Data;
using Garvotor.Sylania.Shared.Core;
using UniRx;
using Xunit;

namespace Tests.Events
{
    public class EventsTests
    {
        /// <summary>
        /// The challenges are listed out of index order: index 1 is locked and index 0 is
        /// available. The next events list 300 before 120.
        /// </summary>
        private const string Calendar = @"{""active_events"":[{""event_id"":7,""seconds_left"":3600,
            ""rewards"":[{""type"":""gold"",""quantity"":50}],
            ""showdown"":{""challenge_price"":{""currency"":""ticket"",""amount"":1},""free_attempts"":1,""showdown_id"":""s1"",
            ""challenges"":[
              {""index"":1,""attempts"":0,""status"":""locked"",""rewards"":[{""type"":""crowns"",""quantity"":2}],""game_type"":""tic_tac_5"",""game_config"":{""target_score"":30}},
              {""index"":0,""attempts"":1,""status"":""available"",""rewards"":[{""type"":""crowns"",""quantity"":1}],""game_type"":""tic_tac_5"",""game_config"":{""target_score"":20}}]}}],
            ""scheduled_next_events"":[{""seconds_left_to_start"":300},{""seconds_left_to_start"":120}]}";

        /// <summary>
        /// The completion answer marks both challenges completed. Challenge 1 carries crowns 2, and
        /// the event carries gold 50.
        /// </summary>
        private const string LastChallengeDone = @"{""event_id"":7,""seconds_left"":3000,
            ""rewards"":[{""type"":""gold"",""quantity"":50}],
            ""showdown"":{""challenge_price"":{""currency"":""ticket"",""amount"":1},""free_attempts"":1,""showdown_id"":""s1"",
            ""challenges"":[
              {""index"":0,""attempts"":1,""status"":""completed"",""rewards"":[{""type"":""crowns"",""quantity"":1}],""game_type"":""tic_tac_5"",""game_config"":{""target_score"":20}},
              {""index"":1,""attempts"":2,""status"":""completed"",""rewards"":[{""type"":""crowns"",""quantity"":2}],""game_type"":""tic_tac_5"",""game_config"":{""target_score"":30}}]}}";

        private readonly ServerStub server = new ServerStub();
        private readonly InMemoryEventRepository repository = new InMemoryEventRepository();
        private readonly EventsApiGateway gateway;

        public EventsTests()
        {
            // Features enables tickets, so the ticket challenge price maps to Currency.Tickets.
            gateway = new HttpEventsApiGateway(new LocalUrls(), server,
                new AvailableCurrenciesService(new InMemoryAvailableCurrenciesRepository(), new Features()));
        }

        [Fact]
        public void TheCalendarGivesTheAvailableChallengeItsPriceAndTheSoonestNextEvent()
        {
            server.Answer("/events", Calendar);

            var calendar = Last(new RetrieveEventsCalendar(gateway, repository).Execute());

            // The calendar's current event must be the same object stored in the repository.
            var current = repository.Get().Value;
            Assert.Same(calendar.GetCurrentEvent().Value, current);
            // Index 0 is the current challenge even though it appears second in the JSON.
            Assert.Equal(0, current.GetCurrentChallengeIndex().Value);
            var price = current.GetPriceToPlayCurrentChallenge();
            Assert.Equal(Currency.Tickets, price.Currency);
            Assert.Equal(1, price.Amount);
            // 120 is picked from 300 and 120, so the smallest wait wins, not the first listed.
            Assert.Equal(120, calendar.TimeUntilNextEvent.Value);
        }

        [Fact]
        public void CompletingTheLastChallengeGrantsItsRewardsAndTheEventsRewards()
        {
            // "/events" does not match ".../challenge/complete", because ServerStub matches only
            // the end of the url.
            server.Answer("/events", Calendar).Answer("/events/7/challenge/complete", LastChallengeDone);
            // CompleteChallenge works on the event this retrieval stored.
            Last(new RetrieveEventsCalendar(gateway, repository).Execute());
            var challengeRewards = new Rewards();
            var eventRewards = new Rewards();
            var logger = new Logger();

            var completed = Last(new CompleteChallenge(gateway, repository, challengeRewards, eventRewards,
                new EventMetricsLogger(logger)).Execute());

            Assert.True(completed.HasBeenCompleted());
            Assert.Same(completed, repository.Get().Value);
            // Only the last challenge's crowns 2 are granted, not challenge 0's crowns 1.
            Assert.Equal(new[] { "Crowns 2" }, challengeRewards.Granted);
            Assert.Equal(new[] { "Gold 50" }, eventRewards.Granted);
            // The challenge metric is logged before the event-completed metric.
            Assert.Equal(new[] { "gpy_evt_challenge_finished", "gpy_evt_event_completed" }, logger.Events);
        }

        /// <summary>
        /// Collects what the observable emits during Subscribe and returns the last value.
        /// Enumerable.Last throws InvalidOperationException if nothing was emitted synchronously.
        /// </summary>
        private static T Last<T>(IObservable<T> observable)
        {
            var values = new List<T>();
            observable.Subscribe(values.Add);
            return values.Last();
        }

        private class Features : EventsFeatureCheckerGateway
        {
            public bool IsPayToRetryEnabled() => true;
            public bool IsTicketEnabled() => true;
        }

        /// <summary>
        /// One class serves both reward gateways; the test uses two instances so each gateway's
        /// grants can be told apart.
        /// </summary>
        private class Rewards : AddChallengeRewardsGateway, AddEventRewardsGateway
        {
            public readonly List<string> Granted = new List<string>();

            public void Execute(List<CurrencyAmount> rewards)
            {
                // Formats each reward as "Currency Amount", so crowns 2 becomes "Crowns 2".
                Granted.AddRange(rewards.Select(reward => reward.Currency + " " + reward.Amount));
            }
        }

        /// <summary>
        /// Keeps only the metric keys, in the order they were logged.
        /// </summary>
        private class Logger : EventLogger
        {
            public readonly List<string> Events = new List<string>();

            public void LogEvent(string key, Properties properties = null)
            {
                Events.Add(key);
            }
        }
    }
}
