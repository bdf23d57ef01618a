/*
 * Checks that AndroidPushNotifications.Register has no registration data at first, and that after
 * two frames it emits a token starting with "standin-", which GetRegistrationData then returns.
 */
using Garvotor.Sylania.Notifications.Infrastructure;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.SDKs
{
    public class PushRegistrationTests
    {
        public PushRegistrationTests()
        {
            FrameLoop.Reset();
        }

        [Fact]
        public void RegistrationGetsTheRunsTokenOnceFirebaseFindsItsDependencies()
        {
            var push = new AndroidPushNotifications();
            string token = null;

            push.Register().Subscribe(received => token = received);
            Assert.False(push.GetRegistrationData().HasValue);
            FrameLoop.RunFrames(2);

            Assert.StartsWith("standin-", token);
            Assert.Equal(token, push.GetRegistrationData().Value);
        }
    }
}
