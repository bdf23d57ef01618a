/*
 * Supplies the NewsFeed repository that the news actions are built on, passing
 * InstantiateRepository to DependencyProvider.GetOrInstanciate.
 */
using Garvotor.Sylania.Shared.Infrastructure.Provider;

namespace Garvotor.Sylania.NewsFeed.Infrastructure.Provider
{
    public class NewsFeedRepositoryProvider
    {
        public static NewsFeed ProvideNewsFeedRepository()
        {
            return DependencyProvider.GetOrInstanciate<NewsFeed>(InstantiateRepository);
        }

        private static NewsFeed InstantiateRepository()
        {
            // Takes the feed given to NewsFeedModule.Init rather than LocalNewsFeed; the factory
            // has to be registered before this runs.
            var factory = NewsFeedConfigurationProvider.ProvideNewsFeedRepositoryFactory();
            return factory.BrazeNewsFeedRepository();
        }
    }
}
