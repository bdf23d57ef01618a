/*
 * Supplies the Sylania prefab paths for the clan screens: info, ranking, search, emblem, location,
 * create, update, message and match request. Every method returns a constant string rooted at
 * Prefabs/SocialModule, with no file extension. Whole screens and popups sit under Teams/Screens,
 * embedded pieces under Teams/Partials, and match request prefabs under MatchRequest/Screens. None
 * of the methods read state, so they can be called in any order and as often as needed.
 */
using Almenix.Presentation.Clans;

namespace Garvotor.Sylania.Social.Infrastructure
{
    public class SylaniaClanPrefabProvider : ClanPrefabProvider
    {
        public override string ProvideClanInfoPopupPrefabPath()
        {
            return "Prefabs/SocialModule/Teams/Screens/SylaniaClanInfoPopup";
        }

        public override string ProvideClanRankingPrefabPath()
        {
            return "Prefabs/SocialModule/Teams/Screens/SylaniaRankingsScreen";
        }

        public override string ProvideRankingClanListPrefabPath()
        {
            // The clan list lives under Partials, apart from the rankings screen under Screens.
            return "Prefabs/SocialModule/Teams/Partials/SylaniaClanList";
        }

        public override string ProvideSearchClanPrefabPath()
        {
            return "Prefabs/SocialModule/Teams/Screens/SylaniaSearchClanScreen";
        }

        public override string ProvideMoreInfoClanPrefabPath()
        {
            return "Prefabs/SocialModule/Teams/Screens/SylaniaMoreInfoClan";
        }

        public override string ProvideSelectEmblemPopupPrefabPath()
        {
            return "Prefabs/SocialModule/Teams/Screens/SylaniaSelectEmblemPopup";
        }

        /// <summary>
        /// A single emblem entry under Partials, separate from the select-emblem popup under
        /// Screens.
        /// </summary>
        public override string ProvideEmblemItemPrefabPath()
        {
            return "Prefabs/SocialModule/Teams/Partials/SylaniaEmblemItem";
        }

        public override string ProvideSelectLocationPrefabPath()
        {
            return "Prefabs/SocialModule/Teams/Screens/SylaniaSelectLocationPopup";
        }

        public override string ProvideCreateClanPrefabPath()
        {
            return "Prefabs/SocialModule/Teams/Screens/SylaniaCreateClanScreen";
        }

        public override string ProvideUpdateClanPrefabPath()
        {
            return "Prefabs/SocialModule/Teams/Screens/SylaniaUpdateClanScreen";
        }

        public override string ProvideMyClanPrefabPath()
        {
            return "Prefabs/SocialModule/Teams/Screens/SylaniaMyClanScreen";
        }

        public override string ProvideMessagePopupPrefabPath()
        {
            return "Prefabs/SocialModule/Teams/Screens/SylaniaMessagePopup";
        }

        /// <summary>
        /// Both match request prefabs come from the MatchRequest folder, not from Teams.
        /// </summary>
        public override string ProvideMatchRequestCreatedByOpponentPrefabPath()
        {
            return "Prefabs/SocialModule/MatchRequest/Screens/SylaniaMatchRequestCreatedByOpponent";
        }

        public override string ProvideCreateMatchRequestPopupPrefabPath()
        {
            return "Prefabs/SocialModule/MatchRequest/Screens/SylaniaCreateMatchRequestPopup";
        }

        /// <summary>
        /// This one lives under Teams/Screens, while the my-clan members container is under
        /// Teams/Partials.
        /// </summary>
        public override string ProvideClanInfoMembersContainerWidgetPrefabDefault()
        {
            return "Prefabs/SocialModule/Teams/Screens/SylaniaClanInfoMembersContainerWidget";
        }

        public override string ProvideMyClanMembersContainerWidgetPrefabDefault()
        {
            return "Prefabs/SocialModule/Teams/Partials/SylaniaMyClanMembersContainerWidget";
        }

        /// <summary>
        /// This is the clan ranking selector; the user ranking selector comes from
        /// SylaniaUserRankingPrefabProvider.
        /// </summary>
        public override string ProvideRankingSelectorScreenDefault()
        {
            return "Prefabs/SocialModule/Teams/Screens/SylaniaClansRankingSelectorScreen";
        }

        public override string ProvideRankingContainerWidgetDefault()
        {
            return "Prefabs/SocialModule/Teams/Partials/SylaniaRankingContainerWidget";
        }
    }
}
