/*
 * Formats a span as total hours and minutes, with minutes not zero-padded: 1 hour 5 minutes gives
 * 1:5.
 */
using System;

namespace Garvotor.Sylania.Shared.Infrastructure
{
    public static class TimeSpanExtension
    {
        const int MinutesInAnHour = 60;

        public static string ToHoursAndMinutes(this TimeSpan timeSpan)
        {
            var timeSpanAsHours = timeSpan.TotalHours;
            
            var integeredHours = Convert.ToInt32(Math.Truncate(timeSpanAsHours) );
            var integeredMinutes = Convert.ToInt32((timeSpanAsHours - integeredHours) * MinutesInAnHour);
            // Rounding can reach 60: 1.9999 hours gives 59.994 minutes, which rounds to 60 and
            // becomes 2:0.
            if (Math.Abs(integeredMinutes) == MinutesInAnHour)
            {
                integeredHours += Math.Sign(integeredMinutes);
                integeredMinutes = 0;
            }

            return string.Format("{0}:{1}", integeredHours, integeredMinutes);
        }
    }
}
