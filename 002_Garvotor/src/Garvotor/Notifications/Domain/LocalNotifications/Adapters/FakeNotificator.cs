/*
 * Stands in for a real notifier by keeping scheduled notifications in an in-memory dictionary and
 * logging them. Schedule stores each notification under a fresh id and starts a coroutine on the
 * shared Coroutiner that waits until the launch time, then logs the title and message. Whether an
 * entry counts as scheduled or launched is decided only by comparing its time with the current
 * clock, so CancelAll drops future entries and ClearAll drops past ones.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Garvotor.Notifications.Domain.LocalNotifications.Adapters
{
    public class FakeNotificator : INotificatorAdapter
    {
        int TIME_OUT_SECONDS = 5;
        ScheduledNotificationsRepository _scheduledNotificationsRepository;

        public FakeNotificator()
        {
            _scheduledNotificationsRepository = new ScheduledNotificationsRepository();
        }

        public void SetAndroidChannelId(string channelId)
        {
            Debug.Log("Android channel id set to " + channelId);
        }

        public void SetAndroidChannelName(string channelName)
        {
            Debug.Log("Android name set to " + channelName);
        }

        public void Schedule(Notification notification, Date date)
        {
            Debug.Log("Schedule");
            // The id is the largest key plus one, so the first one is 1 when the store is empty.
            var id = _scheduledNotificationsRepository.NextId();
            ScheduledNotification scheduledNotification = new ScheduledNotification(id, notification, date);
            _scheduledNotificationsRepository.Add(scheduledNotification.Id, scheduledNotification);
            // The coroutine runs on Coroutiner's GameObject, since this class is not a
            // MonoBehaviour.
            Coroutiner.sharedInstance.StartCoroutine(LaunchNotification(scheduledNotification));
        }

        public void CancelAll()
        {
            Debug.Log("Cancel All");

            var notifications = ScheduledNotifications;
            // Removing inside this loop is fine because All returns a copied list, so the
            // dictionary itself is not being enumerated.
            foreach (var notification in notifications)
            {
                _scheduledNotificationsRepository.Remove(notification.Id);
            }
            // This stops every coroutine on the shared Coroutiner, not just the launch waits
            // started by Schedule.
            Coroutiner.sharedInstance.StopAllCoroutines();
        }

        public void ClearAll()
        {
            Debug.Log("Clear All");
            var notifications = LaunchedNotifications;
            foreach (var notification in notifications)
            {
                _scheduledNotificationsRepository.Remove(notification.Id);
            }
        }

        public IEnumerable<ScheduledNotification> AllNotifications 
        {
            get
            {
                return _scheduledNotificationsRepository.All();
            }
        }
        public IEnumerable<ScheduledNotification> ScheduledNotifications 
        {
            get
            {
                // An entry whose time equals now counts as scheduled; LaunchedNotifications uses
                // the strict opposite, so at a given instant each entry falls in exactly one of
                // the two.
                return AllNotifications.Where(n => n.ScheduledTime >= System.DateTime.Now);
            }
        }
        public IEnumerable<ScheduledNotification> LaunchedNotifications
        {
            get
            {
                return AllNotifications.Where(n => n.ScheduledTime < System.DateTime.Now);
            }
        }
        
        IEnumerator LaunchNotification(ScheduledNotification notification)
        {
            // The wait is worked out when the coroutine starts; a launch time 30 seconds away
            // gives a 30-second real-time wait, unaffected by Time.timeScale.
            System.TimeSpan waitTime = (notification.ScheduledTime - System.DateTime.Now);
            yield return new WaitForSecondsRealtime((float)waitTime.TotalSeconds);
            Debug.Log(notification.Title);
            Debug.Log(notification.Message);
        }


        public void ClearBadgeNumber()
        {
        }

        public bool NotificationsEnabled()
        {
            return true;
        }


        class ScheduledNotificationsRepository
        {
            public Dictionary<int, ScheduledNotification> _scheduledNotifications;
            public ScheduledNotificationsRepository()
            {
                _scheduledNotifications = new Dictionary<int, ScheduledNotification>();
            }
            public void Add(int id, ScheduledNotification scheduledNotification)
            {
                _scheduledNotifications.Add(id, scheduledNotification);
            }

            public void Remove(int scheduledNotificaitonId)
            {
                if (!_scheduledNotifications.ContainsKey(scheduledNotificaitonId)) return;
                _scheduledNotifications.Remove(scheduledNotificaitonId);
            }

            public void RemoveAll()
            {
                _scheduledNotifications = new Dictionary<int, ScheduledNotification>();
            }

            public ScheduledNotification Find(int scheduleNotificationId)
            {
                // Returns null rather than throwing when the id is unknown.
                if (!_scheduledNotifications.ContainsKey(scheduleNotificationId)) return null;
                return _scheduledNotifications[scheduleNotificationId];
            }

            public IEnumerable<ScheduledNotification> All()
            {
                return _scheduledNotifications.Select(kvp => kvp.Value).ToList();
            }

            /// <summary>
            /// With keys 1 and 3 the next id is 4; after removing 3 it becomes 2, so ids freed from
            /// the top are handed out again.
            /// </summary>
            public int NextId()
            {
                // Takes the largest key, so the result never matches an existing key.
                return _scheduledNotifications.Keys.DefaultIfEmpty(0).Max() + 1;
            }
        }
    }
}
