/*
 * Chooses between two NewsFeed sources: a new LocalNewsFeed created on each call, or the single
 * feed passed to the constructor, which NewsFeedModule.Init supplies.
 */
namespace Garvotor.Sylania.NewsFeed.Infrastructure.Provider
{
    public class NewsFeedRepositoryFactory
    {
        private readonly Infrastructure.NewsFeed brazeNewsFeed;

        public NewsFeedRepositoryFactory(Infrastructure.NewsFeed brazeNewsFeed)
        {
            this.brazeNewsFeed = brazeNewsFeed;
        }

        public Infrastructure.NewsFeed LocalNewsFeedRepository()
        {
            return new LocalNewsFeed();
        }

        public Infrastructure.NewsFeed BrazeNewsFeedRepository()
        {
            return brazeNewsFeed;
        }
    }
}
