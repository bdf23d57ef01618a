/*
 * Boolean settings keys, each tagged with the metrics name used when reporting it.
 * SettingsRepository stores one true or false value for each member, including the two Facebook
 * name and picture entries.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.PlayerSettings.Core
{
    public enum ToggleProperty
    {
        [MetricsName("sound")]
        Sound,

        [MetricsName("music")]
        Music,

        [MetricsName("vibration")]
        Vibration,

        [MetricsName("notification_sound")]
        NotificationSound,

        [MetricsName("mail_news")]
        MailNews,

        [MetricsName("show_my_facebook_name")]
        ShowMyFacebookName,

        [MetricsName("show_my_facebook_picture")]
        ShowMyFacebookPicture
    }
}
