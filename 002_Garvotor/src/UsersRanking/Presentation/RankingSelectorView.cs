/*
 * Declares view setup that wires a selector presenter to the global and local ranking views.
 */
namespace UsersRanking.Presentation
{
    public interface RankingSelectorView
    {
        void Initialize(RankingSelectorPresenter rankingSelectorPresenter, RankingView globalRankingView, RankingView localRankingView);
    }
}
