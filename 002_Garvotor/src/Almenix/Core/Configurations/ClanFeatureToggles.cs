/*
 * Feature-toggle key strings for clan features; as const values they are compiled into each
 * caller.
 */
namespace Almenix.Core.Configurations
{
    public static class ClanFeatureToggles
    {
        public const string MatchRequest = "match-request";
        public const string AsyncMatch = "async-match";
        public const string InviteUser = "invite-user";
        public const string UserProfileNavigation = "user-profile-navigation";
    }
}
