/*
 * A set of abstract lookups, one for each social screen, popup or partial, and each returns a
 * string path that a subclass supplies. The base class holds no state and no defaults, so every
 * subclass must supply all eighteen.
 */
namespace Almenix.Presentation.Clans
{
    /// <summary>
    /// Where the social module finds the prefab of each of its team screens, popups and partials;
    /// the game gives its own paths.
    /// </summary>
    public abstract class ClanPrefabProvider
    {
        public abstract string ProvideClanInfoPopupPrefabPath();

        public abstract string ProvideClanRankingPrefabPath();

        public abstract string ProvideRankingClanListPrefabPath();

        public abstract string ProvideSearchClanPrefabPath();

        public abstract string ProvideMoreInfoClanPrefabPath();

        public abstract string ProvideSelectEmblemPopupPrefabPath();

        public abstract string ProvideEmblemItemPrefabPath();

        public abstract string ProvideSelectLocationPrefabPath();

        public abstract string ProvideCreateClanPrefabPath();

        public abstract string ProvideUpdateClanPrefabPath();

        public abstract string ProvideMyClanPrefabPath();

        public abstract string ProvideMessagePopupPrefabPath();

        public abstract string ProvideMatchRequestCreatedByOpponentPrefabPath();

        public abstract string ProvideCreateMatchRequestPopupPrefabPath();

        /// <summary>
        /// The last four also return strings, though their names end in Default rather than
        /// PrefabPath. The base class gives no default for them either.
        /// </summary>
        public abstract string ProvideClanInfoMembersContainerWidgetPrefabDefault();

        public abstract string ProvideMyClanMembersContainerWidgetPrefabDefault();

        public abstract string ProvideRankingSelectorScreenDefault();

        public abstract string ProvideRankingContainerWidgetDefault();
    }
}
