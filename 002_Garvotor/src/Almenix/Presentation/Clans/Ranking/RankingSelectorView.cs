/*
 * Initialize hands the selector its presenter together with two RankingView instances, one global
 * and one local.
 */
namespace Almenix.Presentation.Clans.Ranking
{
    public interface RankingSelectorView
    {
        void Initialize(RankingSelectorPresenter rankingSelectorPresenter, RankingView globalRankingView, RankingView localRankingView);
    }
}
