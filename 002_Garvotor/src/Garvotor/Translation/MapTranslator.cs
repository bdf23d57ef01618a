using System;
using System.Linq;
using System.Text.RegularExpressions;
using Garvotor.Collections;

namespace Garvotor.Translation
{
    /// <summary>
    /// Answers keys from one language's texts. Placeholders are {0}, {1}... by position and {name} by name;
    /// the plural form of a key is the key with "_plural"; a value "{#KEY}" by position stands for KEY's text. A missing key
    /// answers the key itself.
    /// </summary>
    public class MapTranslator : Translator
    {
        private const string PluralSuffix = "_plural";
        private readonly Map<string, string> texts;

        public event Action<string> OnKeyNotFound = delegate { };

        public MapTranslator(Map<string, string> texts)
        {
            this.texts = texts;
        }

        public string Translate(string key)
        {
            var text = texts.Get(key);
            if (text.HasValue)
            {
                return text.Value;
            }
            OnKeyNotFound(key);
            return key;
        }

        public string TranslateByPosition(string key, params object[] replacements)
        {
            var text = Translate(key);
            for (var i = 0; i < replacements.Length; i++)
            {
                text = text.Replace("{" + i + "}", Convert.ToString(replacements[i]));
            }
            return Regex.Replace(text, "\\{#([^}]*)\\}", match => Translate(match.Groups[1].Value));
        }

        public string TranslateByName(string key, Map<string, object> replacements)
        {
            return ReplaceNames(Translate(key), replacements);
        }

        /// <summary>
        /// The named values fill the key's placeholders first (picking the key), then the text's.
        /// </summary>
        public string TranslateByName(string key, MixedParams mixedParams)
        {
            var parameters = mixedParams.GetParameters();
            return ReplaceNames(Translate(ReplaceNames(key, parameters)), parameters);
        }

        public string TranslateSingularOrPlural(string key, int value)
        {
            return TranslateByPosition(value == 1 ? key : key + PluralSuffix, value);
        }

        private static string ReplaceNames(string text, Map<string, object> replacements)
        {
            return replacements.Keys().Aggregate(text, (current, name) =>
                current.Replace("{" + name + "}", Convert.ToString(replacements[name])));
        }
    }
}
