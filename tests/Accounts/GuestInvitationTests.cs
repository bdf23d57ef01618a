/*
 * Exercises the guest side of an invitation: finding the active one, accepting it, and accepting
 * from the popup. The first and third tests use an in-memory gateway whose only invitation has id
 * 42; the second sends the accept to a loopback HTTP API that reports an error. The nested classes
 * record what the jobs and the presenter pass on, so the asserts can count accepted ids and opened
 * battles.
 */
using System;
using System.Collections.Generic;
using Functional.Maybe;
using Garvotor.Sylania.Invitations.Core.Actions;
using Garvotor.Sylania.Invitations.Core.Domain;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Invitations.Infrastructure;
using Garvotor.Sylania.Invitations.Presentation;
using Garvotor.Sylania.Invitations.UnityDelivery;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Infraestructure;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using System.IO;
using UnityEngine;
using UniRx;
using Xunit;

namespace Tests.Accounts
{
    public class GuestInvitationTests
    {
        [Fact]
        public void TheGuestAcceptsTheActiveInvitationOnceAndASecondAcceptIsAnError()
        {
            var gateway = new InMemoryInvitationGateway();
            var repository = new InvitationRepository();
            var errors = new List<Exception>();
            var errorPublisher = new Subject<Exception>();
            errorPublisher.Subscribe(errors.Add);
            var findActiveInvitation = new FindActiveInvitation(gateway, repository);
            var acceptInvitation = new AcceptInvitation(gateway, repository, errorPublisher);

            Maybe<Invitation> found = Maybe<Invitation>.Nothing;
            // FindActiveInvitation takes both the gateway and the repository, and the first accept
            // below relies on the invitation found here.
            findActiveInvitation.Execute(true).Subscribe(invitation => found = invitation);
            var accepted = false;
            // Each Subscribe passes an error handler, so an error sent through the observable does
            // not throw out of the test.
            acceptInvitation.Execute(() => accepted = true, _ => { }).Subscribe(_ => { }, _ => { });
            // The second accept finds nothing left to accept: it never reaches the gateway, which
            // records only one id, and publishes the single "No invitation to accept" error.
            acceptInvitation.Execute(() => { }, _ => { }).Subscribe(_ => { }, _ => { });

            Assert.Equal("creator", found.Value.GetCreatorUsername().TrimStart('@'));
            Assert.True(accepted);
            Assert.Equal(new long[] { 42 }, gateway.Accepted);
            Assert.Equal("No invitation to accept", Assert.Single(errors).Message);
        }

        [Fact]
        public void AnInvitationTheServerSaysHasExpiredIsReportedAsExpired()
        {
            var folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
            // Only the accept address for user 7 answers, with a failed result carrying an error
            // code; every other path gets 404.
            using (var api = new LocalApi((method, path, body) => path.EndsWith("/users/7/v1/invitation/accept")
                       ? System.Tuple.Create(200, "{\"success\":false,\"error\":{\"code\":1011}}")
                       : System.Tuple.Create(404, "{}")))
            {
                var repository = new InvitationRepository();
                // Puts the in-memory invitation, id 42, in the repository, since this test never
                // runs the find step.
                repository.Put(new InMemoryInvitationGateway().Active.ToMaybe());
                var gateway = new HTTPInvitationGateway(api, new UnityHttpGateway(new UnitySessionStore()));
                var acceptInvitation = new AcceptInvitation(gateway, repository, new Subject<Exception>());

                var accepted = false;
                AcceptError? error = null;
                acceptInvitation.Execute(() => accepted = true, reason => error = reason).Subscribe();
                FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));

