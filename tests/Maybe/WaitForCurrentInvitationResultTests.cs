/*
 * Runs WaitForCurrentInvitationResult against an in-memory repository and a gateway that answers
 * from a queue. Errors are gathered from the error subject, results from the subscription. The
 * tests assert right after subscribing, so the whole run must finish inside Execute().Subscribe;
 * WaitFor passes Scheduler.Immediate to that end. One case covers an invitation that is stored and
 * polled until it finishes; the other covers an empty repository.
 */
using System;
using System.Collections.Generic;
using Functional.Maybe;
using Garvotor.Sylania.Invitations.Core.Actions;
using Garvotor.Sylania.Invitations.Core.Domain;
using UniRx;
using Xunit;

namespace Tests.Maybe
{
    // The invitation rule rests on Maybe: the repository's stored invitation (a Maybe that starts empty)
    // and the server's answer (a Maybe) each choose, through SelectOrElse, between asking on and failing
    // with InvitationNotFoundException.
    public class WaitForCurrentInvitationResultTests
    {
        [Fact]
        public void PollsWhileTheInvitationIsActiveThenEmitsTheFinishedOneAndKeepsIt()
        {
            var repository = new InvitationRepository();
            // The stored invitation, id 7, is active, so the rule must ask the server about it.
            repository.Put(Invitation(7, true).ToMaybe());
            // The server first answers that invitation 7 is still active, then that it has
            // finished. With only two answers queued, a third ask would throw.
            var gateway = new ServerAnswers(Invitation(7, true), Invitation(7, false));
            var errors = new List<Exception>();
            var results = new List<Invitation>();

            WaitFor(repository, gateway, errors).Execute().Subscribe(results.Add);

            // Two asks for id 7, one for each queued answer.
            Assert.Equal(new long[] { 7, 7 }, gateway.AskedIds);
            Assert.Single(results);
            Assert.False(results[0].IsActive);
            // Same checks reference identity: the repository keeps the very invitation that was
            // emitted.
            Assert.Same(results[0], repository.Get().Value);
            Assert.Empty(errors);
        }

        [Fact]
        public void WithNoInvitationStoredTheServerIsNotAskedAndNotFoundIsPublished()
        {
            var repository = new InvitationRepository();
            // One answer is queued, but with nothing stored it is never dequeued.
            var gateway = new ServerAnswers(Invitation(7, false));
            var errors = new List<Exception>();
            var results = new List<Invitation>();

            WaitFor(repository, gateway, errors).Execute().Subscribe(results.Add);

            Assert.Empty(gateway.AskedIds);
            Assert.Empty(results);
            // Exactly one error is published, and it is InvitationNotFoundException.
            Assert.IsType<WaitForCurrentInvitationResult.InvitationNotFoundException>(Assert.Single(errors));
            // The repository stays empty.
            Assert.False(repository.Get().HasValue);
        }

        private static WaitForCurrentInvitationResult WaitFor(InvitationRepository repository, InvitationGateway gateway, List<Exception> errors)
        {
            var errorPublisher = new Subject<Exception>();
            // Every exception put on the subject is collected for the asserts.
            errorPublisher.Subscribe(errors.Add);
            return new WaitForCurrentInvitationResult(repository, gateway, errorPublisher, Scheduler.Immediate, 0);
        }

        private static Invitation Invitation(long id, bool isActive)
        {
            // An active invitation is PENDING; an inactive one is ACCEPTED.
            var state = isActive ? InvitationState.PENDING : InvitationState.ACCEPTED;
            return new Invitation(id, null, null, state, isActive, InvitationType.FRIENDLY_TEAM_DUEL);
        }

        // The server's side: answers GetInvitation with the given invitations in turn.
        private class ServerAnswers : InvitationGateway
        {
            private readonly Queue<Invitation> answers;

            public ServerAnswers(params Invitation[] answers)
            {
                // Answers come back in the order given to the constructor. Dequeue throws
                // InvalidOperationException once the queue is empty.
                this.answers = new Queue<Invitation>(answers);
            }

            public List<long> AskedIds { get; } = new List<long>();

            public global::UniRx.IObservable<Maybe<Invitation>> GetInvitation(long invitationId)
            {
                // Each ask records its id before the answer is taken, so AskedIds counts asks even
                // if the dequeue then throws.
                AskedIds.Add(invitationId);
                return Observable.Return(answers.Dequeue().ToMaybe());
            }

            public global::UniRx.IObservable<Maybe<Invitation>> StartInvitation(long guestId)
            {
                // The rule under test uses only GetInvitation; the other members throw if they are
                // called.
                throw new NotSupportedException();
            }

            public global::UniRx.IObservable<Maybe<Invitation>> FindActiveInvitation()
            {
                throw new NotSupportedException();
            }

            public global::UniRx.IObservable<bool> CancelInvitation(long id)
            {
                throw new NotSupportedException();
            }

            public global::UniRx.IObservable<Unit> AcceptInvitation(long id, System.Action onSuccess, Action<AcceptError> onError)
            {
                throw new NotSupportedException();
            }

            public global::UniRx.IObservable<Unit> RejectInvitation(long id)
            {
                throw new NotSupportedException();
            }
        }
    }
}
