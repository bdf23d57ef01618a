/*
 * Single feature flag query for the news feed.
 */
namespace Garvotor.Sylania.NewsFeed
{
    public interface NewsFeedFeatureChecker
    {
        bool IsTriviatopiaEnabled();
    }
}
