/*
 * Reads the device's current time: NowInUTC in UTC, Now in the device's local time zone, both
 * fresh on every call.
 */
using System;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.Shared.Infrastructure
{
    /// <summary>
    /// The device's clock.
    /// </summary>
    public class SystemClock : Clock
    {
        public DateTime NowInUTC()
        {
            return DateTime.UtcNow;
        }

        public DateTime Now()
        {
            return DateTime.Now;
        }
    }
}
