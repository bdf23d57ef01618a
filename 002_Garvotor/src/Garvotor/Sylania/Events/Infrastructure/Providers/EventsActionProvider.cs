/*
 * Builds a new events action on each call. Each action is wired with services from
 * EventsServiceProvider and with the ones that EventsModule.Init stored in
 * EventsConfigurationProvider, so Init must run before any of these calls.
 */
using Garvotor.Sylania.Events.Core.Actions;
using Garvotor.Sylania.Events.Infrastructure.Responses;
using Garvotor.Sylania.Shared.UnityDelivery;

namespace Garvotor.Sylania.Events.Infrastructure.Providers
{
    /// <summary>
    /// Builds the events' actions from the services EventsModule.Init registered.
    /// </summary>
    public static class EventsActionProvider
    {
        /// <summary>
        /// Calendar retrieval and GetCurrentEvent take the same pair of gateway and repository
        /// providers.
        /// </summary>
        public static RetrieveEventsCalendar ProvideRetrieveEventsAction()
        {
            return new RetrieveEventsCalendar(EventsServiceProvider.ProvideApiGateway(),
                EventsServiceProvider.ProvideEventRepository());
        }

        public static ShouldShowEventsBadge ProvideShouldShowEventsBadge()
        {
            return new ShouldShowEventsBadge(EventsServiceProvider.ProvideEventsBadgeRepository());
        }

        public static RefreshEventsViewed ProvideRefreshEventsViewed()
        {
            return new RefreshEventsViewed(EventsServiceProvider.ProvideEventsBadgeRepository());
        }

        public static ClaimTicketsGiftReward ProvideClaimTicketsGiftReward()
        {
            // The ticket-gift repository is built here around the registered local persistence,
            // cast to UnityLocalPersistence. Any other LocalPersistence object makes the cast
            // throw an InvalidCastException when this method runs.
            return new ClaimTicketsGiftReward(EventsServiceProvider.ProvideApiGateway(),
                EventsConfigurationProvider.ProvideAddCurrency(), EventsConfigurationProvider.ProvideErrorPublisher(),
                EventsConfigurationProvider.GetFeatureChecker(), EventsConfigurationProvider.GetLoader(),
                EventsConfigurationProvider.ProvideEventPlayerDetailsGateway(),
                new UnityClaimTicketGiftRewardRepository(
                    (UnityLocalPersistence) EventsConfigurationProvider.ProvideLocalPersistence()));
        }

        public static GetCurrentEvent ProvideGetCurrentEventAction()
        {
            return new GetCurrentEvent(EventsServiceProvider.ProvideApiGateway(),
                EventsServiceProvider.ProvideEventRepository());
        }

        public static StartChallenge ProvideStartChallengeAction()
        {
            // PayToPlayChallenge gets the currency check, the currency subtraction and a metrics
            // logger, and StartChallenge gets a second ProvideMetricsLogger result; whether the
            // two are the same object depends on that provider.
            return new StartChallenge(EventsServiceProvider.ProvideApiGateway(),
                EventsServiceProvider.ProvideEventRepository(), EventsConfigurationProvider.ProvideErrorPublisher(),
                EventsConfigurationProvider.GetFeatureChecker(),
                new PayToPlayChallenge(EventsConfigurationProvider.ProvideHasEnoughCurrency(),
                    EventsConfigurationProvider.ProvideSubstractCurrency(), EventsServiceProvider.ProvideMetricsLogger()),
                EventsServiceProvider.ProvideMetricsLogger());
        }

        public static CompleteChallenge ProvideCompleteChallengeAction()
        {
            // CompleteChallenge receives both reward gateways, one for a challenge's rewards and
            // one for the event's, along with the metrics logger.
            return new CompleteChallenge(EventsServiceProvider.ProvideApiGateway(),
                EventsServiceProvider.ProvideEventRepository(), EventsConfigurationProvider.GetAddChallengeRewardsGateway(),
                EventsConfigurationProvider.GetAddEventRewardsGateway(), EventsServiceProvider.ProvideMetricsLogger());
        }
    }
}
