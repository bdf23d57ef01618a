/*
 * Holds two fixed lists of two-letter country codes, both built once in the constructor: every
 * selectable country, and the subset treated as European Union members. Named constants supply the
 * member codes so that the lists share the same spellings. Each getter hands back its list exactly
 * as built, in written order. Nothing in this class adds to or removes from either list after
 * construction, so their contents change only if a caller alters the returned instances.
 */
using System.Collections.Generic;

namespace Garvotor.Sylania.PlayerSettings.Core
{
    // http://en.wikipedia.org/wiki/ISO_3166-1_alpha-2#Officially_assigned_code_elements
    public class CountryCodesRepository
    {
        /// <summary>
        /// Every selectable code, in the order written in the constructor rather than sorted by
        /// code. For example, the Germany constant comes third, between "AL" and "AD".
        /// </summary>
        private readonly List<string> countryCodes;
        /// <summary>
        /// The member subset. Each of its entries also appears in the full list, so a code found
        /// here is also found in GetAll.
        /// </summary>
        private readonly List<string> europeanUnionCodes;        

        /// <summary>
        /// Member codes are named once here and reused in the lists below, so changing a value here
        /// changes it wherever the constant is used. Being private consts, they are compiled into
        /// those uses and are not visible outside the class.
        /// </summary>
        private const string Austria = "AT";
        private const string Belgium = "BE";
        private const string Bulgaria = "BG";
        private const string Croatia = "HR";
        private const string Cyprus = "CY";
        private const string CzechRepublic = "CZ";
        private const string Denmark = "DK";
        /// <summary>
        /// Only the member list uses this constant. The full list carries the same value as a plain
        /// literal, so string comparisons across the two lists still match.
        /// </summary>
        private const string Estonia = "EE";
        private const string Finland = "FI";
        private const string France = "FR";
        private const string Germany = "DE";
        private const string Greece = "GR";
        private const string Hungary = "HU";
        private const string Ireland = "IE";
        private const string Italy = "IT";
        private const string Latvia = "LV";
        private const string Lithuania = "LT";
        private const string Luxembourg = "LU";
        private const string Malta = "MT";
        private const string Netherlands = "NL";
        private const string Poland = "PL";
        private const string Portugal = "PT";
        private const string Romania = "RO";
        private const string Slovakia = "SK";
        private const string Slovenia = "SI";
        private const string Spain = "ES";
        private const string Sweden = "SE";
        /// <summary>
        /// Membership is whatever the member list below contains; nothing in this class computes or
        /// checks it.
        /// </summary>
        private const string UnitedKingdom = "GB";

