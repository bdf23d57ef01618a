/*
 * Loads the ranking for the model's country filter each time the view appears and hands the rows
 * to the view, with only one load live at a time.
 */
using System;
using System.Linq;
using UniRx;
using UsersRanking.Core.Actions;

namespace UsersRanking.Presentation
{
    /// <summary>
    /// Loads the ranking of the model's filter each time the list appears, and shows it.
    /// </summary>
    public class RankingPresenter
    {
        private readonly RankingView view;
        private readonly RankingViewModel model;
        private readonly GetUsersRanking getUsersRanking;
        private IDisposable loading = Disposable.Empty;

        public RankingPresenter(RankingView view, RankingViewModel model, GetUsersRanking getUsersRanking)
        {
            this.view = view;
            this.model = model;
            this.getUsersRanking = getUsersRanking;
        }

        public void DidAppear()
        {
            // Drops any earlier load still running, so only the newest answer reaches the view; on
            // the first call this is the empty disposable.
            loading.Dispose();
            loading = getUsersRanking.Execute(model.Filter.Country)
                .ObserveOnMainThread()
                .Subscribe(items =>
                {
                    // On the main thread, each answer replaces the model's items and redraws the
                    // list.
                    model.Items = items.Select(item => new RankingItemViewModel(item)).ToList();
                    view.ShowRanking(model);
                });
        }

        public void WillDisappear()
        {
            // A load still running when the list hides is dropped, so it never writes into the
            // hidden view.
            loading.Dispose();
        }
    }
}
