/*
 * Checks that FibonacciReconnectionPolicy hands out the delays 1, 2, 3, 5 and 8, counts each Next
 * call, and that Reset starts the sequence again at 1.
 */
using SocialModule.Core.Domain.Connections;
using Xunit;

namespace Tests.SocialModule
{
    public class FibonacciReconnectionPolicyTests
    {
        [Fact]
        public void DelaysFollowFibonacciAndResetStartsOver()
        {
            ReconnectionPolicy policy = new FibonacciReconnectionPolicy();

            Assert.Equal(new long[] { 1, 2, 3, 5, 8 }, new[] { policy.Next(), policy.Next(), policy.Next(), policy.Next(), policy.Next() });
            Assert.Equal(5, policy.GetCount());

            policy.Reset();

            Assert.Equal(1, policy.Next());
        }
    }
}
