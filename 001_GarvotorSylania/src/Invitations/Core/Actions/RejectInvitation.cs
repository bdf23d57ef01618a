/*
 * Rejects the stored invitation through the gateway with a reason and logs the rejection to
 * metrics.
 */
using Functional.Maybe;
using Garvotor.Sylania.Invitations.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.Invitations.Core.Actions
{
    public class RejectInvitation
    {
        private readonly InvitationGateway invitationGateway;
        private readonly InvitationRepository invitationRepository;
        private readonly Metrics metrics;

        public RejectInvitation()
        {
        }

        public RejectInvitation(InvitationGateway invitationGateway, InvitationRepository invitationRepository,
            Metrics metrics)
        {
            this.invitationGateway = invitationGateway;
            this.invitationRepository = invitationRepository;
            this.metrics = metrics;
        }


        public virtual IObservable<Unit> Execute(string reason)
        {
            return invitationRepository.Get()
                .SelectOrElse(invitation => SendRequest(invitation, reason), Observable.ReturnUnit);
        }

        private IObservable<Unit> SendRequest(Invitation invitation, string reason)
        {
            return invitationGateway.RejectInvitation(invitation.Id)
                .Do(_ => metrics.RejectInvitation(invitation.GetGuestId(), invitation.GetCreatorId(), invitation.Id, reason))
                .DoOnSubscribe(invitationRepository.Clear);
        }
    }
}
