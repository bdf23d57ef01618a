/*
 * Clan ranking screen with country and general tabs, each shown, hidden, loaded and toggled
 * separately, plus visibility queries and navigation to the social tab.
 */
using System.Collections.Generic;
using Clans.Items;
using Almenix.Presentation.Clans.Models;
using Functional.Maybe;

namespace Almenix.Presentation.Clans
{
    public interface ClansRankingView
    {
        void ShowCountryClansRanking();

        void HideCountryClansRanking();

        void ShowGeneralClansRanking();

        void HideGeneralClansRanking();

        /// <summary>
        /// The user's clan comes as a Maybe, separate from the ranking list, and may be empty.
        /// </summary>
        void LoadCountryClansRanking(IList<IClanViewModel> ranking, Maybe<IClanViewModel> userClan);

        void LoadGeneralClansRanking(IList<IClanViewModel> ranking, Maybe<IClanViewModel> userClan);

        void SetOnClanItemClick(System.Action<ClanItemViewModel, int> action);

        void SetGeneralTabText(string text);

        void SetCountryTabText(string countryName);

        bool IsGeneralRankingVisible();

        bool IsCountryRankingVisible();

        bool HasRankingResults();

        void NavigateToSocialTab();

        bool IsRankingTypeTabsVisible();

        void ToggleLocalRanking();

        void ToggleGlobalRanking();
    }
}
