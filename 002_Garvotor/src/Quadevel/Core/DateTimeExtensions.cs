using System;

namespace Quadevel.Core
{
    /// <summary>
    /// The chat keeps its dates as milliseconds since 1970-01-01 UTC, as the server sends them.
    /// </summary>
    public static class DateTimeExtensions
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static long ConvertToUnixTimestamp(this DateTime date)
        {
            return (long) (date.ToUniversalTime() - Epoch).TotalMilliseconds;
        }

        public static DateTime ToDateTime(this long timestamp)
        {
            return Epoch.AddMilliseconds(timestamp);
        }

        /// <summary>
        /// The date in this device's time zone.
        /// </summary>
        public static DateTime ConvertToDateTime(this long timestamp)
        {
            return timestamp.ToDateTime().ToLocalTime();
        }
    }
}
