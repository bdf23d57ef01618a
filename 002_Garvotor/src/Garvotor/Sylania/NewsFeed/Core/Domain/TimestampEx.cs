using System;

namespace Garvotor.Sylania.NewsFeed.Core.Domain
{
    /// <summary>
    /// A Unix timestamp in milliseconds as a UTC date.
    /// </summary>
    public static class TimestampEx
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static DateTime ToDateTime(this long millis)
        {
            return Epoch.AddMilliseconds(millis);
        }
    }
}
