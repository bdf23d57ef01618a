using Almenix.Core.Infrastructure.Clans.Rankings;
using System;

namespace SocialModule.Core.Infraestructure.Ranking.Users
{
    /// <summary>
    /// One ranking entry: the player and the player's clan.
    /// </summary>
    [Serializable]
    public class UserRankingDto
    {
        // ReSharper disable once NotAccessedField.Global
        public UserDto user;
        
        // ReSharper disable once NotAccessedField.Global
        public UserClanDTO clan;
    }
}
