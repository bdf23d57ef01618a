/*
 * Holds one process-wide Translator, loaded from the "Translator/config" asset for a language.
 * GetTranslator returns null until InitTranslator runs, and each later InitTranslator replaces it.
 */
using Garvotor.UnityTranslationClient;
using UnityEngine;
using Garvotor.Translation;

namespace Garvotor.UnityTranslationClient
{
    public static class TranslatorProvider
    {
        private static Translator translatorInstance;

        public static void InitTranslator(string selectedLanguage)
        {
            translatorInstance = TranslatorLoader.FromAsset("Translator/config").GetTranslatorFor(selectedLanguage);
        }

        public static Translator GetTranslator()
        {
            return translatorInstance;
        }
    }
}
