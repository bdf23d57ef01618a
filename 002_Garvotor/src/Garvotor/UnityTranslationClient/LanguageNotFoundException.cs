using System;

namespace Garvotor.UnityTranslationClient
{
    /// <summary>
    /// The translator config names no data for the language asked for.
    /// </summary>
    public class LanguageNotFoundException : Exception
    {
        public LanguageNotFoundException(string language) : base(language)
        {
        }
    }
}
