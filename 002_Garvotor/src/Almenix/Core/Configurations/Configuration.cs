/*
 * Holds process-wide settings read across the clan module: the UI root and popup container the
 * host supplies, ranking display switches, optional score prefab names, and fixed limits such as
 * page sizes and name and description lengths.
 */
using Almenix.Core.Domain.Countries;
using Functional.Maybe;
using UnityEngine;

namespace Almenix.Core.Configurations
{
    public static class Configuration
    {
        public static string AppCode { get; set; }
        /// <summary>
        /// Set by AlmeNix.AddToParent and reset to null by AlmeNix.OnLogout.
        /// </summary>
        public static Transform RootScreenTransform { get; set; }
        /// <summary>
        /// Nothing when no container is set; AlmeNix.SetPopupContainer and RemovePopupContainer
        /// switch it.
        /// </summary>
        public static Maybe<Transform> PopupContainer { get; set; }
        public static bool HideRankingScore { get; set; }
        public static bool HideRankingAvatar { get; set; }
        public static bool HideRankingSubtitle { get; set; }

        /// <summary>
        /// Resource names of the score prefabs the host may set; Nothing keeps the built-in ones.
        /// </summary>
        public static Maybe<string> ClanRankingItemScore { get; set; }
        public static Maybe<string> InfoClanHeaderScore { get; set; }
        public static Maybe<string> InfoClanItemScore { get; set; }

        public static bool EnabledReconnection = true;
        public static int SearchClanPageSize = 100;
        public static int RankingClanPageSize = 100;
        /// <summary>
        /// Built from the same literals as the private constants below.
        /// </summary>
        public static readonly Country DefaultCountry = new Country("gx", "TID_country_gx");
        public static readonly int DefaultTTLInSeconds = 30;
        public const int CLanNameMaxLenght = 20;
        public const int CLanDescriptionMaxLenght = 100;
        const string COUNTRY_INTERNATIONAL_ID = "gx";
        const string COUNTRY_INTERNATIONAL_NAME = "TID_country_gx";
        public const int GetRankingPageSize = 200;
        public const long STATUS_REFRESH_TIME = 2000L;
    }
}
