/*
 * Links a clan info score view to settings and feature flags. Construction sets the view's initial
 * Elo from app settings and subscribes to its RankingStarted event. On each such event the
 * secondary score is shown or hidden depending on whether Elo rating is enabled. Hide removes the
 * subscription.
 */
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.Shared.Core.Service;

namespace Garvotor.Sylania.Social.Presentation
{
    public class InfoClanRankingScorePresenter
    {
        private readonly SylaniaInfoClanRankingScore sylaniaInfoClanRankingScore;
        private readonly FeatureChecker featureChecker;

        public InfoClanRankingScorePresenter(
            SylaniaInfoClanRankingScore sylaniaInfoClanRankingScore,
            AppSettingsService appSettingsService,
            FeatureChecker featureChecker)
        {
            this.sylaniaInfoClanRankingScore = sylaniaInfoClanRankingScore;
            this.sylaniaInfoClanRankingScore.RankingStarted += OnRankingStarted;
            this.featureChecker = featureChecker;

            // The settings service is read only here and is not kept.
            sylaniaInfoClanRankingScore.SetInitialElo(appSettingsService.Get().EloSettings.Initial);
        }
        
        public void Hide()
        {
            sylaniaInfoClanRankingScore.RankingStarted -= OnRankingStarted;
        }
        
        private void OnRankingStarted()
        {
            sylaniaInfoClanRankingScore.Show(featureChecker.IsEloRatingEnabled());
        }
    }
}
