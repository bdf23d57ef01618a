/*
 * Language picker that takes and reports language codes as strings. Setup passes in the
 * translator.
 */
using Garvotor.Translation;
using System;

namespace Garvotor.Sylania.ClassicMode.Presentation
{
    public interface LanguageSelectionWidget
    {
        event Action<string> OnLanguageSelected;

        void Setup(Translator translator);

        void SelectLanguage(string languageCode);
    }
}
