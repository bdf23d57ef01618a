/*
 * Wires the real UserRankingModule to a by-location service built over a fake ServerMessages, then
 * drives a worldwide RankingPresenter. ServerMessages records each request when it is subscribed
 * and answers with two fixed rows. ListView keeps the last model passed to ShowRanking, so the
 * test can check both the outgoing request body and the titles, clans, scores and highlight the
 * view receives.
 */
using System.Collections.Generic;
using System.Linq;
using Almenix.Core.Configurations;
using Garvotor.Sylania.Social.Infrastructure;
using SocialModule.Core.Infraestructure.Messages;
using SocialModule.Core.Infraestructure.Ranking.Users;
using SocialModule.Core.Infraestructure.Rankings.Players;
using UniRx;
using UnityEngine;
using UsersRanking;
using UsersRanking.Core.Actions;
using UsersRanking.Presentation;
using UserClanDTO = Almenix.Core.Infrastructure.Clans.Rankings.UserClanDTO;
using Xunit;

namespace Tests.UsersRanking
{
    /// <summary>
    /// The worldwide tab of the players' ranking, as the Sylania social adapter joins it: the module
    /// gets the social module's by-location service, and the tab's list (an empty Filter) asks the
    /// server for the first page with no location, then shows the rows it answers.
    /// </summary>
    public class GlobalRankingTests
    {
        [Fact]
        public void TheWorldwideTabAsksTheFirstPageWithNoLocationAndShowsTheServersRows()
        {
            FrameLoop.Reset();
            // The logged user id matches the second row's user id, and the assertions expect that
            // row, and only that one, to be highlighted.
            UserConfigurations.LoggedUserId = "me";
            // Provider.Set is called on the type, so its registrations outlive a single test.
            // Clearing these two keeps anything set by another test from being picked up below.
            global::UsersRanking.Commons.Provider.Set<GetUsersRanking>(null);
            global::UsersRanking.Commons.Provider.Set<global::UsersRanking.Core.Domain.RankingService>(null);
            var server = new ServerMessages();
            // Only the constructor's effect is needed, so the instance is not kept. The factory
            // builds both the global and the local service over the same fake server, so any
            // request lands in one Sent list.
            new UserRankingModule(new SylaniaUserRankingPrefabProvider(), () => new PlayerRankingByLocationService(
                new PlayerRankingGlobalService(server, null), new PlayerRankingLocalService(server, null)));
            var view = new ListView();
            var worldwide = new RankingPresenter(view, new RankingViewModel(new Filter()), UserRankingProvider.ProvideGetUserRanking());

            worldwide.DidAppear();
            // One frame lets the presenter's request go out and the answer reach the view before
            // the assertions run.
            FrameLoop.RunFrames(1);

            // Exactly one request must have been sent: from 0, size 100 and an empty location, the
            // last because the Filter was built with no location.
            var asked = Assert.Single(server.Sent);
            Assert.Equal("getUsersRanking", asked.type);
            var body = (PlayerRankingRequestDto) asked.body;
            Assert.Equal(new[] { "0", "100", "" }, new[] { body.from, body.size, body.location });
            Assert.Equal(new[] { "Ann", "Me" }, view.Shown.Items.Select(item => item.Title));
            Assert.Equal(new[] { "Owls", "Foxes" }, view.Shown.Items.Select(item => item.SubTitle));
            // Scores are strings in the server rows but are expected as longs in the view items,
            // in the server's order.
            Assert.Equal(new[] { 120L, 90L }, view.Shown.Items.Select(item => item.PrimaryScore));
            Assert.Equal(new[] { false, true }, view.Shown.Items.Select(item => item.Highlight));
        }

        private static UserRankingDto Row(string id, string name, string score, string clan)
        {
            return new UserRankingDto
            {
                user = new UserDto { id = id, name = name, score = score },
                clan = new UserClanDTO { id = clan, name = clan }
            };
        }

        private class ServerMessages : MessageService
        {
            public readonly List<Request> Sent = new List<Request>();

            public UniRx.IObservable<Response<T>> Send<T>(Request request)
            {
                // Defer records the request when it is subscribed, not when Send is called, so
                // Sent lists only requests that actually ran.
                return Observable.Defer(() =>
                {
                    Sent.Add(request);
                    // The body is typed as object so it can be cast to the caller's T. The cast
                    // succeeds only when T is UsersRankingDto.
                    object body = new UsersRankingDto { items = new[] { Row("ann", "Ann", "120", "Owls"), Row("me", "Me", "90", "Foxes") } };
                    return Observable.Return(new Response<T> { type = request.type, status = "SUCCESS", body = (T) body });
                });
            }

            public UniRx.IObservable<Response<T>> ObserveEvents<T>(string eventType)
            {
                // There are no pushed events: Empty completes as soon as it is subscribed.
                return Observable.Empty<Response<T>>();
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
