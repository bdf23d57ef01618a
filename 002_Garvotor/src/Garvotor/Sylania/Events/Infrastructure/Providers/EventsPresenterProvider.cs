/*
 * Builds presenters by passing a view together with actions from EventsActionProvider and
 * dependencies from the other two providers. Each call creates a new presenter for the view it is
 * given, and the new object is not returned or stored here.
 */
using Garvotor.Sylania.Events.Presentation;
using Garvotor.Sylania.Events.Presentation.Widgets;

namespace Garvotor.Sylania.Events.Infrastructure.Providers
{
    public static class EventsPresenterProvider
    {
        public static void ProvideButtonWidgetPresenter(EventsWidget widget)
        {
            new EventsWidgetPresenter(widget, 
                EventsActionProvider.ProvideRetrieveEventsAction(), 
                EventsActionProvider.ProvideShouldShowEventsBadge(),
                EventsActionProvider.ProvideRefreshEventsViewed(),
                EventsActionProvider.ProvideClaimTicketsGiftReward());
        }

        public static void ProvideEventsLobbyPresenter(EventsLobbyView view)
        {
            // Besides the configuration lookups, this uses the metrics logger from
            // EventsServiceProvider, whose factory in turn needs an EventLogger to be registered.
            new EventsLobbyPresenter(view,
                EventsActionProvider.ProvideGetCurrentEventAction(),
                EventsActionProvider.ProvideStartChallengeAction(),
                EventsActionProvider.ProvideCompleteChallengeAction(),
                EventsConfigurationProvider.GetApplicationNavigator(),
                EventsConfigurationProvider.GetLoader(),
                EventsServiceProvider.ProvideMetricsLogger(),
                EventsConfigurationProvider.GetFeatureChecker(),
                EventsConfigurationProvider.ProvideGetCurrency());
        }
    }
}
