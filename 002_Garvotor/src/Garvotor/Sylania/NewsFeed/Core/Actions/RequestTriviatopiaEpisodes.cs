/*
 * Returns the current Triviatopia episodes and saves their count under the key
 * RequestNewTriviatopiaEpisodesCount reads, so showing the list resets its new-episode count.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.NewsFeed.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.NewsFeed.Infrastructure;

namespace Garvotor.Sylania.NewsFeed.Core.Actions
{
    public class RequestTriviatopiaEpisodes
    {
        private readonly Infrastructure.NewsFeed newsFeed;
        private readonly LocalPersistence dataStorage;

        protected RequestTriviatopiaEpisodes() { }

        public RequestTriviatopiaEpisodes(Infrastructure.NewsFeed newsFeed, LocalPersistence dataStorage)
        {
            this.newsFeed = newsFeed;
            this.dataStorage = dataStorage;
        }

        public virtual List<New> Execute()
        {
            List<New> currentFeed = newsFeed.CurrentTriviatopiaEpisodes().ToList();

            // The count comes from the list being returned: a saved 4 with the same 4 episodes
            // later gives a new-episode count of 0.
            dataStorage.Save("news_feed_seen_triviatopia_count", currentFeed.Count);

            return currentFeed;
        }
    }
}
