// Stands in for the PreciseLocale plugin (device language and region): the language id of the device,
// read here from the culture the process runs under.
using System.Globalization;

public static class PreciseLocale
{
    /// <summary>The device language as a two-letter code, e.g. "en".</summary>
    public static string GetLanguageID()
    {
        return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
    }
}
