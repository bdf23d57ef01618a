/*
 * Immutable snapshot of all seven player toggles, set in one constructor call. The last three
 * mirror RemoteSettings, while sound, music, vibration and notification sound have no counterpart
 * there. The constructor arguments follow the property order, so positional calls must keep that
 * order.
 */
namespace Garvotor.Sylania.PlayerSettings.Core.Domain
{
	public class UserSettings
	{
        public bool Sound { get; private set; }
        public bool Music { get; private set; }
		public bool Vibration { get; private set; }
		public bool NotificationSound { get; private set; }
        public bool MailNews { get; private set; }
        public bool FacebookShowMyName { get; private set; }
        public bool FacebookShowMyPhoto { get; private set; }

        public UserSettings(bool sound, bool music, bool vibration, bool notificationSound, bool mailNews, 
            bool facebookShowMyName, bool facebookShowMyPhoto)
        {
            Sound = sound;
            Music = music;
            Vibration = vibration;
            NotificationSound = notificationSound;
            MailNews = mailNews;
            FacebookShowMyName = facebookShowMyName;
            FacebookShowMyPhoto = facebookShowMyPhoto;
        }
	}
}
