/*
 * Creates a RankingItemScorePresenter for the given view, supplying the app settings and the
 * feature checker from InfrastructureFactory.
 */
using Garvotor.Sylania.Shared.Core.Factories;

namespace Garvotor.Sylania.Social.Presentation.Factory
{
    public class RankingItemScorePresenterFactory
    {
        public static RankingItemScorePresenter Create(SylaniaRankingItemScore sylaniaRankingItemScore)
        {
            return new RankingItemScorePresenter(
                sylaniaRankingItemScore,
                InfrastructureFactory.AppSettingsService(),
                InfrastructureFactory.FeatureChecker());
        }
    }
}
