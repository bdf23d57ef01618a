/*
 * Pairs a built platform notification with its type key and the Date it should fire, for use by
 * LocalNotificationsService. ToString prints the date using the invariant "g" pattern, which gives
 * a short date and short time that do not change with the device locale.
 */
using System;
using System.Globalization;
using Garvotor.Notifications.Domain;

namespace Garvotor.Sylania.Notifications.Core.Domain
{
    public class LocalNotification
    {
        public LocalNotification(Garvotor.Notifications.Domain.Notification notification, string notificationType, Date date)
        {
            this.notification = notification;
            this.notificationType = notificationType;
            this.date = date;
        }

        public Garvotor.Notifications.Domain.Notification notification { get; private set; }
        public String notificationType { get; private set; }
        public Date date { get; private set; }

        public override string ToString()
        {
            return string.Format("notification: {0}, notificationType: {1}, date: {2}", notification, notificationType, date.Value.ToString("g", CultureInfo.InvariantCulture));
        }
    }
}
