/*
 * Wraps one adapter behind a single action: Execute forwards a notification and its launch date to
 * whichever platform adapter was passed to With.
 */
using Garvotor.Notifications.Domain;

namespace Garvotor.Notifications.Actions
{
    public class ScheduleNotification
    {
        INotificatorAdapter _notificatorAdapters;
        private ScheduleNotification(INotificatorAdapter notificatorAdapters)
        {
           _notificatorAdapters = notificatorAdapters;
        }

        /// <summary>
        /// The constructor is private, so With is the only way to build one.
        /// </summary>
        public static ScheduleNotification With(INotificatorAdapter notificatorAdapters)
        {
            return new ScheduleNotification(notificatorAdapters);
        }

        public void Execute(Notification notification, Date date)
        {
            _notificatorAdapters.Schedule(notification, date);
        }
    }
}
