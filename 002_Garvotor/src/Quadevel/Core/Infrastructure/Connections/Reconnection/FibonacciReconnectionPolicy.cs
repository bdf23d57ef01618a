/*
 * Yields growing Fibonacci delays, one step per Next call, until Reset starts the sequence again.
 */
namespace Quadevel.Core.Infrastructure.Connections.Reconnection
{
    public class FibonacciReconnectionPolicy : ReconnectionPolicy
    {
        private long reconnectionTime;

        public long Next()
        {
            // The counter is incremented before computing, so after a reset the calls return 1, 2,
            // 3, 5, 8 as the counter runs from 1 to 5.
            reconnectionTime += 1;
            return InternalNext(reconnectionTime);
        }

        private long InternalNext(long value)
        {
            return value == 0 ? 1 : value == 1 ? 1 : InternalNext(value - 1) + InternalNext(value - 2);
        }

        public void Reset()
        {
            reconnectionTime = 0;
        }
    }
}
