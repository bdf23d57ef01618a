/*
 * Exception type for notification registration errors, carrying only a message.
 */
using System;

namespace Garvotor.Notifications.Domain
{
    public class NotificatorRegisterException : Exception
    {
        public NotificatorRegisterException(string message) : base(message) { }
    }
}
