/*
 * Polls the server until the invitation kept in InvitationRepository stops being active. Each
 * Execute cycle waits one interval on the given scheduler, reads the stored invitation, refetches
 * it by id through InvitationGateway and writes the answer back. Polling then either starts
 * another cycle or emits the inactive invitation. An empty store or an empty server answer raises
 * InvitationNotFoundException, and any error clears the repository before going to errorPublisher.
 */
using Garvotor.Sylania.Invitations.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using System;
using UniRx;

namespace Garvotor.Sylania.Invitations.Core.Actions
{
    public class WaitForCurrentInvitationResult
    {
        private readonly InvitationRepository repository;
        private readonly InvitationGateway gateway;
        private readonly IObserver<Exception> errorPublisher;
        private readonly IScheduler scheduler;
        private readonly double pollingIntervalInSeconds;

        /// <summary>
        /// Leaves every field at its default; Execute is virtual so a subclass can replace it.
        /// </summary>
        protected WaitForCurrentInvitationResult() { }

        public WaitForCurrentInvitationResult(InvitationRepository repository,
            InvitationGateway gateway,
            IObserver<Exception> errorPublisher,
            IScheduler scheduler,
            double pollingIntervalInSeconds)
        {
            this.repository = repository;
            this.gateway = gateway;
            this.errorPublisher = errorPublisher;
            this.scheduler = scheduler;
            this.pollingIntervalInSeconds = pollingIntervalInSeconds;
        }

        public virtual IObservable<Invitation> Execute()
        {
            // The timer fires only once, and repetition comes only from Polling. An invitation
            // that is active on two fetches and inactive on the third is emitted after three
            // intervals.
            return Observable.Timer(TimeSpan.FromSeconds(pollingIntervalInSeconds), scheduler)
                .Select(_ => repository.Get())
                .SelectMany(maybe => maybe.SelectOrElse(
                        invitation => gateway.GetInvitation(invitation.Id),
                        () => Observable.Throw<Maybe<Invitation>>(new InvitationNotFoundException())
                    )
                )
                .Do(updatedInvitation => repository.Put(updatedInvitation))
                .SelectMany(maybe => maybe.SelectOrElse(
                    invitation => Polling(invitation),
                    () => Observable.Throw<Invitation>(new InvitationNotFoundException())
                ))
                .DoOnError(_ => repository.Clear())
                .PublishError(errorPublisher);
        }

        private IObservable<Invitation> Polling(Invitation invitation)
        {
            // Defer builds the next cycle only on subscription, and the catch turns a throw while
            // building it into an error.
            return Observable.Defer(() =>
            {
                try
                {
                    return invitation.IsActive ? Execute() : Observable.Return(invitation);
                }
                catch (Exception exception) { return Observable.Throw<Invitation>(exception); }
            });
        }

        public class InvitationNotFoundException : Exception { }
    }
}
