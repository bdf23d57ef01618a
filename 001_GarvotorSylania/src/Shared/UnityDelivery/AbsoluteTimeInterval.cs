/*
 * Turns the gap between two moments into one whole number and a unit, using the largest unit whose
 * component is non-zero. For example, 1 day 3 hours gives Value 1 with Days, and 90 seconds gives
 * 1 with Minutes.
 */
using System;

namespace Garvotor.Sylania.Shared.UnityDelivery
{
    public class AbsoluteTimeInterval
    {
        private AbsoluteTimeInterval(int value, TimeMeasure measure)
        {
            Value = value;
            Measure = measure;
        }

        public static AbsoluteTimeInterval From(DateTime aDateTime, DateTime otherDateTime)
        {
            var timeSpan = aDateTime - otherDateTime;

            // Math.Abs makes the argument order irrelevant. These are TimeSpan components, not
            // totals, so smaller parts are truncated, never rounded.
            var days = Math.Abs(timeSpan.Days);
            var hours = Math.Abs(timeSpan.Hours);
            var minutes = Math.Abs(timeSpan.Minutes);
            var seconds = Math.Abs(timeSpan.Seconds);

            if (days > 0) {
                return new AbsoluteTimeInterval(days, TimeMeasure.Days);
            }

            if (hours > 0) {
                return new AbsoluteTimeInterval(hours, TimeMeasure.Hours);
            }

            if (minutes > 0) {
                return new AbsoluteTimeInterval(minutes, TimeMeasure.Minutes);
            }

            // Also the result for gaps under one second, which give Value 0 with Seconds.
            return new AbsoluteTimeInterval(seconds, TimeMeasure.Seconds);
        }

        public int Value { get; private set; }
        public TimeMeasure Measure { get; private set; }
    }
}
