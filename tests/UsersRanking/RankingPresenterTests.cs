/*
 * Drives RankingPresenter with a fake RankingService that records each location it is asked for
 * and returns two fixed items. A ListView keeps the last model it was shown. The test checks that
 * the filter's country reaches the service and that items reach the view in the given order. A
 * second DidAppear must ask the service again rather than reuse the first answer.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UsersRanking.Core.Actions;
using UsersRanking.Core.Domain;
using UsersRanking.Presentation;
using RankingItem = UsersRanking.Core.Domain.RankingItem;
using Xunit;

namespace Tests.UsersRanking
{
    /// <summary>
    /// A players' ranking list: each time it appears it asks the ranking of its country and shows
    /// the rows as the service gives them.
    /// </summary>
    public class RankingPresenterTests
    {
        [Fact]
        public void TheListShowsTheRankingOfItsCountryEachTimeItAppears()
        {
            FrameLoop.Reset();
            var service = new Rankings();
            var view = new ListView();
            var presenter = new RankingPresenter(view, new RankingViewModel(new Filter("ES")), new GetUsersRanking(service));

            presenter.DidAppear();
            // One frame lets the service's answer reach the view before the assertions run.
            FrameLoop.RunFrames(1);

            Assert.Equal(new[] { "ES" }, service.Asked);
            Assert.Equal(new[] { "Ann", "Me" }, view.Shown.Items.ConvertAll(item => item.Title));
            Assert.Equal(120, view.Shown.Items[0].PrimaryScore);
            Assert.True(view.Shown.Items[1].Highlight);

            // The second appearance must send a second request, so Asked grows to two entries.
            presenter.DidAppear();
            FrameLoop.RunFrames(1);
            Assert.Equal(2, service.Asked.Count);
        }

        private class Rankings : RankingService
        {
            public readonly List<string> Asked = new List<string>();

            public UniRx.IObservable<IList<RankingItem>> GetRanking(string location)
            {
                Asked.Add(location);
                // Return emits the list and completes as soon as it is subscribed, so the single
                // frame run after each DidAppear is enough.
                return Observable.Return<IList<RankingItem>>(new List<RankingItem>
                {
                    new RankingItem("Ann", "Owls", 120, 3, false),
                    new RankingItem("Me", "Foxes", 90, 1, true)
                });
            }
        }

        private class ListView : RankingView
        {
            public RankingViewModel Shown;

            public void ShowRanking(RankingViewModel model) { Shown = model; }
            public void SetContainer(Transform container) { }
            public void DidLoad() { }
            public void DidAppear() { }
            public void WillDisappear() { }
            public void DidUnload() { }
        }
    }
}
