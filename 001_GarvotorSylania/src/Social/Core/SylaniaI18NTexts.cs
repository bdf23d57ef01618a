/*
 * Resolves texts through whichever translator TranslatorProvider returns at call time; the params
 * overload fills placeholders by argument position.
 */
using Garvotor.I18n;
using Garvotor.UnityTranslationClient;

namespace Garvotor.Sylania.Social.Core
{
    public class SylaniaI18NTexts :  I18nTexts
    {
        public string GetText(string key)
        {
            var translate = TranslatorProvider.GetTranslator().Translate(key);
            return translate;
        }
        
        public string GetText(string key, params object[] replaceObj)
        {
            return TranslatorProvider.GetTranslator().TranslateByPosition(key, replaceObj);
        }
    }
}
