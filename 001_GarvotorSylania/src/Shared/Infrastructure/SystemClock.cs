using System;

namespace Garvotor.Sylania.Shared.Infrastructure
{
    /// <summary>
    /// The device's clock, for the modules that read the time through either Clock interface.
    /// </summary>
    public class SystemClock : Clock, Core.Clock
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
