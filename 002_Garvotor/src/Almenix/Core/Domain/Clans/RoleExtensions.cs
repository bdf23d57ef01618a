/*
 * Converts clan roles between the Role enum, upper-case wire strings, localisation resource ids
 * and ClanFlags target groups.
 */
using System;

namespace Almenix.Core.Domain.Clans
{
    internal static class RoleExtensions
    {
        private const string Leader = "LEADER";
        private const string Member = "MEMBER";

        public static string GetResourceId(this Role role)
        {
            // Only Role.Leader gets the leader resource id; every other value gets the member id.
            return Role.Leader.Equals(role) ? "TID_clan_leader" : "TID_clan_member";
        }

        public static Role ToRole(this string s)
        {
            // The comparison is case-insensitive, so "leader", "Leader" and "LEADER" give
            // Role.Leader. Every other string, including empty, gives Role.Member, and a null
            // string throws from ToLower.
            return s.ToLower().Equals(Leader.ToLower()) ? Role.Leader : Role.Member;
        }

        public static string ToRoleString(this Role r)
        {
            switch (r)
            {
                case Role.Member: return Member;
                case Role.Leader: return Leader;
                default:
                    // Unlike ToTargetGroup, an unrecognised role value throws here instead of
                    // falling back.
                    throw new ArgumentOutOfRangeException(nameof(r), r, null);
            }
        }

        public static ClanFlags ToTargetGroup(this Role r)
        {
            switch (r)
            {
                case Role.Member: return ClanFlags.Member;
                case Role.Leader: return ClanFlags.Leader;
                default: return ClanFlags.None;
            }
        }
    }
}
