/*
 * Parses one or more language data strings into a single map from key to text.
 */
using Garvotor.Collections;

namespace Garvotor.Translation
{
    public interface TranslationDataParser
    {
        Map<string, string> Parse(params string[] languagesData);
    }
}
