namespace Garvotor.Sylania.Authentication.Core
{
    /// <summary>
    /// The language the application is shown in: the device's, unless the player chose one.
    /// </summary>
    public interface ApplicationLanguage
    {
        LanguageCode Get();

        string GetLanguageCodeForTranslator();

        bool HasOverride();

        void SetOverride(string language);

        void ClearOverride();

        string GetDefault();
    }
}
