/*
 * Shows or hides the clans ranking.
 */
namespace Almenix.Presentation.Clans.Rankings
{
    public interface RankingsView
    {
        void ShowClansRanking();

        void HideClansRanking();
    }
}
