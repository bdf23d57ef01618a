/*
 * Builds the Android app rater with an attempt count of one and the dialog's title, message and
 * three button labels. Each label is translated when Create runs, so the dialog uses the language
 * active at that moment.
 */
using Garvotor.Translation;

namespace Garvotor.Sylania.AppRater
{
    /// <summary>
    /// The store's rate-the-app dialog, in the player's language.
    /// </summary>
    public static class AppRaterFactory
    {
        private const int AttemptsToShow = 1;

        public static Garvotor.AppRater.Domain.AppRater Create(Translator translator)
        {
            return Garvotor.AppRater.Domain.AppRater.CreateForAndroidWith(AttemptsToShow,
                translator.Translate("TID_app_rater_title"), translator.Translate("TID_app_rater_message"),
                translator.Translate("TID_app_rater_rate_now"), translator.Translate("TID_app_rater_rate_later"),
                translator.Translate("TID_app_rater_not_now"));
        }
    }
}
