/*
 * Implements InvitationGateway over HTTP. Each method appends a path to resolver.UserBaseUrl(),
 * sends a GET or a JSON POST through HttpGateway, and turns the response body into domain values
 * through InvitationResponse. Start, find and get pass their streams through
 * RethrowInvalidSession; cancel, accept and reject do not.
 */
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Invitations.Core.Actions;
using Garvotor.Sylania.Invitations.Core.Domain;
using Garvotor.Sylania.Invitations.Infrastructure.Response;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using Newtonsoft.Json.Linq;
using System;
using UniRx;

namespace Garvotor.Sylania.Invitations.Infrastructure
{
    public class HTTPInvitationGateway : InvitationGateway
    {
        private const int ServerErrorCode = 500;

        private readonly UrlResolver resolver;
        private readonly HttpGateway httpGateway;

        public HTTPInvitationGateway(UrlResolver resolver, HttpGateway httpGateway)
        {
            this.resolver = resolver;
            this.httpGateway = httpGateway;
        }

        /// <summary>
        /// Emits Nothing when the server reports success as false, otherwise the created
        /// invitation; the request body is {"guest_id": guestId}.
        /// </summary>
        public IObservable<Maybe<Invitation>> StartInvitation(long guestId)
        {
            var url = resolver.UserBaseUrl() + "/v1/invitation/start";
            var body = new JObject {{"guest_id", guestId}};

            return httpGateway
                .Post(url, body)
                .Select(response => InvitationResponse.Deserialize(response.Body).ToInvitation())
                .RethrowInvalidSession();
        }

        /// <summary>
        /// A 204 reply has no body to parse, so it maps straight to Nothing, meaning no active
        /// invitation.
        /// </summary>
        public IObservable<Maybe<Invitation>> FindActiveInvitation()
        {
            var url = resolver.UserBaseUrl() + "/v1/invitation/active";

            return httpGateway.Get(url).Select(response =>
                    response.ResponseCode == 204
                        ? Maybe<Invitation>.Nothing
                        : InvitationResponse.Deserialize(response.Body).ToInvitation())
                .RethrowInvalidSession();
        }

        /// <summary>
        /// Same 204 handling as FindActiveInvitation; WaitForCurrentInvitationResult treats the
        /// resulting Nothing as a lost invitation and stops polling with an error.
        /// </summary>
        public IObservable<Maybe<Invitation>> GetInvitation(long invitationId)
        {
            var url = resolver.UserBaseUrl() + "/v1/invitation/" + invitationId;

            return httpGateway.Get(url).Select(response =>
                    response.ResponseCode == 204
                        ? Maybe<Invitation>.Nothing
                        : InvitationResponse.Deserialize(response.Body).ToInvitation())
                .RethrowInvalidSession();
        }

        /// <summary>
        /// Emits true when the server succeeds or reports the invitation as already rejected or
        /// expired, so those outcomes count as cancelled; see ToCancellationSuccess.
        /// </summary>
        public IObservable<bool> CancelInvitation(long id)
        {
            var url = resolver.UserBaseUrl() + "/v1/invitation/cancel";
            var body = new JObject {{"invitation_id", id}};

            return httpGateway.Post(url, body)
                .Select(response => InvitationResponse.Deserialize(response.Body).ToCancellationSuccess());
        }

        /// <summary>
        /// The callbacks run inside Do, so they fire only once the returned stream is subscribed,
        /// before its single Unit reaches the subscriber.
        /// </summary>
        public IObservable<Unit> AcceptInvitation(long id, Action onSuccess, Action<AcceptError> onError)
        {
            var url = resolver.UserBaseUrl() + "/v1/invitation/accept";
            var body = new JObject {{"invitation_id", id}};
            return httpGateway.Post(url, body)
                .Select(response => InvitationResponse.Deserialize(response.Body))
                .Do(response =>
                {
                    // On failure, code 1011 maps to Expired and every other code to
                    // Canceled.
                    if (response.Success)
                        onSuccess();
                    else
                        onError(response.InvitationErrorResponse.Code == 1011
                            ? AcceptError.Expired
                            : AcceptError.Canceled);
                })
                .AsUnitObservable();
        }

        /// <summary>
        /// The reply body is not parsed, so success and error codes in it are ignored and only Unit
        /// is emitted.
        /// </summary>
        public virtual IObservable<Unit> RejectInvitation(long id)
        {
            var url = resolver.UserBaseUrl() + "/v1/invitation/reject";
            var body = new JObject {{"invitation_id", id}};

            return httpGateway.Post(url, body).AsUnitObservable();
        }
    }
}
