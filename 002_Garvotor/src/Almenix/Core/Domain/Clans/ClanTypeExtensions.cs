/*
 * Maps clan types to and from the string ids OPEN and CLOSED, and gives a type its localization
 * key.
 */
namespace Almenix.Core.Domain.Clans
{
    internal static class ClanTypeExtensions
    {
        private const string Open = "OPEN";
        private const string Private = "CLOSED";

        /// <summary>
        /// Matching is exact and case-sensitive, so "open" maps to Unknown; Private is checked
        /// first.
        /// </summary>
        public static ClanType ToClanType(this string s)
        {
            if (s.Equals(Private))
            {
                return ClanType.Private;
            }
            if (s.Equals(Open))
            {
                return ClanType.Open;
            }
            return ClanType.Unknown;
        }

        public static string GetId(this ClanType clanType)
        {
            if (ClanType.Private.Equals(clanType))
            {
                return Private;
            }
            if (ClanType.Open.Equals(clanType))
            {
                return Open;
            }
            // Unknown and any other value get the lowercase id "unknown", which ToClanType reads
            // back as Unknown.
            return "unknown";
        }

        public static string GetLocalizationKey(this ClanType clanType)
        {
            if (ClanType.Open.Equals(clanType))
            {
                return "TID_clan_open";
            }
            return "unknown";
        }
    }
}
