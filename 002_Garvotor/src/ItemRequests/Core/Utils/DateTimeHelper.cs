using System;

namespace ItemRequests.Core.Utils
{
    /// <summary>
    /// The clock the item requests read: expiry times are set and compared against it.
    /// </summary>
    public static class DateTimeHelper
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static DateTime Now()
        {
            return DateTime.Now;
        }

        public static long NowInMillis()
        {
            return (long) (DateTime.UtcNow - Epoch).TotalMilliseconds;
        }
    }
}
