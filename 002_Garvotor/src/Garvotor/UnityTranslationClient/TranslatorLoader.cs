using System.Collections.Generic;
using System.Linq;
using Garvotor.Translation;
using Newtonsoft.Json;
using UnityEngine;

namespace Garvotor.UnityTranslationClient
{
    /// <summary>
    /// Reads the translator config, a text asset mapping each language to the text assets of its data
    /// (read in order, a later one overriding the keys of an earlier one), and builds a translator for a language.
    /// </summary>
    public class TranslatorLoader
    {
        private readonly Dictionary<string, string[]> languages;
        private readonly TranslationDataParser parser;

        private TranslatorLoader(Dictionary<string, string[]> languages, TranslationDataParser parser)
        {
            this.languages = languages;
            this.parser = parser;
        }

        public static TranslatorLoader FromAsset(string configPath)
        {
            var config = JsonConvert.DeserializeObject<Config>(LoadText(configPath));
            return new TranslatorLoader(config.languages, new JsonTranslationDataParser());
        }

        public Translator GetTranslatorFor(string language)
        {
            string[] dataPaths;
            if (language == null || !languages.TryGetValue(language, out dataPaths))
            {
                throw new LanguageNotFoundException(language);
            }
            return new MapTranslator(parser.Parse(dataPaths.Select(LoadText).ToArray()));
        }

        private static string LoadText(string path)
        {
            var asset = Resources.Load<TextAsset>(path);
            if (asset == null)
            {
                throw new KeyNotFoundException("Translator asset not found: " + path);
            }
            return asset.text;
        }

        private class Config
        {
            public Dictionary<string, string[]> languages = new Dictionary<string, string[]>();
        }
    }
}
