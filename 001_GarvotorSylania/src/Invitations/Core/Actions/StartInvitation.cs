/*
 * Starts an invitation to the given guest. When the gateway returns one, it stores it as the
 * current invitation and logs it with the referral.
 */
using System;
using Functional.Maybe;
using Garvotor.Sylania.Invitations.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.Invitations.Core.Actions
{
    public class StartInvitation
    {
        private readonly InvitationGateway invitationGateway;
        private readonly InvitationRepository invitationRepository;
        private readonly IObserver<Exception> errorPublisher;
        private readonly Metrics metrics;

        protected StartInvitation()
        {
        }

        public StartInvitation(InvitationGateway invitationGateway, InvitationRepository invitationRepository,
            IObserver<Exception> errorPublisher, Metrics metrics)
        {
            this.invitationGateway = invitationGateway;
            this.invitationRepository = invitationRepository;
            this.errorPublisher = errorPublisher;
            this.metrics = metrics;
        }

        public virtual IObservable<Maybe<Invitation>> Execute(long guestId, InvitationReferral invitationReferral)
        {
            return invitationGateway.StartInvitation(guestId)
                .Do(maybe => maybe.Do(invitation =>
                    {
                        // Put takes a Maybe, so the unwrapped invitation is wrapped again.
                        invitationRepository.Put(invitation.ToMaybe());
                        metrics.StartInvitation(invitation.GetGuestId(), invitation.GetCreatorId(), invitation.Id, invitationReferral);
                    }))
                .PublishError(errorPublisher);
        }
    }
}
