/*
 * Holds one language code, which is both the current and the default language and the only one
 * IsSupportedLanguage accepts. SetGameLanguage leaves it as it is, and the map of supported
 * languages is empty.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Shared.Core.Service;

namespace Tests.Battle
{
    /// <summary>
    /// The game language the player chose, held in memory.
    /// </summary>
    internal class GameLanguage : GameLanguageService
    {
        private readonly string code;

        public GameLanguage(string code)
        {
            this.code = code;
        }

        public string GetGameLanguage() => code;
        public bool HasGameLanguage() => true;
        public void SetGameLanguage(string languageCode) { }
        public Dictionary<string, string> SupportedLanguagesByCode() => new Dictionary<string, string>();
        public bool IsSupportedLanguage(string language) => language == code;
        public string GetDefaultLanguage() => code;
    }
}
