/*
 * Message that asks to remove a user from a clan: With sets both ids, GetType returns
 * "removeClanUser", and ToString prints both ids.
 */
namespace Almenix.Core.Infrastructure.Clans
{
    using Almenix.Core.Infrastructure.WebSocket;
    using System;

    [Serializable]
    public class RemoveClanUserMessageDto : MessageDto
    {
        public string clanId;
        public string userId;

        public static RemoveClanUserMessageDto With(string clanId, string userId)
        {
            return new RemoveClanUserMessageDto { clanId = clanId, userId = userId };
        }

        public override string ToString()
        {
            return $"ClanId: {clanId}, UserId: {userId}";
        }

        public override string GetType()
        {
            return "removeClanUser";
        }
    }
}