                Assert.False(accepted);
                // The test expects that error answer to become AcceptError.Expired and the
                // repository to be emptied.
                Assert.Equal(AcceptError.Expired, error);
                Assert.False(repository.Get().HasValue);
            }
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
        }

        [Fact]
        public void TheGuestAcceptsOnThePopupAndTheFriendlyBattleOpens()
        {
            FrameLoop.Reset();
            var gateway = new InMemoryInvitationGateway();
            var repository = new InvitationRepository();
            repository.Put(gateway.Active.ToMaybe());
            // A friendly team duel battle with id 7; the other arguments are defaults or null.
            var battle = new BattleGame(7, default(BattleState), default(TeamStatus), null, null, DateTime.UtcNow, default(BattleScoreMode),
                BattleMatchMode.FRIENDLY_TEAM_DUEL, null, 0, Maybe<Garvotor.Sylania.BattleMode.Shared.BattlePlayerEloRating>.Nothing, 0);
            var navigator = new RecordingNavigator();
            var popup = new LazyInit<UnityGuestInvitationView>(prefab => UnityEngine.Object.Instantiate(prefab));
            var presenter = new GuestInvitationPresenter(popup, new AcceptInvitation(gateway, repository, new Subject<Exception>()),
                new RejectInvitation(gateway, repository, null), new FoundBattle(battle), null, null, navigator,
                new NoLoader(), new NoLoader(), null);

            // Present shows the popup after one frame; the accept button is found by its child
            // name, and two more frames let the accept, the battle refresh and the navigation
            // finish.
            presenter.Present(gateway.Active);
            FrameLoop.RunFrames(1);
            var shown = popup.Get().gameObject.activeSelf;
            popup.Get().transform.Find("acceptButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            FrameLoop.RunFrames(2);

            Assert.True(shown);
            Assert.Equal(new long[] { 42 }, gateway.Accepted);
            // The navigator must receive, exactly once, the very battle that FoundBattle returned.
            Assert.Same(battle, Assert.Single(navigator.Opened));
            Assert.False(popup.Get().gameObject.activeSelf);
        }

        /// <summary>
        /// Answers every battle refresh with the same battle, whatever match mode is asked for.
        /// </summary>
        private class FoundBattle : RefreshBattle
        {
            private readonly BattleGame battle;

            public FoundBattle(BattleGame battle)
            {
                this.battle = battle;
            }

            public global::UniRx.IObservable<Maybe<BattleGame>> Execute(BattleMatchMode battleMatchMode)
            {
                return Observable.Return(battle.ToMaybe());
            }
        }

        /// <summary>
        /// Records each battle it is asked to open and completes at once.
        /// </summary>
        private class RecordingNavigator : BattleNavigatorGateway
        {
            public readonly List<BattleGame> Opened = new List<BattleGame>();

            public global::UniRx.IObservable<Unit> NavigateToBattle(BattleGame game)
            {
                Opened.Add(game);
                return Observable.ReturnUnit();
            }
        }

        /// <summary>
        /// Passes observables through unchanged and does nothing on Begin and End, so no loading
        /// view is needed.
        /// </summary>
        private class NoLoader : LoaderView
        {
            public global::UniRx.IObservable<T> SetupObservable<T>(global::UniRx.IObservable<T> source) => source;
            public void Begin() { }
            public void End() { }
        }

        private class InMemoryInvitationGateway : InvitationGateway
        {
            public readonly List<long> Accepted = new List<long>();

            /// <summary>
            /// The only invitation this gateway knows: id 42, pending, created by user 1 for guest
            /// user 2.
            /// </summary>
            public readonly Invitation Active = new Invitation(42,
                new InvitationPlayer(UserProfile.NotFromFacebook(1, "creator")),
                new InvitationPlayer(UserProfile.NotFromFacebook(2, "guest")),
                InvitationState.PENDING, true, InvitationType.FRIENDLY_TEAM_DUEL);

            public global::UniRx.IObservable<Maybe<Invitation>> StartInvitation(long guestId)
            {
                return Observable.Return(Active.ToMaybe());
            }

            public global::UniRx.IObservable<Maybe<Invitation>> FindActiveInvitation()
            {
                return Observable.Return(Active.ToMaybe());
            }

            public global::UniRx.IObservable<Maybe<Invitation>> GetInvitation(long invitationId)
            {
                return Observable.Return(Active.ToMaybe());
            }

            /// <summary>
            /// Cancelling always reports true.
            /// </summary>
            public global::UniRx.IObservable<bool> CancelInvitation(long id)
            {
                return Observable.Return(true);
            }

            public global::UniRx.IObservable<Unit> AcceptInvitation(long id, Action onSuccess, Action<AcceptError> onError)
            {
                // Records the id and always reports success, never an AcceptError.
                Accepted.Add(id);
                onSuccess();
                return Observable.ReturnUnit();
            }

            public global::UniRx.IObservable<Unit> RejectInvitation(long id)
            {
                return Observable.ReturnUnit();
            }
        }
    }
}
