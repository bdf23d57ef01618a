/*
 * Gives the user ranking module constant paths to the Sylania ranking screen and ranking selector
 * screen prefabs under Prefabs/SocialModule/Ranking.
 */
using UsersRanking.Presentation;

namespace Garvotor.Sylania.Social.Infrastructure
{
    public class SylaniaUserRankingPrefabProvider : PrefabProvider
    {
        public override string ProvideRankingScreenDefault()
        {
            return "Prefabs/SocialModule/Ranking/SylaniaUserRankingScreen";
        }

        public override string ProvideRankingSelectorScreenDefault()
        {
            return "Prefabs/SocialModule/Ranking/SylaniaUserRankingSelectorScreen";
        }
    }
}
