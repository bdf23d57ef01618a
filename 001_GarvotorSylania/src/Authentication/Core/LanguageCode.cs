namespace Garvotor.Sylania.Authentication.Core
{
    /// <summary>
    /// The languages the application can be shown in.
    /// </summary>
    public enum LanguageCode
    {
        es,
        en,
        fr,
        it,
        pt,
        ru,
        tr,
        de,
        da,
        fi,
        nb,
        nl,
        sv,
        ko,
        ja,
        vi,
        pl,
        ro
    }
}
