/*
 * Calls the events endpoints under urlResolver.UserBaseUrl() through the HTTP gateway and turns
 * each response body into a domain object. The calendar call and both challenge calls pass the
 * three currency maps (retry prices, challenge rewards, event rewards) to the response converters.
 * These maps are read from the currencies service afresh on every response. The ticket gift needs
 * none of them.
 */
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Events.Infrastructure.Responses;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.Events.Infrastructure
{
    /// <summary>
    /// The events calendar, the challenges' start and end and the ticket gift over HTTP, under the
    /// user base URL.
    /// </summary>
    public class HttpEventsApiGateway : EventsApiGateway
    {
        private readonly UrlResolver urlResolver;
        private readonly HttpGateway httpGateway;
        private readonly AvailableCurrenciesService availableCurrencies;

        public HttpEventsApiGateway(UrlResolver urlResolver, HttpGateway httpGateway,
            AvailableCurrenciesService availableCurrencies)
        {
            this.urlResolver = urlResolver;
            this.httpGateway = httpGateway;
            this.availableCurrencies = availableCurrencies;
        }

        public IObservable<EventsCalendar> RetrieveEventsCalendar()
        {
            // Sends a GET to the base URL followed by "/events".
            return httpGateway.Get(urlResolver.UserBaseUrl() + "/events")
                .Select(response => EventsCalendarResponse.Deserialize(response.Body)
                    .ToEventsCalendar(availableCurrencies.GetAvailableRetryPrices(),
                        availableCurrencies.GetAvailableChallengeRewards(),
                        availableCurrencies.GetAvailableEventsRewards()));
        }

        public IObservable<ActiveEvent> CompleteChallenge(int eventId)
        {
            // For eventId 12 the URL is the base followed by "/events/12/challenge/complete"; only
            // the URL is passed to Post, so the event id travels in the path alone.
            return httpGateway.Post(urlResolver.UserBaseUrl() + "/events/" + eventId + "/challenge/complete")
                .Select(response => ToActiveEvent(response.Body));
        }

        public IObservable<ActiveEvent> StartChallenge(int eventId)
        {
            return httpGateway.Post(urlResolver.UserBaseUrl() + "/events/" + eventId + "/challenge/start")
                .Select(response => ToActiveEvent(response.Body));
        }

        public IObservable<TicketGiftReward> ClaimTicketsGiftReward()
        {
            return httpGateway.Post(urlResolver.UserBaseUrl() + "/events/tickets-gift")
                .Select(response => TicketGiftRewardResponse.Deserialize(response.Body).ToTicketGiftReward());
        }

        /// <summary>
        /// Shared by StartChallenge and CompleteChallenge, so both responses are read as
        /// ActiveEventResponse with the same three currency maps.
        /// </summary>
        private ActiveEvent ToActiveEvent(string body)
        {
            return ActiveEventResponse.Deserialize(body).ToActiveEvent(availableCurrencies.GetAvailableRetryPrices(),
                availableCurrencies.GetAvailableChallengeRewards(), availableCurrencies.GetAvailableEventsRewards());
        }
    }
}
