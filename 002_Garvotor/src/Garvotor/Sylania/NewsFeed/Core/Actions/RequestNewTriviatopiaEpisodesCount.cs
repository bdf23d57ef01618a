/*
 * Counts Triviatopia episodes added since the episode list was last shown, recomputed on every
 * feed change. It mirrors RequestNewNewsFeedCount but reads the episode list and the count that
 * RequestTriviatopiaEpisodes saves.
 */
using Functional.Maybe;
using Garvotor.Sylania.NewsFeed.Infrastructure;
using System.Linq;
using UniRx;

namespace Garvotor.Sylania.NewsFeed.Core.Actions
{
    public class RequestNewTriviatopiaEpisodesCount
    {
        private readonly Infrastructure.NewsFeed newsFeed;
        private readonly Sylania.Shared.Infrastructure.LocalPersistence dataStorage;

        protected RequestNewTriviatopiaEpisodesCount() { }

        public RequestNewTriviatopiaEpisodesCount(Infrastructure.NewsFeed newsFeed, Sylania.Shared.Infrastructure.LocalPersistence dataStorage)
        {
            this.newsFeed = newsFeed;
            this.dataStorage = dataStorage;
        }

        public virtual IObservable<int> Execute()
        {
            Maybe<int> lastFeedCount = dataStorage.GetInt("news_feed_seen_triviatopia_count");

            // Each change notification re-reads the episode list and copies it into a list to
            // count it.
            return newsFeed.OnNewsChange()
                .Select(_ => newsFeed.CurrentTriviatopiaEpisodes().ToList())
                .Select(currentNews => currentNews.Count)
                .Select(newCardsCount => NewNewsFeedCount(lastFeedCount, newCardsCount));
        }


        /// <summary>
        /// With no saved count every episode counts as new; 4 saved with 6 episodes gives 2, and a
        /// list that shrank gives a negative value.
        /// </summary>
        private static int NewNewsFeedCount(Maybe<int> lastFeedCount, int newCardsCount)
        {
            return lastFeedCount
                .Select(previousSeenCardsCount => newCardsCount - previousSeenCardsCount)
                .OrElse(newCardsCount);
        }
    }
}
