/*
 * Pairs a Notification and its launch Date with an integer id, exposing the notification's fields
 * as read-only pass-through properties plus the launch time. Nothing is copied, so each getter
 * reads the wrapped objects at call time.
 */
using System;
using Newtonsoft.Json.Linq;

namespace Garvotor.Notifications.Domain
{
    public class ScheduledNotification
    {
        /// <summary>
        /// Set once; FakeNotificator uses it as the key in its repository.
        /// </summary>
        public readonly int Id;
        private Notification _notification;
        private Date _date;

        public ScheduledNotification(int id, Notification notification, Date date)
        {
            Id = id;
            _notification = notification;
            _date = date;
        }

        public string Title
        {
            get { return _notification.Title; }
        }

        public string Message
        {
            get { return _notification.Message; }
        }

        public int BadgeNumber
        {
            get { return _notification.BadgeNumber; }
        }

        public string Ticker
        {
            get { return _notification.Ticker; }
        }

        public string SmallImageName
        {
            get { return _notification.SmallImageName; }
        }

        public string LargeImageName
        {
            get { return _notification.LargeImageName; }
        }

        public string SoundName
        {
            get { return _notification.SoundName; }
        }

        public JObject Payload
        {
            get { return _notification.Payload; }
        }

        public DateTime ScheduledTime
        {
            // Date.Value was fixed when the Date was created, so this time does not move with the
            // clock.
            get { return _date.Value; }
        }
    }
}
