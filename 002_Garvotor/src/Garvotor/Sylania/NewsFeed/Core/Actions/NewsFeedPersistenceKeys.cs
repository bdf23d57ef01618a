/*
 * Storage keys under which the news feed keeps counts of seen cards, one key per content kind.
 */
namespace Garvotor.Sylania.NewsFeed.Core.Actions
{
    public static class NewsFeedPersistenceKeys
    {
        public const string SeenNewsFeedCardsCount = "news_feed_seen_cards_count";
        public const string SeenTriviatopiaCardsCount = "news_feed_seen_triviatopia_count";
    }
}
