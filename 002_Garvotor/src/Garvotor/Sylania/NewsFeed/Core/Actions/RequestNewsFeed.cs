/*
 * Returns the current news cards and records how many there were, which marks them as seen for
 * RequestNewNewsFeedCount.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.NewsFeed.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.NewsFeed.Infrastructure;

namespace Garvotor.Sylania.NewsFeed.Core.Actions
{
    public class RequestNewsFeed
    {
        private readonly Infrastructure.NewsFeed newsFeed;
        private readonly LocalPersistence dataStorage;

        protected RequestNewsFeed() { }

        public RequestNewsFeed(Infrastructure.NewsFeed newsFeed, LocalPersistence dataStorage)
        {
            this.newsFeed = newsFeed;
            this.dataStorage = dataStorage;
        }

        public virtual List<New> Execute()
        {
            List<New> currentFeed = newsFeed.CurrentNews().ToList();

            // The saved value is the size of this same snapshot, so a later
            // RequestNewNewsFeedCount.Execute reports 0 while the feed size stays the same.
            dataStorage.Save("news_feed_seen_cards_count", currentFeed.Count);

            return currentFeed;
        }
    }
}
