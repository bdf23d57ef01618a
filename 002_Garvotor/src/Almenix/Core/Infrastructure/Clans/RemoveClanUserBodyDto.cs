/*
 * Serializable body pairing a clan id with a user id.
 */
namespace Almenix.Core.Infrastructure.Clans
{
    using System;

    [Serializable]
    public class RemoveClanUserBodyDto
    {
        public string clanId;
        public string userId;
    }
}
