/*
 * Message DTO carrying a clan id and a user id. With fills both fields, and GetType returns the
 * "addClanUser" type tag held in the public Type constant.
 */
using System;
using Almenix.Core.Infrastructure.WebSocket;

namespace Almenix.Core.Infrastructure.Clans
{
    [Serializable]
    public class AddClanUserMessageDto : MessageDto
    {
        public const string Type = "addClanUser";
        
        public string clanId;
        public string userId;
        
        public static AddClanUserMessageDto With(string clanId, string userId)
        {
            return new AddClanUserMessageDto {clanId = clanId, userId = userId};
        }

        public override string GetType()
        {
            return Type;
        }
    }
}
