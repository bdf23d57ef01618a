/*
 * Keeps the chosen game language in PlayerPrefs and, while none is stored, works out a default
 * each time from the app language and a fixed table of three supported codes.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Shared.Core.Service;
using UnityEngine;

namespace Garvotor.Sylania.Shared.Infrastructure
{
    /// <summary>
    /// The language the questions are played in, kept in PlayerPrefs. Until the player picks one,
    /// it is the app's language when the game has questions in it, else English.
    /// </summary>
    public class UnityGameLanguageService : GameLanguageService
    {
        private const string GameLanguageKey = "game_language";
        private const string FallbackLanguage = "en";

        private static readonly Dictionary<string, string> SupportedLanguages = new Dictionary<string, string>
        {
            { "en", "English" },
            { "es", "Español" },
            { "pt", "Português" }
        };

        private readonly ApplicationLanguage applicationLanguage;

        public UnityGameLanguageService(ApplicationLanguage applicationLanguage)
        {
            this.applicationLanguage = applicationLanguage;
        }

        public string GetGameLanguage()
        {
            // The default is passed in, not saved, so HasGameLanguage stays false until
            // SetGameLanguage and the default follows later app language changes.
            return PlayerPrefs.GetString(GameLanguageKey, GetDefaultLanguage());
        }

        public bool HasGameLanguage()
        {
            return PlayerPrefs.HasKey(GameLanguageKey);
        }

        public void SetGameLanguage(string languageCode)
        {
            // The code is stored as given, with no check against the supported table.
            PlayerPrefs.SetString(GameLanguageKey, languageCode);
        }

        public Dictionary<string, string> SupportedLanguagesByCode()
        {
            // Returns a copy, so callers cannot change the shared static table.
            return new Dictionary<string, string>(SupportedLanguages);
        }

        public bool IsSupportedLanguage(string language)
        {
            // Matching is exact and case-sensitive: "en" is supported, "EN" is not.
            return SupportedLanguages.ContainsKey(language);
        }

        public string GetDefaultLanguage()
        {
            var appLanguage = applicationLanguage.GetLanguageCodeForTranslator();
            // For example an app language of "pt" is kept, while "fr" gives "en".
            return IsSupportedLanguage(appLanguage) ? appLanguage : FallbackLanguage;
        }
    }
}