        /// <summary>
        /// Because the constructor is protected internal, only code in the same assembly or a
        /// derived class can create an instance. Both lists are allocated here on every
        /// construction, so each instance owns separate lists.
        /// </summary>
        protected internal CountryCodesRepository()
        {
            // GetAll returns the entries in this order, which is alphabetical neither by code nor
            // by constant name; for instance, "US" comes right after the Spain constant. Adding a
            // country means adding a string here. Nothing rejects duplicates or values of the
            // wrong length, so any such entry would be returned to callers as written.
            countryCodes = new List<string>
                       {
                           "AF",
                           "AL",
                           Germany,
                           "AD",
                           "AO",
                           "AI",
                           "AG",
                           "AN",
                           "SA",
                           "DZ",
                           "AR",
                           "AM",
                           "AW",
                           "AU",
                           Austria,
                           "AZ",
                           "BS",
                           "BH",
                           "BD",
                           "BB",
                           Belgium,
                           "BZ",
                           "BJ",
                           "BM",
                           "BY",
                           "BO",
                           "BA",
                           "BW",
                           "BR",
                           "BN",
                           Bulgaria,
                           "BF",
                           "BI",
                           "BT",
                           "CV",
                           "KH",
                           "CM",
                           "CA",
                           "BQ",
                           "TD",
                           "CL",
                           "CN",
                           Cyprus,
                           "VA",
                           "CO",
                           "KM",
                           "CG",
                           "KP",
                           "KR",
                           "CI",
                           "CR",
                           Croatia,
                           "CW",
                           "CU",
                           Denmark,
                           "DM",
                           "DO",
                           "EC",
                           "EG",
                           "SV",
                           "AE",
                           "ER",
                           Slovakia,
                           Slovenia,
                           Spain,
                           "US",
                           "EE",
                           "ET",
                           "PH",
                           Finland,
                           "FJ",
                           France,
                           "GA",
                           "GM",
                           "GE",
                           "GH",
                           "GI",
                           "GD",
                           Greece,
                           "GL",
                           "GP",
                           "GU",
                           "GT",
                           "GF",
                           "GG",
                           "GN",
                           "GQ",
                           "GW",
                           "GY",
                           "HT",
                           "HN",
                           Hungary,
                           "IN",
                           "ID",
                           "IR",
                           "IQ",
                           Ireland,
                           "BV",
                           "CX",
                           "IM",
                           "NU",
                           "NF",
                           "IS",
                           "AX",
                           "KY",
                           "CC",
                           "CK",
                           "FO",
                           "GS",
                           "HM",
                           "FK",
                           "MP",
                           "MH",
                           "PN",
                           "SB",
                           "TC",
                           "VG",
                           "VI",
                           "IL",
                           Italy,
                           "JM",
                           "JP",
                           "JE",
                           "JO",
                           "KZ",
                           "KE",
                           "KG",
                           "KI",
                           "KW",
                           "LA",
                           "LS",
                           Latvia,
                           "LB",
                           "LR",
                           "LY",
                           "LI",
                           Lithuania,
                           Luxembourg,
                           "MK",
                           "MG",
                           "MY",
                           "MW",
                           "MV",
                           "ML",
                           Malta,
                           "MA",
                           "MQ",
                           "MU",
                           "MR",
                           "YT",
                           "MX",
                           "FM",
                           "MD",
                           "MC",
                           "MN",
                           "ME",
                           "MS",
                           "MZ",
                           "MM",
                           "NA",
                           "NR",
                           "NP",
                           "NI",
                           "NE",
                           "NG",
                           "NO",
                           "NC",
                           "NZ",
                           "OM",
                           Netherlands,
                           "PK",
                           "PW",
                           "PA",
                           "PG",
                           "PY",
                           "PE",
                           "PF",
                           Poland,
                           Portugal,
                           "PR",
                           "QA",
                           "HK",
                           "MO",
                           UnitedKingdom,
                           "CF",
                           CzechRepublic,
                           "CD",
                           "RE",
                           "RW",
                           Romania,
                           "RU",
                           "EH",
                           "WS",
                           "AS",
                           "BL",
                           "KN",
                           "SM",
                           "MF",
                           "PM",
                           "VC",
                           "SH",
                           "LC",
                           "ST",
                           "SN",
                           "RS",
                           "SC",
                           "SL",
                           "SG",
                           "SY",
                           "SO",
                           "LK",
                           "SZ",
                           "ZA",
                           "SD",
                           "SS",
                           Sweden,
                           "CH",
                           "SR",
                           "SJ",
                           "TH",
                           "TW",
                           "TZ",
                           "TJ",
                           "IO",
                           "TF",
                           "PS",
                           "TL",
                           "TG",
                           "TK",
                           "TO",
                           "TT",
                           "TN",
                           "TM",
                           "TR",
                           "TV",
                           "UA",
                           "UG",
                           "UY",
                           "UZ",
                           "VU",
                           "VE",
                           "VN",
                           "WF",
                           "YE",
                           "DJ",
                           "ZM",
                           "ZW"
                       };

            // One entry per constant above, 28 in all. The order differs from the full list
            // (Slovakia, Slovenia and Spain come before Lithuania), and neither getter reorders
            // it. Callers should test membership with Contains rather than by position; for
            // example, Contains("DE") is true because the Germany constant holds "DE".
            europeanUnionCodes = new List<string>
                          {
                              Austria,
                              Belgium,
                              Bulgaria,
                              Croatia,
                              Cyprus,
                              CzechRepublic,
                              Denmark,
                              Estonia,
                              Finland,
                              France,
                              Germany,
                              Greece,
                              Hungary,
                              Ireland,
                              Italy,
                              Latvia,
                              Slovakia,
                              Slovenia,
                              Spain,
                              Lithuania,
                              Luxembourg,
                              Malta,
                              Netherlands,
                              Poland,
                              Portugal,
                              Romania,
                              Sweden,
                              UnitedKingdom
                          };
        }

        /// <summary>
        /// Returns the field itself, not a copy. A caller that adds, removes or sorts entries
        /// therefore changes what every later call on this instance sees.
        /// </summary>
        public virtual List<string> GetAll()
        {
            return countryCodes;
        }

        /// <summary>
        /// Like GetAll, this returns the live list, so any change made by one caller persists for
        /// all later callers of this instance.
        /// </summary>
        public virtual List<string> GetEuropeanUnionMembers()
        {
            return europeanUnionCodes;
        }
    }
}
