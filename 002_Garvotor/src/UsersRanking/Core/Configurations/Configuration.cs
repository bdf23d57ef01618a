/*
 * Process-wide static settings for the ranking feature; each stays null or false until some code
 * assigns it.
 */
namespace UsersRanking.Core.Configurations
{
    public static class Configuration
    {
        public static string UserLocation { get; set; }
        public static bool HideScore { get; set; }
        public static bool HideSubtitle { get; set; }
        public static bool HideAvatar { get; set; }
        public static bool RankingGlobalDefault { get; set; }
    }
}
