/*
 * Supplies the news feed's use-case objects through DependencyProvider.GetOrInstanciate, handing
 * it a factory lambda for each type. The four request actions are built on the repository from
 * NewsFeedRepositoryProvider and on the LocalPersistence that NewsFeedModule.Init registers. That
 * shared storage is how counts saved by the list actions reach the two count actions.
 */
using Garvotor.Sylania.NewsFeed.Core.Actions;
using Garvotor.Sylania.Shared.Infrastructure.Provider;

namespace Garvotor.Sylania.NewsFeed.Infrastructure.Provider
{
    public class NewsFeedActionsProvider
    {
        public static RequestNewsFeed ProvideRequestNewsFeed()
        {
            // Dependencies are resolved inside the lambda, so they are looked up only when it
            // runs; NewsFeedModule.Init must have registered the repository factory and the
            // storage before then.
            return DependencyProvider.GetOrInstanciate<RequestNewsFeed>(() =>
                new RequestNewsFeed(
                    NewsFeedRepositoryProvider.ProvideNewsFeedRepository(),
                    NewsFeedConfigurationProvider.ProvideLocalPersistence()));
        }

        public static RequestNewNewsFeedCount ProvideRequestNewNewsFeedCount()
        {
            return DependencyProvider.GetOrInstanciate<RequestNewNewsFeedCount>(() =>
                new RequestNewNewsFeedCount(
                    NewsFeedRepositoryProvider.ProvideNewsFeedRepository(),
                    NewsFeedConfigurationProvider.ProvideLocalPersistence()));
        }

        public static RequestTriviatopiaEpisodes ProvideRequestTriviatopiaEpisodes()
        {
            return DependencyProvider.GetOrInstanciate<RequestTriviatopiaEpisodes>(() =>
                new RequestTriviatopiaEpisodes(
                    NewsFeedRepositoryProvider.ProvideNewsFeedRepository(),
                    NewsFeedConfigurationProvider.ProvideLocalPersistence()));
        }

        public static RequestNewTriviatopiaEpisodesCount ProvideRequestNewTriviatopiaEpisodesCount()
        {
            return DependencyProvider.GetOrInstanciate<RequestNewTriviatopiaEpisodesCount>(() =>
                new RequestNewTriviatopiaEpisodesCount(
                    NewsFeedRepositoryProvider.ProvideNewsFeedRepository(),
                    NewsFeedConfigurationProvider.ProvideLocalPersistence()));
        }

        public static RefreshNewsFeed ProvideRefreshNewsFeed()
        {
            // RefreshNewsFeed takes no dependencies here.
            return DependencyProvider.GetOrInstanciate<RefreshNewsFeed>(() => new RefreshNewsFeed());
        }
    }
}
