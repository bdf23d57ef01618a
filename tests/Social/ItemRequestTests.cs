/*
 * Runs ItemRequestModule end to end over a fake MessagesService that records sent messages and
 * lets the test push server events by type. The module and the fake server are static, and the
 * module is set up once per process. Between tests, the constructor only logs out, clears the sent
 * list and the stored date of the next request, and runs two frames. The tests drive the request
 * button through its presenter and a recording view. They feed item request updates through Emit
 * and read the module's lists and observables to check sending, countdowns, contributions, expiry
 * and claims.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.I18n;
using ItemRequests;
using ItemRequests.Core.Domain;
using ItemRequests.Core.Domain.Exceptions;
using ItemRequests.Core.Infrastructure.Message;
using ItemRequests.Infrastructure.Providers;
using ItemRequests.Presentation.Buttons;
using ItemRequests.Presentation.Model;
using ItemRequests.Presentation.Services;
using UniRx;
using UnityEngine;
using Xunit;
using static Tests.Helpers;

namespace Tests.Social
{
    /// <summary>
    /// Asking clan mates for lives and giving to their requests, through ItemRequestModule as the
    /// game starts it, with the social server's messages played by an in-memory MessagesService.
    /// </summary>
    public class ItemRequestTests
    {
        // ItemRequestProvider keeps its instances for the process, as in the game: one module, one
        // server, started once.
        private static readonly ServerMessages server = new ServerMessages();
        /// <summary>
        /// Null until the first test's constructor runs; every later test reuses the same
        /// initialized module.
        /// </summary>
        private static ItemRequestModule module;

        public ItemRequestTests()
        {
            FrameLoop.Reset();
            // Guards the one-time setup, so the registry clear and the scheduler swap happen only
            // in whichever test is constructed first.
            if (module == null)
            {
                // The game's start (Context) may have started the module already in this process,
                // over the social server's socket; this module starts on a clean registry.
                ((Dictionary<string, object>) typeof(Provider).GetField("instances",
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
                // The module's actions take the async scheduler when they are made; here they run
                // at once, and the default comes back for everyone else.
                var asyncConversions = Scheduler.DefaultSchedulers.AsyncConversions;
                Scheduler.DefaultSchedulers.AsyncConversions = Scheduler.Immediate;
                I18N.Init(new KeyTexts());
                module = new ItemRequestModule();
                // Only "life" is configured; the params provider below always asks "mate1" and
                // "mate2" for "life" with the tag "home", which the sent-request assertions check.
                module.ItemResources(new NoSprites(), new ItemResources("life", "life", "TID_life",
                    "TID_clan_life_request", "TID_requesting", "TID_parts", "TID_clan_request_wait_item"));
                module.ItemRequestParamsProvider(() =>
                        Observable.Return(new ItemRequestCreationParams("life", new[] { "mate1", "mate2" }, "home")))
                    .MessageService(server)
                    .Init();
                Scheduler.DefaultSchedulers.AsyncConversions = asyncConversions;
            }
            // Runs for every test: afterwards the sent list and the stored next-request date are
            // empty, so each test sees only its own traffic and a button that starts enabled.
            module.SetLoggedUserId("me");
            module.Logout();
            server.Sent.Clear();
            ItemRequestProvider.ProvideDateOfNextItemRequestedRepository().Clear();
            FrameLoop.RunFrames(2);
        }

        [Fact]
        public void AskingForLivesSendsTheRequestToTheMatesAndTheButtonWaitsForTheTimeTheServerGives()
        {
            var view = new ButtonView();
            var presenter = ItemRequestButtonPresenterProvider.Provide(view);
            presenter.Init();
            presenter.OnResume();
            FrameLoop.RunFrames(3);
            // Enabled because no next-request date is stored yet.
            Assert.True(view.Enabled);

            presenter.OnButtonPressed();
            FrameLoop.RunFrames(3);
            // Single also proves that pressing once sent exactly one message.
            var sent = Assert.IsType<ItemRequestCreate>(server.Sent.Single());
            Assert.Equal("life", sent.itemId);
            Assert.Equal(new[] { "mate1", "mate2" }, sent.requestees);
            Assert.Equal("createItemRequest", sent.GetType());

            // 3600000 ms is 3600 s; the view counts in seconds, and the lower bound of 3590 allows
            // for the frames that pass before it is read.
            server.Emit("remainingTimeToNextItemRequestCreation", new TimeToNextItemRequestDto { timeToNextItemRequestCreation = 3600000 });
            FrameLoop.RunFrames(3);
            Assert.False(view.Enabled);
            Assert.True(view.RemainingTimeShown);
            Assert.InRange(view.SecondsRemaining, 3590, 3600);
        }

        [Fact]
        public void ALongerWaitTheServerGivesDuringACountdownKeepsTheButtonLockedPastTheFirstWait()
        {
            var view = new ButtonView();
            var presenter = ItemRequestButtonPresenterProvider.Provide(view);
            presenter.Init();
            presenter.OnResume();
            FrameLoop.RunFrames(3);
            // A first wait of 5000 ms, that is 5 s, locks the button.
            server.Emit("remainingTimeToNextItemRequestCreation", new TimeToNextItemRequestDto { timeToNextItemRequestCreation = 5000 });
            FrameLoop.RunFrames(3);
            Assert.False(view.Enabled);

            // The one-hour wait arrives while the 5 s countdown is running.
            server.Emit("remainingTimeToNextItemRequestCreation", new TimeToNextItemRequestDto { timeToNextItemRequestCreation = 3600000 });
            var changed = Time.time;
            // Frames run until more than 10 s of game time have passed, well beyond the first 5 s
            // wait; the button must still be locked, with about 3590 s left.
            RunFramesUntil(() => Time.time > changed + 10, pauseMilliseconds: 0);

            Assert.False(view.Enabled);
            Assert.InRange(view.SecondsRemaining, 3580, 3600);
            // Releases the presenter before the shared module is used by the next test.
            presenter.OnDestroy();
        }

        [Fact]
        public void AMatesRequestCanBeGivenToOnceAndOwnRequestsNot()
        {
            // Delivered at once to the module's subscription on "itemRequestUpdated"; both
            // requests have 60000 ms left, so neither counts as expired.
            server.Emit("itemRequestUpdated", new ItemRequestUpdatesDto
            {
                list = new List<ItemRequestDto> { Request("r1", "mate1", 60000), Request("r2", "me", 60000) }
            });
            List<ItemRequestView> shown = null;
            module.LoadItemRequests().Subscribe(list => shown = list);
            // Sorted by id because the test does not assert the list's order.
            Assert.Equal(new[] { "r1", "r2" }, shown.Select(r => r.Id).OrderBy(id => id));
            Assert.True(shown.Single(r => r.Id == "r1").CanContribute("me"));

            ItemRequestProvider.ProvideContributeItemRequest().Execute("r1").Subscribe();
            var contribution = Assert.IsType<ItemRequestContribution>(server.Sent.Single());
            Assert.Equal("r1", contribution.itemRequestId);

            Exception error = null;
            // Contributing to one's own request fails before anything is sent; Single on the sent
            // list shows that no second message went out.
            ItemRequestProvider.ProvideContributeItemRequest().Execute("r2").Subscribe(_ => { }, e => error = e);
            Assert.IsType<UserCannotContributeToItsOwnItemRequest>(error);
            Assert.Single(server.Sent);
        }

        [Fact]
        public void ARequestWhoseTimeIsOverIsDeletedAsExpired()
        {
            var deleted = new List<ItemRequestDeleted>();
            module.ObserveItemRequestDeleted().Subscribe(deleted.Add);

            // A remainingTime of 0 marks "old" as expired; the test expects its Expired deletion
            // during this Emit and only "new" left afterwards.
            server.Emit("itemRequestUpdated", new ItemRequestUpdatesDto
            {
                list = new List<ItemRequestDto> { Request("old", "mate1", 0), Request("new", "mate2", 60000) }
            });

            Assert.Equal(new[] { new ItemRequestDeleted("old", DeleteReason.Expired) }, deleted);
            List<ItemRequestView> shown = null;
            module.LoadItemRequests().Subscribe(list => shown = list);
            Assert.Equal(new[] { "new" }, shown.Select(r => r.Id));
        }

        [Fact]
        public void AMatesContributionToTheRequestIsGivenToClaimThoughNoButtonPositionWasSaved()
        {
            // Subscribed before the Emit, because the fake server's Subject does not replay
            // earlier events.
            var toClaim = new List<ItemRequestContributionView>();
            module.ObserveContributionsToClaimAsRequester().Subscribe(e => toClaim.Add(e.GetContribution()));
            var request = Request("mine", "me", 60000);
            // Of these two contributions, the test expects only "mine-0", whose first status is
            // ACTIVE, to be offered for claiming.
            request.contributions.Add(new ContributionDto("mine-0", "mate1", "ACTIVE", "ACTIVE"));
            request.contributions.Add(new ContributionDto("mine-1", "mate2", "CONSUMED", "ACTIVE"));

            server.Emit("itemRequestUpdated", new ItemRequestUpdatesDto { list = new List<ItemRequestDto> { request } });

            var claim = Assert.Single(toClaim);
            Assert.Equal(new[] { "mine-0" }, claim.Ids);
            Assert.Equal("mine", claim.ItemRequestId);
        }

        /// <summary>
        /// Builds an active "life" request tagged "home", with no contributions, at most 5
        /// contributions and createdAt 0; remainingTime, in milliseconds, decides whether it counts
        /// as expired.
        /// </summary>
        private static ItemRequestDto Request(string id, string requester, long remainingTime)
        {
            return new ItemRequestDto
            {
                id = id, requester = requester, requesterName = requester, itemId = "life", createdAt = 0,
                contributions = new List<ContributionDto>(), maxContributions = 5, status = "ACTIVE",
                tag = "home", remainingTime = remainingTime
            };
        }

        /// <summary>
        /// Send records the message and answers at once with default(T), which is null for
        /// reference types. ObserveEvents and Emit reach the same per-type Subject, created on
        /// first use by either of them. A body emitted before anyone observes that type is lost.
        /// </summary>
        private class ServerMessages : MessagesService
        {
            public readonly List<Message> Sent = new List<Message>();
            private readonly Dictionary<string, Subject<object>> events = new Dictionary<string, Subject<object>>();

            public UniRx.IObservable<T> Send<T>(Message message)
            {
                Sent.Add(message);
                return Observable.Return(default(T));
            }

            public UniRx.IObservable<T> ObserveEvents<T>(string type)
            {
                // The cast throws InvalidCastException if an emitted body is not a T.
                return Events(type).Select(e => (T) e);
            }

            public bool IsConnected()
            {
                // Always reports a live connection, so the module never waits to connect.
                return true;
            }

            public UniRx.IObservable<bool> GetConnectionObservable()
            {
                return Observable.Return(true);
            }

            public void Emit(string type, object body)
            {
                Events(type).OnNext(body);
            }

            private Subject<object> Events(string type)
            {
                Subject<object> subject;
                if (!events.TryGetValue(type, out subject))
                {
                    events[type] = subject = new Subject<object>();
                }
                return subject;
            }
        }

        /// <summary>
        /// Records only the enabled state, whether the countdown is visible and the last seconds
        /// value; messages and component toggles are ignored.
        /// </summary>
        private class ButtonView : ItemRequestButtonView
        {
            public bool Enabled;
            public bool RemainingTimeShown;
            public int SecondsRemaining;

            public void SetMessage(string message) { }
            public void ShowRemainingTime() { RemainingTimeShown = true; }
            public void HideRemainingTime() { RemainingTimeShown = false; }
            public void UpdateRemainingTime(int secondsRemaining) { SecondsRemaining = secondsRemaining; }
            public void EnableButton() { Enabled = true; }
            public void DisableButton() { Enabled = false; }
            public void EnableButtonComponent() { }
            public void DisableButtonComponent() { }
        }

        /// <summary>
        /// Returns every key unchanged, so labels equal their text keys.
        /// </summary>
        private class KeyTexts : I18nTexts
        {
            public string GetText(string key) { return key; }
            public string GetText(string key, params object[] replaceObj) { return key; }
        }

        private class NoSprites : ItemRequestSpriteService
        {
            /// <summary>
            /// Returns no sprite for any id; no test checks images.
            /// </summary>
            public Sprite GetSprite(string id) { return null; }
        }
    }
}
