/*
 * Cancels the stored invitation through the gateway, logs the outcome to metrics and clears the
 * repository once the stream completes.
 */
using System;
using Functional.Maybe;
using Garvotor.Sylania.Invitations.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.Invitations.Core.Actions
{
    public class CancelInvitation
    {
        private readonly InvitationGateway invitationGateway;
        private readonly InvitationRepository invitationRepository;
        private readonly Metrics metrics;
        private readonly IObserver<Exception> errorReporter;

        protected CancelInvitation()
        {
        }

        public CancelInvitation(
            InvitationGateway invitationGateway,
            InvitationRepository invitationRepository,
            Metrics metrics,
            IObserver<Exception> errorReporter
        )
        {
            this.invitationGateway = invitationGateway;
            this.invitationRepository = invitationRepository;
            this.metrics = metrics;
            this.errorReporter = errorReporter;
        }

        public virtual IObservable<bool> Execute()
        {
            // Without a stored invitation an empty stream completes at once, so the clear still
            // runs and nothing is sent.
            return invitationRepository.Get()
                .SelectOrElse(value => invitationGateway.CancelInvitation(value.Id).Do(
                        success => metrics.CancelInvitation(value.GetGuestId(), value.GetCreatorId(), value.Id, GuestAlreadyAccepted(success))),
                    () => Observable.Empty<bool>())
                .DoOnCompleted(invitationRepository.Clear)
                .PublishError(errorReporter);
        }

        /// <summary>
        /// A false result from the gateway is read as the guest having already accepted, so success
        /// false is logged as true here.
        /// </summary>
        private static bool GuestAlreadyAccepted(bool success)
        {
            return !success;
        }
    }
}
