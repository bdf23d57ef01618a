/*
 * Exception thrown when notification data fails validation, such as a missing title or message in
 * NotificationBuilder.
 */
using System;

namespace Garvotor.Notifications.Domain
{
    public class InvalidNotificationData : Exception
    {
        public InvalidNotificationData(string message) : base(message) { }

        public InvalidNotificationData(string message, Exception inner) : base(message, inner) { }
    }
}
