/*
 * Maps Unity's SystemLanguage values to language codes in two forms: a region-qualified tag such
 * as "de-DE" and a short code such as "de". Both are plain switches over the same twenty
 * languages. Any language not listed falls back to "en-US" in the first method and to the caller's
 * default in the second.
 */
using UnityEngine;

namespace Quadevel.Core.Utils
{
    public static class SystemLanguageHelper
    {
        /// <summary>
        /// Starts at "en-US" and overwrites it only for listed languages, so an unlisted value such
        /// as Polish returns "en-US" unchanged.
        /// </summary>
        public static string GetLanguageID(SystemLanguage lang)
        {
            var ret = "en-US";

            switch (lang)
            {
                case SystemLanguage.Catalan:
                    ret = "ca-ES";
                    break;
                // The three Chinese values get distinct tags: the script subtags zh-Hans and
                // zh-Hant for the simplified and traditional variants, and the region tag zh-CN
                // for plain Chinese.
                case SystemLanguage.ChineseSimplified:
                    ret = "zh-Hans";
                    break;
                case SystemLanguage.Chinese:
                    ret = "zh-CN";
                    break;
                case SystemLanguage.ChineseTraditional:
                    ret = "zh-Hant";
                    break;
                case SystemLanguage.Danish:
                    ret = "da-DK";
                    break;
                case SystemLanguage.German:
                    ret = "de-DE";
                    break;
                case SystemLanguage.Greek:
                    ret = "el-GR";
                    break;
                case SystemLanguage.English:
                    ret = "en-US";
                    break;
                case SystemLanguage.Spanish:
                    ret = "es-ES";
                    break;
                case SystemLanguage.Finnish:
                    ret = "fi-FI";
                    break;
                case SystemLanguage.French:
                    ret = "fr-FR";
                    break;
                case SystemLanguage.Italian:
                    ret = "it-IT";
                    break;
                case SystemLanguage.Japanese:
                    ret = "ja-JP";
                    break;
                case SystemLanguage.Korean:
                    ret = "ko-KR";
                    break;
                // Norwegian maps to the Bokmål tag nb-NO.
                case SystemLanguage.Norwegian:
                    ret = "nb-NO";
                    break;
                case SystemLanguage.Dutch:
                    ret = "nl-NL";
                    break;
                // Portuguese maps to the Brazilian region tag.
                case SystemLanguage.Portuguese:
                    ret = "pt-BR";
                    break;
                case SystemLanguage.Russian:
                    ret = "ru-RU";
                    break;
                case SystemLanguage.Swedish:
                    ret = "sv-SE";
                    break;
                case SystemLanguage.Turkish:
                    ret = "tr-TR";
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Returns defaultLanguage for any language outside the switch, including Unknown. Example:
        /// Polish with "en" returns "en", and with a null default returns null.
        /// </summary>
        public static string Get2LetterISOCodeFromSystemLanguage(SystemLanguage lang, string defaultLanguage)
        {
            var toReturn = defaultLanguage;
            string languageId = defaultLanguage;
            switch (lang)
            {
                case SystemLanguage.Catalan:
                    languageId = "ca";
                    break;
                // ChineseSimplified gives "cn", while Chinese and ChineseTraditional share "zh",
                // so only the simplified variant has a code of its own.
                case SystemLanguage.ChineseSimplified:
                    languageId = "cn";
                    break;
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseTraditional:
                    languageId = "zh";
                    break;
                case SystemLanguage.Danish:
                    languageId = "da";
                    break;
                case SystemLanguage.German:
                    languageId = "de";
                    break;
                case SystemLanguage.Greek:
                    languageId = "el";
                    break;
                case SystemLanguage.English:
                    languageId = "en";
                    break;
                case SystemLanguage.Spanish:
                    languageId = "es";
                    break;
                case SystemLanguage.Finnish:
                    languageId = "fi";
                    break;
                case SystemLanguage.French:
                    languageId = "fr";
                    break;
                case SystemLanguage.Italian:
                    languageId = "it";
                    break;
                case SystemLanguage.Japanese:
                    languageId = "ja";
                    break;
                case SystemLanguage.Korean:
                    languageId = "ko";
                    break;
                // Norwegian uses nb here too, matching the tag from GetLanguageID.
                case SystemLanguage.Norwegian:
                    languageId = "nb";
                    break;
                case SystemLanguage.Dutch:
                    languageId = "nl";
                    break;
                case SystemLanguage.Portuguese:
                    languageId = "pt";
                    break;
                case SystemLanguage.Russian:
                    languageId = "ru";
                    break;
                case SystemLanguage.Swedish:
                    languageId = "sv";
                    break;
                case SystemLanguage.Turkish:
                    languageId = "tr";
                    break;
                // Unknown reassigns the default it already holds, giving the same result as an
                // unlisted language.
                case SystemLanguage.Unknown:
                    languageId = toReturn;
                    break;
            }
            toReturn = languageId;
            return toReturn;
        }
    }
}
