/*
 * Immutable holder for one notification's content: the constructor sets every field and the
 * private setters block later changes. Validation happens in NotificationBuilder, not here, so a
 * direct constructor call can carry a null title or message.
 */
using Newtonsoft.Json.Linq;

namespace Garvotor.Notifications.Domain
{
    public class Notification
    {
        public Notification(string title, string message, int badgeNumber, string ticker, string smallImageName, string largeImageName, string soundName, JObject payload)
        {
            Title = title;
            Message = message;
            BadgeNumber = badgeNumber;
            Ticker = ticker;
            SmallImageName = smallImageName;
            LargeImageName = largeImageName;
            SoundName = soundName;
            Payload = payload;
        }

        public string Title { get; private set; }
        public string Message { get; private set; }
        public int BadgeNumber { get; private set; }
        public string Ticker { get; private set; }
        public string SmallImageName { get; private set; }
        public string LargeImageName { get; private set; }
        public string SoundName { get; private set; }
        /// <summary>
        /// The payload JObject is held by reference, so changes the caller makes to it after
        /// construction show through.
        /// </summary>
        public JObject Payload { get; private set; }

    }
}
