/*
 * Error object of a server reply; callers branch on Code, not on Reason.
 */
using Newtonsoft.Json;

namespace Garvotor.Sylania.Invitations.Infrastructure.Response
{
    public class InvitationErrorResponse
    {
        [JsonProperty("code")] public int Code;

        [JsonProperty("reason")] public string Reason;
    }
}
