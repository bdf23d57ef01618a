/*
 * Supplies events services through DependencyProvider.GetOrInstanciate, handing it a factory
 * lambda for each requested type. The factories pull their collaborators from
 * EventsConfigurationProvider, so those must be registered before any factory runs.
 */
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure.Provider;

namespace Garvotor.Sylania.Events.Infrastructure.Providers
{
    public static class EventsServiceProvider
    {
        public static EventsApiGateway ProvideApiGateway()
        {
            // Each time the factory runs, it builds a new AvailableCurrenciesService with its own
            // InMemoryAvailableCurrenciesRepository, feature checker and HTTP and URL
            // dependencies.
            return DependencyProvider.GetOrInstanciate<EventsApiGateway>(
                () => new HttpEventsApiGateway(
                    EventsConfigurationProvider.GetUrlResolver(),
                    EventsConfigurationProvider.GetHttpGateway(),
                    new AvailableCurrenciesService(
                        new InMemoryAvailableCurrenciesRepository(),
                        EventsConfigurationProvider.GetFeatureChecker())));
        }

        public static InMemoryEventRepository ProvideEventRepository()
        {
			return DependencyProvider.GetOrInstanciate<InMemoryEventRepository>(() => new InMemoryEventRepository());
        }
        
        public static MetricsLogger ProvideMetricsLogger()
        {
            // The type argument is the concrete EventMetricsLogger, while callers receive the
            // object as MetricsLogger.
            return DependencyProvider.GetOrInstanciate<EventMetricsLogger>(() =>
                new EventMetricsLogger(EventsConfigurationProvider.GetEventLogger()));
        }

        public static EventsBadgeRepository ProvideEventsBadgeRepository()
        {
            // Unlike the metrics logger, this is requested under the interface type
            // EventsBadgeRepository and backed by PlayerPrefEventsBadgeRepository.
            return DependencyProvider.GetOrInstanciate<EventsBadgeRepository>(() =>
                new PlayerPrefEventsBadgeRepository(EventsConfigurationProvider.ProvideLocalPersistence(),
                    EventsConfigurationProvider.ProvideEventPlayerDetailsGateway()));
        }
    }
}
