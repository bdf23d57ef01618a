/*
 * Works out how many news cards are new since the list was last shown, as an observable that
 * recomputes on every feed change. It compares the live card count against the count
 * RequestNewsFeed saves under the same storage key.
 */
using Functional.Maybe;
using System.Linq;
using UniRx;

namespace Garvotor.Sylania.NewsFeed.Core.Actions
{
    public class RequestNewNewsFeedCount
    {
        private readonly Infrastructure.NewsFeed newsFeed;
        private readonly Sylania.Shared.Infrastructure.LocalPersistence dataStorage;

        protected RequestNewNewsFeedCount() { }

        public RequestNewNewsFeedCount(Infrastructure.NewsFeed newsFeed, Sylania.Shared.Infrastructure.LocalPersistence dataStorage)
        {
            this.newsFeed = newsFeed;
            this.dataStorage = dataStorage;
        }

        public virtual IObservable<int> Execute()
        {
            // Read once per Execute call, so every emission compares against this snapshot rather
            // than against later saves.
            Maybe<int> lastFeedCount = dataStorage.GetInt("news_feed_seen_cards_count");

            return newsFeed.OnNewsChange()
                .Select(_ => newsFeed.CurrentNews().ToList())
                .Select(currentNews => currentNews.Count)
                .Select(newCardsCount => NewNewsFeedCount(lastFeedCount, newCardsCount));
        }


        /// <summary>
        /// Subtracts the saved count when there is one, else counts every card as new: saved 3 with
        /// 5 cards gives 2, nothing saved gives 5, saved 7 with 5 cards gives -2.
        /// </summary>
        private static int NewNewsFeedCount(Maybe<int> lastFeedCount, int newCardsCount)
        {
            return lastFeedCount
                .Select(previousSeenCardsCount => newCardsCount - previousSeenCardsCount)
                .OrElse(newCardsCount);
        }
    }
}
