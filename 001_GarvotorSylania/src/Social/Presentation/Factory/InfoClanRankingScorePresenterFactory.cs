/*
 * Builds an InfoClanRankingScorePresenter for a given view, taking its settings service and
 * feature checker from InfrastructureFactory so the view needs no other dependencies.
 */
using Garvotor.Sylania.Shared.Core.Factories;

namespace Garvotor.Sylania.Social.Presentation.Factory
{
    public class InfoClanRankingScorePresenterFactory
    {
        public static InfoClanRankingScorePresenter Create(SylaniaInfoClanRankingScore sylaniaInfoClanRankingScore)
        {
            return new InfoClanRankingScorePresenter(
                sylaniaInfoClanRankingScore,
                InfrastructureFactory.AppSettingsService(),
                InfrastructureFactory.FeatureChecker());
        }
    }
}
