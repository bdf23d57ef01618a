/*
 * Ranking widget. Initialize attaches the presenter and UpdateView renders a RankingViewModel.
 * Item clicks come back as an observable of RankingItemViewModel, not as a callback.
 */
using UsersRanking.Commons;
using UniRx;

namespace Almenix.Presentation.Clans.Ranking
{
    public interface RankingView : WidgetView
    {
        void Initialize(RankingPresenter presenter);

        void UpdateView(RankingViewModel model);

        IObservable<RankingItemViewModel> OnItemClickAsObservable();
    }
}
