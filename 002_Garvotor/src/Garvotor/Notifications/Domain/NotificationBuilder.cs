#pragma warning disable CS0612 // Type or member is obsolete

using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Garvotor.Notifications.Domain
{
    public class NotificationBuilder
    {
        string Title = null;
        string Message = null;
        /// <summary>
        /// A notification built without WithBadgeNumber still passes 1 to the platform.
        /// </summary>
        int BadgeNumber = 1;
        string Ticker = null;
        string SmallImageName = null;
        string LargeImageName = null;
        string SoundName = null;
        JObject Payload = null;

        public NotificationBuilder()
        {

        }

        public static NotificationBuilder New()
        {
            return new NotificationBuilder();
        }

        public NotificationBuilder WithTitle(string title)
        {
            Title = title;
            return this;
        }

        public NotificationBuilder WithMesage(string message)
        {
            Message = message;
            return this;
        }

        public NotificationBuilder WithBadgeNumber(int badgeNumber)
        {
            BadgeNumber = badgeNumber;
            return this;
        }

        public NotificationBuilder WithTicker(string ticker)
        {
            Ticker = ticker;
            return this;
        }

        public NotificationBuilder WithSmallImage(string imageName)
        {
            SmallImageName = imageName;
            return this;
        }

        public NotificationBuilder WithLargeImage(string imageName)
        {
            LargeImageName = imageName;
            return this;
        }

        public NotificationBuilder WithSound(string soundName)
        {
            SoundName = soundName;
            return this;
        }

        public NotificationBuilder WithPayload(JObject payload)
        {
            Payload = payload;
            return this;
        }

        public Notification Build()
        {
            // Validation runs before construction, so an invalid builder never yields a
            // Notification.
            AssertValidNotificationData();
            var notification = new Notification(
                                    Title,
                                    Message,
                                    BadgeNumber,
                                    Ticker,
                                    SmallImageName,
                                    LargeImageName,
                                    SoundName,
                                    Payload
            );

            return notification;
        }

        private void AssertValidNotificationData()
        {
            // IsNullOrEmpty rejects both null and an empty string, while text of only spaces
            // passes; Title is checked first, so with both missing the title error is the one
            // thrown.
            if (string.IsNullOrEmpty(Title))
            {
                throw new InvalidNotificationData("Title cannot be null. Please provide a Title");
            }
            if (string.IsNullOrEmpty(Message))
            {
                throw new InvalidNotificationData("Message cannot be null. Please provide a Message");
            }
        }
    }
}
