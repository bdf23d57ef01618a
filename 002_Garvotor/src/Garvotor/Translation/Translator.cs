/*
 * Turns keys into text in several ways: a plain lookup, positional replacements, named
 * replacements taken from a map or from MixedParams, or a singular or plural form chosen by a
 * number. OnKeyNotFound is raised with the key that was looked up.
 */
using System;
using Garvotor.Collections;

namespace Garvotor.Translation
{
    public interface Translator
    {
        event Action<string> OnKeyNotFound;
        string Translate(string key);
        string TranslateByPosition(string key, params object[] replacements);
        string TranslateByName(string key, Map<string, object> replacements);
        string TranslateByName(string key, MixedParams mixedParams);
        string TranslateSingularOrPlural(string key, int value);
    }
}
