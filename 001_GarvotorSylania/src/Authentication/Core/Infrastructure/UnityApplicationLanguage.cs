/*
 * Decides which language the app runs in and which code to give a translator. A value stored in
 * PlayerPrefs under one key wins when present and parseable as a LanguageCode. Otherwise Unity's
 * system language is mapped through the languages table, with English for anything unmapped. The
 * translator code comes from a second table that turns the resolved LanguageCode into a string,
 * falling back to "en". SetOverride and ClearOverride write and remove the stored value, and the
 * next Get reflects the change.
 */
using System;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Collections;
using Functional.Maybe;
using UnityEngine;

namespace Garvotor.Sylania.Authentication.Core.Infrastructure
{
    public class UnityApplicationLanguage : ApplicationLanguage
    {
        /// <summary>
        /// PlayerPrefs key holding the chosen language as a LanguageCode name, for example "fr".
        /// </summary>
        private const string SelectedLanguage = "applicationLanguage/selected";

        /// <summary>
        /// Several system languages share a code: Catalan resolves to es and Ukrainian to ru. A
        /// system language missing here, such as Chinese, resolves to en through GetLanguageCode.
        /// </summary>
        private readonly Map<SystemLanguage, LanguageCode> languages = Map.Of(
            Entry.Create(SystemLanguage.Spanish, LanguageCode.es),
            Entry.Create(SystemLanguage.Catalan, LanguageCode.es),
            Entry.Create(SystemLanguage.English, LanguageCode.en),
            Entry.Create(SystemLanguage.French, LanguageCode.fr),
            Entry.Create(SystemLanguage.Italian, LanguageCode.it),
            Entry.Create(SystemLanguage.Portuguese, LanguageCode.pt),
            Entry.Create(SystemLanguage.Russian, LanguageCode.ru),
            Entry.Create(SystemLanguage.Ukrainian, LanguageCode.ru),
            Entry.Create(SystemLanguage.Turkish, LanguageCode.tr),
            Entry.Create(SystemLanguage.German, LanguageCode.de),
            Entry.Create(SystemLanguage.Danish, LanguageCode.da),
            Entry.Create(SystemLanguage.Finnish, LanguageCode.fi),
            Entry.Create(SystemLanguage.Norwegian, LanguageCode.nb),
            Entry.Create(SystemLanguage.Dutch, LanguageCode.nl),
            Entry.Create(SystemLanguage.Swedish, LanguageCode.sv),
            Entry.Create(SystemLanguage.Korean, LanguageCode.ko),
            Entry.Create(SystemLanguage.Japanese, LanguageCode.ja),
            Entry.Create(SystemLanguage.Vietnamese, LanguageCode.vi),
            Entry.Create(SystemLanguage.Polish, LanguageCode.pl),
            Entry.Create(SystemLanguage.Romanian, LanguageCode.ro)
        );

        /// <summary>
        /// Keyed by the resolved LanguageCode. ko and ja are sent to the translator as "en", and vi
        /// has no entry, so a Vietnamese system language gives "en" through GetDefault.
        /// </summary>
        private readonly Map<LanguageCode, string> translatorCodes = Map.Of(
            Entry.Create(LanguageCode.es, LanguageCode.es.ToString()),
            Entry.Create(LanguageCode.es, LanguageCode.es.ToString()),
            Entry.Create(LanguageCode.en, LanguageCode.en.ToString()),
            Entry.Create(LanguageCode.fr, LanguageCode.fr.ToString()),
            Entry.Create(LanguageCode.it, LanguageCode.it.ToString()),
            Entry.Create(LanguageCode.pt, LanguageCode.pt.ToString()),
            Entry.Create(LanguageCode.ru, LanguageCode.ru.ToString()),
            Entry.Create(LanguageCode.tr, LanguageCode.tr.ToString()),
            Entry.Create(LanguageCode.de, LanguageCode.de.ToString()),
            Entry.Create(LanguageCode.da, LanguageCode.da.ToString()),
            Entry.Create(LanguageCode.fi, LanguageCode.fi.ToString()),
            Entry.Create(LanguageCode.nb, LanguageCode.nb.ToString()),
            Entry.Create(LanguageCode.nl, LanguageCode.nl.ToString()),
            Entry.Create(LanguageCode.sv, LanguageCode.sv.ToString()),
            Entry.Create(LanguageCode.ko, LanguageCode.en.ToString()),
            Entry.Create(LanguageCode.ja, LanguageCode.en.ToString()),
            Entry.Create(LanguageCode.pl, LanguageCode.pl.ToString()),
            Entry.Create(LanguageCode.ro, LanguageCode.ro.ToString())
        );

        public UnityApplicationLanguage()
        {
        }

        public LanguageCode Get()
        {
            // A stored choice takes priority over the device setting.
            if (HasOverride())
            {
                return GetSelectedLanguageCode();
            }
            return GetLanguageCode(Application.systemLanguage);
        }

        private LanguageCode GetSelectedLanguageCode()
        {
            var selectedLanguageKey = PlayerPrefs.GetString(SelectedLanguage);
            try
            {
                // Enum.Parse is case-sensitive here and throws on an unknown name such as "xx".
                // The catch turns that into the system-language result, so a bad stored value
                // never escapes Get.
                return (LanguageCode)Enum.Parse(typeof(LanguageCode), selectedLanguageKey);
            }
            catch (Exception e)
            {
                return GetLanguageCode(Application.systemLanguage);
            }
        }

        private LanguageCode GetLanguageCode(SystemLanguage systemLanguage)
        {
            // Any system language not in the table falls back to LanguageCode.en.
            return languages.Get(systemLanguage).OrElse(LanguageCode.en);
        }

        public string GetLanguageCodeForTranslator()
        {
            // Example: an override of "ja" resolves to LanguageCode.ja, which translatorCodes
            // turns into "en".
            return translatorCodes.Get(Get()).OrElse(GetDefault());
        }

        public bool HasOverride()
        {
            return PlayerPrefs.HasKey(SelectedLanguage);
        }

        public void SetOverride(string language)
        {
            // The string is stored without checking. A value that cannot be parsed is only handled
            // later, when Get falls back to the system language.
            PlayerPrefs.SetString(SelectedLanguage, language);
        }

        public void ClearOverride()
        {
            // After removal HasOverride is false, and Get follows the system language again.
            PlayerPrefs.DeleteKey(SelectedLanguage);
        }

        public string GetDefault()
        {
            // Fallback used when the resolved code has no translator entry.
            return "en";
        }
    }
}
