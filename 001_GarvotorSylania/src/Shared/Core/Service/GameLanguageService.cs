/*
 * Gets and sets the game language by code and reports whether one is set. It also lists supported
 * languages as a code-keyed dictionary and gives a default language.
 */
namespace Garvotor.Sylania.Shared.Core.Service
{
    using System.Collections.Generic;

    public interface GameLanguageService
    {
        string GetGameLanguage();
        bool HasGameLanguage();
        void SetGameLanguage(string languageCode);
        Dictionary<string, string> SupportedLanguagesByCode();
        bool IsSupportedLanguage(string language);
        string GetDefaultLanguage();
    }
}
