using UsersRanking.Commons;

namespace UsersRanking.Presentation
{
    /// <summary>
    /// One ranking list (worldwide or of a country), a widget of the ranking selector screen.
    /// </summary>
    public interface RankingView : WidgetView
    {
        void ShowRanking(RankingViewModel model);
    }
}
