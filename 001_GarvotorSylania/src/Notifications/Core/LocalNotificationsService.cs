/*
 * Keeps pending local notifications in memory, at most one per notification type, and hands them
 * to the Notificator only when the app pauses. The constructor sets the Android channel name,
 * cancels whatever is already scheduled and subscribes to pause and focus events. On pause,
 * entries whose date has passed are dropped and the rest are scheduled. On regained focus,
 * everything is cancelled again, so the OS holds them only while the app is in the background.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Notifications.Core.Domain;
using Garvotor.Notifications.Domain;
using Garvotor.Translation;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Notifications.Core
{
    public class LocalNotificationsService
    {
        private const string AndroidNotificationChannelName = "Trivia Crack 2";
        private readonly Notificator notificator;
        private readonly Translator translator;
        /// <summary>
        /// Nothing until the first Schedule call. The list is kept after focus cancels the OS
        /// copies, so the next pause schedules the entries again.
        /// </summary>
        private Maybe<List<LocalNotification>> notificationsScheduled;

        /// <summary>
        /// Leaves every field unset and registers no pause or focus handlers.
        /// </summary>
        protected LocalNotificationsService()
        {
        }

        public LocalNotificationsService(Notificator aNotificator, Translator translator)
        {
            notificator = aNotificator;
            this.translator = translator;
            notificator.SetAndroidChannelName(AndroidNotificationChannelName);

            notificationsScheduled = Maybe<List<LocalNotification>>.Nothing;
            // Clears notifications already held by the OS when the service is created.
            CancelScheduledNotifications();


            Observable
                .EveryApplicationPause()
                .Where(isPaused => isPaused)
                .Subscribe(_ => ApplicationPaused());

            Observable
                .EveryApplicationFocus()
                .Where(hasFocus => hasFocus)
                .Subscribe(_ => CancelScheduledNotifications());
        }

        public virtual void Schedule(int secondsFromNow, String notificationType, String message)
        {
            // The relative delay is turned into a Date and then takes the same path as the
            // overload below.
            Schedule(Date.FromSeconds(secondsFromNow), notificationType, message);
        }

        public virtual void Schedule(Date date, String notificationType, String message)
        {
            var notification = NotificationBuilder.New()
                .WithTitle(translator.Translate("TID_app_name"))
                .WithSmallImage("sylania")
                .WithMesage(message)
                .Build();

            LocalNotification localNotification = new LocalNotification(notification, notificationType, date);

            // If a list exists, an entry of the same type is replaced; otherwise a new one-item
            // list is created. Scheduling one type twice keeps only the second entry.
            notificationsScheduled.Do(list =>
                {
                    LocalNotification oldNotification = list.FirstOrDefault(n => n.notificationType.Equals(notificationType));
                    if (oldNotification != null)
                    {
                        list.Remove(oldNotification);
                    }

                    list.Add(localNotification);
                })
                .DoWhenAbsent(() => notificationsScheduled = new List<LocalNotification> {localNotification}.ToMaybe());
        }

        private void CancelScheduledNotifications()
        {
            notificator.CancelAll();
        }

        public void ApplicationPaused()
        {
            // Past-dated entries are removed first, so only future ones reach the Notificator.
            ClearPassedNotifications();
            notificationsScheduled.Do(list =>
                list.ForEach(localNotification => notificator.Schedule(localNotification.notification, localNotification.date)));
        }

        private void ClearPassedNotifications()
        {
            // Select builds a filtered new list, and Nothing stays Nothing.
            notificationsScheduled = notificationsScheduled.Select(list => list.Where(IsStillValid).ToList());
        }

        private static bool IsStillValid(LocalNotification localNotification)
        {
            // Compares against the local DateTime.Now. The test is strict, so an entry exactly at
            // the current time counts as passed.
            return DateTime.Compare(localNotification.date.Value, DateTime.Now) > 0;
        }
    }
}
