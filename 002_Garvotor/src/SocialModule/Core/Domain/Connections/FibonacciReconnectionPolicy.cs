/*
 * Produces growing reconnection values: Next increments a counter and returns the Fibonacci term
 * for it, GetCount reports how many Next calls came since the last Reset, and Reset restarts the
 * sequence.
 */
namespace SocialModule.Core.Domain.Connections
{
    public class FibonacciReconnectionPolicy : ReconnectionPolicy
    {
        private long reconnectionTime;

        public long Next()
        {
            reconnectionTime++;
            return InternalNext(reconnectionTime);
        }

        private static long InternalNext(long value)
        {
            // Both base cases return 1, so successive Next calls yield 1, 2, 3, 5, 8.
            return value == 0 ? 1 : 
                value == 1 ? 1
                : InternalNext(value - 1) + InternalNext(value  - 2);
        }

        public long GetCount()
        {
            return reconnectionTime;
        }

        public void Reset()
        {
            reconnectionTime = 0;
        }
    }
}
