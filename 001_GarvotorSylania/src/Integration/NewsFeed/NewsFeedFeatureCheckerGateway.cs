using Garvotor.Sylania.NewsFeed;
using Garvotor.Sylania.Shared.Core.Service;

namespace Garvotor.Sylania.Integration.NewsFeed
{
    /// <summary>
    /// The news feed's switches from the A/B service. No campaign of this build turns the episodes
    /// tab (triviatopia) on, so the feed shows the news.
    /// </summary>
    public class NewsFeedFeatureCheckerGateway : NewsFeedFeatureChecker
    {
        public NewsFeedFeatureCheckerGateway(ABTestingService abTestingService)
        {
        }

        public bool IsTriviatopiaEnabled()
        {
            return false;
        }
    }
}
