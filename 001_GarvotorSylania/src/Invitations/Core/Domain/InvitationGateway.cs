/*
 * Invitation operations returned as observables. Start, find and get return Maybe, so a missing
 * invitation is a value rather than an error. Accept also reports through success and AcceptError
 * callbacks.
 */
using Garvotor.Sylania.Invitations.Core.Actions;
using Functional.Maybe;
using System;
using UniRx;

namespace Garvotor.Sylania.Invitations.Core.Domain
{
    public interface InvitationGateway
    {
        IObservable<Maybe<Invitation>> StartInvitation(long guestId);
        IObservable<Maybe<Invitation>> FindActiveInvitation();
        IObservable<Maybe<Invitation>> GetInvitation(long invitationId);
        IObservable<bool> CancelInvitation(long id);
        IObservable<Unit> AcceptInvitation(long id, Action onSuccess, Action<AcceptError> onError);
        IObservable<Unit> RejectInvitation(long id);
    }
}
