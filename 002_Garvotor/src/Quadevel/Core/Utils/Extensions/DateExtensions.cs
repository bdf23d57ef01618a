using System;
using Garvotor.I18n;

namespace Quadevel.Core.Utils.Extensions
{
    public static class DateExtensions
    {
        /// <summary>
        /// A chat date (milliseconds since 1970, UTC) as the device's local time.
        /// </summary>
        public static DateTime GetDateTime(this long timestamp)
        {
            return timestamp.ConvertToDateTime();
        }

        /// <summary>
        /// The name a day row shows: today, yesterday, the weekday within the last week, else the
        /// short date.
        /// </summary>
        public static string EvaluateLastDays(this DateTime date, I18nTexts i18nTexts)
        {
            var days = (DateTime.Now.Date - date.Date).Days;
            if (days == 0)
            {
                return i18nTexts.GetText("TID_TODAY");
            }

            if (days == 1)
            {
                return i18nTexts.GetText("TID_YESTERDAY");
            }

            return days < 7 ? date.DayOfWeek.ToString() : date.ToString("d");
        }
    }
}
