/*
 * Drives a ranking list tile. The constructor gives the view its initial Elo from app settings and
 * listens for RankingStarted, whose handler shows the secondary score only when Elo rating is
 * enabled at that moment. OnDestroy unsubscribes.
 */
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.Shared.Core.Service;

namespace Garvotor.Sylania.Social.Presentation
{
    public class RankingItemScorePresenter
    {
        private readonly SylaniaRankingItemScore sylaniaRankingItemScore;
        private readonly FeatureChecker featureChecker;

        public RankingItemScorePresenter(
            SylaniaRankingItemScore sylaniaRankingItemScore, 
            AppSettingsService appSettingsService, 
            FeatureChecker featureChecker)
        {
            this.sylaniaRankingItemScore = sylaniaRankingItemScore;
            this.sylaniaRankingItemScore.RankingStarted += OnRankingStarted;
            this.featureChecker = featureChecker;

            sylaniaRankingItemScore.SetInitialElo(appSettingsService.Get().EloSettings.Initial);
        }

        public void OnDestroy()
        {
            sylaniaRankingItemScore.RankingStarted -= OnRankingStarted;
        }

        private void OnRankingStarted()
        {
            // The flag is read on every event rather than cached at construction.
            sylaniaRankingItemScore.Show(featureChecker.IsEloRatingEnabled());
        }
    }
}
