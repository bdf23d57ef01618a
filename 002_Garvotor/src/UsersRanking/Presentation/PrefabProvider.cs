/*
 * Supplies the Resources paths of the two ranking screen prefabs. The methods are virtual, so a
 * subclass passed to UserRankingProvider.SetPrefabProvider can return other paths.
 */
namespace UsersRanking.Presentation {
    public class PrefabProvider {
        private const string RankingSelectorScreenDefault = "Screens/RankingSelectorScreenDefault";
        private const string RankingScreenDefault = "Screens/RankingScreenDefault";

        public virtual string ProvideRankingSelectorScreenDefault() {
            return RankingSelectorScreenDefault;
        }

        public virtual string ProvideRankingScreenDefault() {
            return RankingScreenDefault;
        }
    }
}
