/*
 * Writes and reads the UserRankingModule through Social.Provider's generic Set and Get, both keyed
 * on the same type argument, giving ranking code one shared access point.
 */
namespace SocialModule.Core.Domain.Ranking
{
    public class RankingProvider
    {
        public static void SetUserRankingModule(UsersRanking.UserRankingModule userRankingModule)
        {
            Social.Provider.Set<UsersRanking.UserRankingModule>(userRankingModule);
        }

        public static UsersRanking.UserRankingModule ProvideUserRankingModule()
        {
            return Social.Provider.Get<UsersRanking.UserRankingModule>();
        }
    }
}
