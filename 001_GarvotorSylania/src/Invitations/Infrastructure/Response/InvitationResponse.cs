/*
 * Deserializes the server's reply envelope, which holds a success flag, a result and an error. It
 * converts the envelope to a Maybe invitation or to a cancellation outcome.
 */
using System.Collections.Generic;
using Functional.Maybe;
using Newtonsoft.Json;
using Domain = Garvotor.Sylania.Invitations.Core.Domain;

namespace Garvotor.Sylania.Invitations.Infrastructure.Response
{
    public class InvitationResponse
    {
        [JsonProperty("result")] public InvitationSummaryResponse Result;

        [JsonProperty("success")] public bool Success;
        [JsonProperty("error")] public InvitationErrorResponse InvitationErrorResponse;
        
        private readonly IDictionary<Error, int> errorCodes;

        private enum Error
        {
            Expired,
            AlreadyAccepted,
            AlreadyRejected
        }

        /// <summary>
        /// Json.NET creates the object through this parameterless constructor, so errorCodes is
        /// filled before the lookups below.
        /// </summary>
        public InvitationResponse()
        {
            errorCodes = new Dictionary<Error, int>
            {
                {Error.Expired, 1020},
                {Error.AlreadyAccepted, 1021},
                {Error.AlreadyRejected, 1022}
            };
        }

        public static InvitationResponse Deserialize(string body)
        {
            return JsonConvert.DeserializeObject<InvitationResponse>(body);
        }

        /// <summary>
        /// On failure Result is not read, so the reply yields Nothing.
        /// </summary>
        public Maybe<Domain.Invitation> ToInvitation()
        {
            return Success ? Result.ToInvitation().ToMaybe() : Maybe<Domain.Invitation>.Nothing;
        }

        /// <summary>
        /// Success short-circuits, so the error object is read only on failure; for example, code
        /// 1022 gives true, while 1021 (already accepted) gives false.
        /// </summary>
        public bool ToCancellationSuccess()
        {
            return Success || WasAlreadyRejected() || IsExpired();
        }

        private bool WasAlreadyRejected()
        {
            return InvitationErrorResponse.Code == errorCodes[Error.AlreadyRejected];
        }

        private bool IsExpired()
        {
            return InvitationErrorResponse.Code == errorCodes[Error.Expired];
        }
    }
}
