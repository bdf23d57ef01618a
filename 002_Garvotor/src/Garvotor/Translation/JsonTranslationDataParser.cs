using System.Collections.Generic;
using Garvotor.Collections;
using Newtonsoft.Json;

namespace Garvotor.Translation
{
    /// <summary>
    /// Language data as JSON objects of key to text; a later object overrides the keys of an earlier one.
    /// </summary>
    public class JsonTranslationDataParser : TranslationDataParser
    {
        public Map<string, string> Parse(params string[] languagesData)
        {
            var texts = Map.Empty<string, string>();
            foreach (var data in languagesData)
            {
                foreach (var entry in JsonConvert.DeserializeObject<Dictionary<string, string>>(data))
                {
                    texts.Put(entry.Key, entry.Value);
                }
            }
            return texts;
        }
    }
}
