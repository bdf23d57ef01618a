/*
 * Defines the message for the friends ranking request: it has no fields, and its GetType gives the
 * request type string getFriendsRanking, which FriendsRankingService uses as Request.type.
 */
using System;
using Almenix.Core.Infrastructure.WebSocket;

namespace SocialModule.Core.Infraestructure.Ranking.Users
{
    [Serializable]
    public class FriendsRankingRequestDto : MessageDto
    {
        public FriendsRankingRequestDto()
        {
        }

        public override string GetType()
        {
            return "getFriendsRanking";
        }
    }
}
