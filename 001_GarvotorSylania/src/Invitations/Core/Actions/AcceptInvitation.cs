/*
 * Accepts the invitation kept in InvitationRepository through the gateway, passing along the
 * caller's success and error callbacks.
 */
using System;
using Functional.Maybe;
using Garvotor.Sylania.Invitations.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.Invitations.Core.Actions
{
    public class AcceptInvitation
    {
        private readonly InvitationGateway invitationGateway;
        private readonly InvitationRepository invitationRepository;
        private readonly IObserver<Exception> errorPublisher;

        protected AcceptInvitation()
        {
        }

        public AcceptInvitation(InvitationGateway invitationGateway, InvitationRepository invitationRepository,
            IObserver<Exception> errorPublisher)
        {
            this.invitationGateway = invitationGateway;
            this.invitationRepository = invitationRepository;
            this.errorPublisher = errorPublisher;
        }

        public virtual IObservable<Unit> Execute(Action onSuccess, Action<AcceptError> onError)
        {
            // With no stored invitation the stream fails with an exception instead. The repository
            // is cleared only on completion, so after any error the invitation stays stored.
            // PublishError is applied last, so it sees both gateway failures and the
            // missing-invitation case.
            return invitationRepository.Get()
                .SelectOrElse(
                    value => invitationGateway.AcceptInvitation(value.Id, onSuccess, onError),
                    ThrowsNoInvitationException)
                .DoOnCompleted(() => invitationRepository.Clear())
                .PublishError(errorPublisher);
        }

        private IObservable<Unit> ThrowsNoInvitationException()
        {
            return Observable.Throw<Unit>(new Exception("No invitation to accept"));
        }
    }
}
