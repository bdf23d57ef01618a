using System;
using System.Collections.Generic;
using Functional.Maybe;
using Garvotor.Sylania.Invitations.Core.Actions;
using Garvotor.Sylania.Invitations.Core.Domain;
using Garvotor.Sylania.Shared.Core;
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
            findActiveInvitation.Execute(true).Subscribe(invitation => found = invitation);
            var accepted = false;
            acceptInvitation.Execute(() => accepted = true, _ => { }).Subscribe(_ => { }, _ => { });
            acceptInvitation.Execute(() => { }, _ => { }).Subscribe(_ => { }, _ => { });

            Assert.Equal("creator", found.Value.GetCreatorUsername().TrimStart('@'));
            Assert.True(accepted);
            Assert.Equal(new long[] { 42 }, gateway.Accepted);
            Assert.Equal("No invitation to accept", Assert.Single(errors).Message);
        }

        private class InMemoryInvitationGateway : InvitationGateway
        {
            public readonly List<long> Accepted = new List<long>();

            private readonly Invitation active = new Invitation(42,
                new InvitationPlayer(UserProfile.NotFromFacebook(1, "creator")),
                new InvitationPlayer(UserProfile.NotFromFacebook(2, "guest")),
                InvitationState.PENDING, true, InvitationType.FRIENDLY_TEAM_DUEL);

            public global::UniRx.IObservable<Maybe<Invitation>> StartInvitation(long guestId)
            {
                return Observable.Return(active.ToMaybe());
            }

            public global::UniRx.IObservable<Maybe<Invitation>> FindActiveInvitation()
            {
                return Observable.Return(active.ToMaybe());
            }

            public global::UniRx.IObservable<Maybe<Invitation>> GetInvitation(long invitationId)
            {
                return Observable.Return(active.ToMaybe());
            }

            public global::UniRx.IObservable<bool> CancelInvitation(long id)
            {
                return Observable.Return(true);
            }

            public global::UniRx.IObservable<Unit> AcceptInvitation(long id, Action onSuccess, Action<AcceptError> onError)
            {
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
