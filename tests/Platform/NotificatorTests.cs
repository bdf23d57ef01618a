/*
 * Checks Notificator scheduling by listening to Unity's log, where shown notifications' titles and
 * messages appear. The first test shows a due notification and not a cancelled one. The second
 * shows that CancelAll leaves later schedules working. Each test unhooks its log callback in
 * finally, so later tests don't collect its messages.
 */
using System.Collections.Generic;
using Garvotor.Notifications.Domain;
using UnityEngine;
using Xunit;

namespace Tests.Platform
{
    public class NotificatorTests
    {
        [Fact]
        public void ScheduledNotificationIsShownWhenDueAndCancelledOnesAreNot()
        {
            FrameLoop.Reset();
            var shown = new List<string>();
            Application.LogCallback record = (message, stackTrace, type) => shown.Add(message);
            Application.logMessageReceived += record;
            var notificator = Notificator.New();
            try
            {
                // Due at 0 seconds; two frames let it show before anything is cancelled.
                notificator.Schedule(NotificationBuilder.New().WithTitle("Lives full").WithMesage("Play again").Build(), Date.FromSeconds(0));
                FrameLoop.RunFrames(2);
                // Due 0.05 seconds ahead but cancelled before any frame runs, so it has not shown
                // ten frames later.
                notificator.Schedule(NotificationBuilder.New().WithTitle("Gift ready").WithMesage("Open it").Build(), Date.FromSeconds(0.05f));
                notificator.CancelAll();
                FrameLoop.RunFrames(10);
            }
            finally
            {
                // Unhooks even if scheduling throws, since logMessageReceived is static and
                // outlives the test.
                Application.logMessageReceived -= record;
            }

            // Both the title and the message appear as log text.
            Assert.Contains("Lives full", shown);
            Assert.Contains("Play again", shown);
            Assert.DoesNotContain("Gift ready", shown);
        }

        [Fact]
        public void NotificationsScheduledAfterSomeWereCancelledAreShown()
        {
            FrameLoop.Reset();
            var shown = new List<string>();
            Application.LogCallback record = (message, stackTrace, type) => shown.Add(message);
            Application.logMessageReceived += record;
            var notificator = Notificator.New();
            try
            {
                notificator.Schedule(NotificationBuilder.New().WithTitle("Lives full").WithMesage("Play again").Build(), Date.FromSeconds(0));
                FrameLoop.RunFrames(2);
                // Due in 60 seconds, so these would not show during the test even without
                // CancelAll.
                notificator.Schedule(NotificationBuilder.New().WithTitle("Gift ready").WithMesage("Open it").Build(), Date.FromSeconds(60));
                notificator.Schedule(NotificationBuilder.New().WithTitle("Chest open").WithMesage("Collect it").Build(), Date.FromSeconds(60));
                notificator.CancelAll();
                // Scheduled right after CancelAll; all three due at once are expected to show.
                notificator.Schedule(NotificationBuilder.New().WithTitle("Your turn").WithMesage("Play now").Build(), Date.FromSeconds(0));
                notificator.Schedule(NotificationBuilder.New().WithTitle("New event").WithMesage("Join it").Build(), Date.FromSeconds(0));
                notificator.Schedule(NotificationBuilder.New().WithTitle("Spin ready").WithMesage("Spin it").Build(), Date.FromSeconds(0));
                FrameLoop.RunFrames(10);
            }
            finally
            {
                Application.logMessageReceived -= record;
            }

            Assert.Contains("Your turn", shown);
            Assert.Contains("New event", shown);
            Assert.Contains("Spin ready", shown);
        }
    }
}
