namespace Garvotor.I18n
{
    /// <summary>
    /// The texts the modules translate with, set once by the game (I18N.Init) and read through
    /// GetInstance().
    /// </summary>
    public class I18N
    {
        private static I18N instance = new I18N(null);

        public readonly I18nTexts i18nTexts;

        private I18N(I18nTexts i18nTexts)
        {
            this.i18nTexts = i18nTexts;
        }

        public static void Init(I18nTexts texts)
        {
            instance = new I18N(texts);
        }

        public static I18N GetInstance()
        {
            return instance;
        }
    }
}
