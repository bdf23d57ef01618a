/*
 * Serializable shapes of the users ranking reply: a list of items, each pairing a user (id, name,
 * location, and score as a string) with that user's clan id and name.
 */
namespace Almenix.Core.Infrastructure.Clans.Rankings
{
    using System;

    [Serializable]
    public class UsersRankingDto
    {
        public UserRankingDto[] items;
    }

    [Serializable]
    public class UserRankingDto
    {
        public UserDto user;
        public UserClanDTO clan;
    }

    [Serializable]
    public class UserDto
    {
        public string id;
        public string name;
        public string location;
        public string score;
    }

    [Serializable]
    public class UserClanDTO
    {
        public string id;
        public string name;
    }
}
