/*
 * Gives subclasses translated text, either for the serialized key or for a key they pass. Each
 * helper goes to the Translator that TranslatorProvider returns, and the key-less helpers forward
 * the stored key to their WithKey counterparts.
 */
using Garvotor.Collections;
using Garvotor.Translation;
using UnityEngine;

namespace Garvotor.UnityTranslationClient
{
    /// <summary>
    /// A label's translation key, as the prefab sets it, and its texts from the shared translator.
    /// </summary>
    public abstract class LocalizedTextBehaviour : MonoBehaviour
    {
        [SerializeField] private string key;

        protected string GetLocalizedText()
        {
            return Translator().Translate(key);
        }

        protected string GetLocalizedTextByName(Map<string, object> parameters)
        {
            return GetLocalizedTextByNameWithKey(key, parameters);
        }

        protected string GetLocalizedTextWith(MixedParams mixedParams)
        {
            return GetLocalizedTextWithParamsAndKey(key, mixedParams);
        }

        /// <summary>
        /// Fills {0}, {1} and so on in order. With MapTranslator, the text "{0} lives" and the
        /// argument 3 give "3 lives", and a missing key comes back as the key itself.
        /// </summary>
        protected string GetLocalizedTextByPosition(params object[] parameters)
        {
            return GetLocalizedTextByPositionWithKey(key, parameters);
        }

        protected string GetLocalizedTextByNameWithKey(string textKey, Map<string, object> parameters)
        {
            return Translator().TranslateByName(textKey, parameters);
        }

        protected string GetLocalizedTextWithParamsAndKey(string textKey, MixedParams mixedParams)
        {
            return Translator().TranslateByName(textKey, mixedParams);
        }

        protected string GetLocalizedTextByPositionWithKey(string textKey, params object[] parameters)
        {
            return Translator().TranslateByPosition(textKey, parameters);
        }

        /// <summary>
        /// Fetched on every call rather than stored, so each lookup uses the translator that
        /// TranslatorProvider returns at that moment.
        /// </summary>
        private static Translator Translator()
        {
            return TranslatorProvider.GetTranslator();
        }
    }
}
