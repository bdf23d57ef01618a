/*
 * Serializable pair of a clan id and a user id, with no behaviour.
 */
using System;

namespace Almenix.Core.Infrastructure.Clans
{
    [Serializable]
    public class AddClanUserBodyDto
    {
        public string clanId;
        public string userId;
    }
}
