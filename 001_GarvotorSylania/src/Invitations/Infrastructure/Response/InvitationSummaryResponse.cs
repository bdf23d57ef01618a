/*
 * Maps the result part of a reply onto a domain Invitation. It takes each player's profile from
 * GetUserProfile().Value and copies the id, type, state and active flag.
 */
using Garvotor.Sylania.Invitations.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure.Response;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Invitations.Infrastructure.Response
{
    public class InvitationSummaryResponse
    {
        [JsonProperty("id")] public long Id;
        [JsonProperty("type")] public InvitationType Type;

        /// <summary>
        /// Becomes Invitation.IsActive, which decides whether WaitForCurrentInvitationResult polls
        /// again.
        /// </summary>
        [JsonProperty("is_active")]
        public bool IsActive;

        [JsonProperty("state")] public InvitationState State;

        [JsonProperty("creator")]
        public OpponentResponse Creator;
        [JsonProperty("guest")]
        public OpponentResponse Guest;

        public Invitation ToInvitation()
        {
            return new Invitation(Id, new InvitationPlayer(Creator.GetUserProfile().Value),
                new InvitationPlayer(Guest.GetUserProfile().Value),
                State, IsActive, Type);
        }
    }
}
