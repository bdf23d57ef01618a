/*
 * Looks up localized text by key, with an optional overload that fills in replacement values.
 */
namespace Garvotor.I18n
{
    public interface I18nTexts
    {
        string GetText(string key);
        string GetText(string key, params object[] replaceObj);
    }
}
