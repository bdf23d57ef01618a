/*
 * Checks that scheduled local notifications reach the device only when the game pauses, through a
 * recording adapter given to the Notificator. Each test starts with a fresh frame loop, and
 * Dispose unpauses it so the pause does not carry into the next test.
 */
using System;
using System.Collections.Generic;
using Garvotor.Collections;
using Garvotor.Notifications.Domain;
using Garvotor.Sylania.Notifications.Core;
using Garvotor.Translation;
using Notification = Garvotor.Notifications.Domain.Notification;
using UnityEngine;
using Xunit;

namespace Tests.Accounts
{
    public class LocalNotificationsTests : IDisposable
    {
        public LocalNotificationsTests()
        {
            FrameLoop.Reset();
        }

        [Fact]
        public void TheLivesRefilledNotificationIsHandedToTheDeviceWhenTheGamePauses()
        {
            var device = new RecordingDevice();
            var translator = new MapTranslator(Map.Of(Entry.Create("TID_app_name", "Sylania")));
            var notifications = new LocalNotificationsService(Notificator.With(device), translator);

            // Both are scheduled under the same key; the asserts expect only the later one, "Your
            // lives are full", to reach the device once paused, titled with the translated app
            // name.
            notifications.Schedule(3600, "lives_refill", "Some lives are back");
            notifications.Schedule(7200, "lives_refill", "Your lives are full");
            Assert.Empty(device.Scheduled);

            FrameLoop.SetPaused(true);

            var scheduled = Assert.Single(device.Scheduled);
            Assert.Equal("Sylania", scheduled.Title);
            Assert.Equal("Your lives are full", scheduled.Message);
        }

        public void Dispose()
        {
            FrameLoop.SetPaused(false);
        }

        private class RecordingDevice : INotificatorAdapter
        {
            public readonly List<Notification> Scheduled = new List<Notification>();

            public void SetAndroidChannelId(string channelId)
            {
            }

            public void SetAndroidChannelName(string channelName)
            {
            }

            /// <summary>
            /// Records the notification and ignores its date, so the asserts see only title and
            /// message.
            /// </summary>
            public void Schedule(Notification notification, Date date)
            {
                Scheduled.Add(notification);
            }

            public void CancelAll()
            {
                // Both cancelling and clearing empty the record.
                Scheduled.Clear();
            }

            public void ClearAll()
            {
                Scheduled.Clear();
            }

            public void ClearBadgeNumber()
            {
            }

            public bool NotificationsEnabled()
            {
                return true;
            }
        }
    }
}
