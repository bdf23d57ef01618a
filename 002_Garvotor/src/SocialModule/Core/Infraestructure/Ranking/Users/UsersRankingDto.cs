/*
 * Holds the items array that arrives as the body of a users-ranking reply.
 */
using System;
using UsersRanking.Infrastructure.Services;

namespace SocialModule.Core.Infraestructure.Ranking.Users
{
    [Serializable]
    public class UsersRankingDto
    {
        public UserRankingDto[] items;
    }
}
