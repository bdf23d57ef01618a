/*
 * Turns a duration into translated whole days when it spans at least one day, and into a
 * zero-padded clock string otherwise.
 */
using System;
using Garvotor.UnityTranslationClient;

namespace Garvotor.Sylania.Shared.Core
{
    public class StringTimeFormatter
    {
        public StringTimeFormatter()
        {
        }

        public static string Format(TimeSpan timeSpan)
        {
            var translator = TranslatorProvider.GetTranslator();
            var days = timeSpan.Days;

            // Only whole days are shown: 2 days 5 hours gives "2 " plus the plural day
            // translation.
            if (days > 1)
            {
                return days + " " + translator.Translate("TID_time_unit_day_plural");
            }
            if (days == 1)
            {
                return days + " " + translator.Translate("TID_time_unit_day");
            }
            // Spans under one day, including negative ones, fall through to the clock; 3,725
            // seconds gives 01:02:05.
            return FormatToHoursMinutesAndSeconds(timeSpan);
        }

        public static string Format(long seconds)
        {
            return Format(TimeSpan.FromSeconds(seconds));
        }

        /// <summary>
        /// Whole seconds shown as Format shows them: days from one day up, the clock below.
        /// </summary>
        public static string GetSmartFormat(int totalSeconds)
        {
            return Format(totalSeconds);
        }

        public static string FormatToHoursMinutesAndSeconds(TimeSpan timeSpan, bool hideHoursIfZero = false)
        {
            var hours = timeSpan.Hours;
            // With hideHoursIfZero, 65 seconds gives 01:05 instead of 00:01:05.
            var hoursFormatted = hideHoursIfZero && hours <= 0 ? string.Empty : $"{timeSpan.Hours:00}:";
            return $"{hoursFormatted}{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";
        }
    }
}
