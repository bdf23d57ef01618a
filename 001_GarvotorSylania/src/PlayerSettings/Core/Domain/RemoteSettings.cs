/*
 * Immutable snapshot of the three toggles the gateway stores on the server: mail news and the
 * Facebook name and photo visibility flags, all set once in the constructor.
 */
namespace Garvotor.Sylania.PlayerSettings.Core.Domain
{
    public class RemoteSettings
    {
        public bool MailNews { get; private set; }
        public bool FacebookShowMyName { get; private set; }
        public bool FacebookShowMyPhoto { get; private set; }

        public RemoteSettings(bool mailNews, bool facebookShowMyName, bool facebookShowMyPhoto)
        {
            MailNews = mailNews;
            FacebookShowMyName = facebookShowMyName;
            FacebookShowMyPhoto = facebookShowMyPhoto;
        }
    }
}
