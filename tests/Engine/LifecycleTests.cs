using System.Collections;
using System.Collections.Generic;
using WaitFor = Garvotor.UITester.WaitFor;
using Garvotor.Notifications.Domain;
using Garvotor.Notifications.Domain.LocalNotifications.Adapters;
using Garvotor.Sylania.Shared.UnityDelivery;
using UnityEngine;
using Xunit;

namespace Tests.Engine
{
    public class LifecycleTests
    {
        public LifecycleTests()
        {
            FrameLoop.Reset();
        }

        [Fact]
        public void AwakeRunsBeforeOnEnableAndWaitsForTheObjectToBeActive()
        {
            var inactive = new GameObject("Popup");
            inactive.SetActive(false);
            var animator = inactive.AddComponent<Animator>();
            animator.enabled = false;
            // The object is inactive when the disabler is added, so none of its start hooks may
            // run yet.
            var disabler = inactive.AddComponent<AnimationDisabler>();

            // Still disabled, showing that adding the disabler to an inactive object did not touch
            // the animator.
            Assert.False(animator.enabled);

            // Activating the object runs the disabler's hooks, and they enable the animator.
            inactive.SetActive(true);
            Assert.True(animator.enabled);

            // Even after OnAnimationFinish, a deactivate and reactivate cycle must leave the
            // animator enabled.
            disabler.OnAnimationFinish();
            inactive.SetActive(false);
            inactive.SetActive(true);
            Assert.True(animator.enabled);
        }

        [Fact]
        public void CoroutineWaitsSimulatedSecondsAndStopsWhenCancelled()
        {
            var logged = new List<string>();
            // FakeNotificator is expected to log the notification title when it fires, so the
            // collected messages show whether it fired.
            Application.logMessageReceived += (message, trace, type) => logged.Add(message);
            var notificator = new FakeNotificator();

            notificator.Schedule(new Notification("Lives are full", "Play again", 0, "", "", "", "", null), Date.FromSeconds(1f));
            // One second has not passed after 50 frames but has after 70, so the notification
            // fires somewhere between frame 51 and frame 70.
            FrameLoop.RunFrames(50);
            Assert.DoesNotContain("Lives are full", logged);
            FrameLoop.RunFrames(20);
            Assert.Contains("Lives are full", logged);

            notificator.Schedule(new Notification("Chest ready", "Open it", 0, "", "", "", "", null), Date.FromSeconds(0.5f));
            // Cancelling before the half second ends must stop the pending wait, so a full second
            // later nothing has been logged.
            notificator.CancelAll();
            FrameLoop.RunSeconds(1f);
            Assert.DoesNotContain("Chest ready", logged);
        }

        [Fact]
        public void CoroutineResumesOnTheFrameTheProjectsWaitConditionsHold()
        {
            var popup = new GameObject("Popup");
            popup.transform.SetParent(new GameObject("Canvas").transform);
            popup.SetActive(false);
            var resumedAt = new List<int>();

            Coroutiner.sharedInstance.StartCoroutine(WaitForPopupThenHalfASecond(resumedAt));
            // The popup is inactive, so the wait condition fails through all ten frames.
            FrameLoop.RunFrames(10);
            Assert.Empty(resumedAt);

            popup.SetActive(true);
            FrameLoop.RunFrame();
            // The coroutine resumes on the same frame the condition first holds: ten frames, then
            // one more, gives frame 11.
            Assert.Equal(new[] { 11 }, resumedAt);

            // Frame 40 is still short of the half second, and frame 42 is past it.
            FrameLoop.RunFrames(29);
            Assert.Single(resumedAt);
            FrameLoop.RunFrames(2);
            Assert.Equal(2, resumedAt.Count);
        }

        /// <summary>
        /// Records Time.frameCount each time the coroutine resumes, so the test can read the exact
        /// frames.
        /// </summary>
        private static IEnumerator WaitForPopupThenHalfASecond(List<int> resumedAt)
        {
            yield return WaitFor.GameObjectActivated("Canvas/Popup");
            resumedAt.Add(Time.frameCount);
            yield return WaitFor.Seconds(0.5f);
            resumedAt.Add(Time.frameCount);
        }

        [Fact]
        public void DestroyedHostIsReplacedOnlyAfterTheFrameEnds()
        {
            var host = Coroutiner.sharedInstance;

            // Destroy is deferred: within the same frame, sharedInstance still returns the old
            // host.
            Object.Destroy(host.gameObject);
            Assert.Same(host, Coroutiner.sharedInstance);

            FrameLoop.RunFrame();
            // After the frame ends, the old host compares equal to null through the engine's
            // overloaded ==, and a new host replaces it.
            Assert.True(host == null);
            Assert.NotSame(host, Coroutiner.sharedInstance);
        }
    }
}
