using System;
using Recyclers.Infraestructure.Factories;

namespace Recyclers.Utils
{
    /// <summary>
    /// Chat dates are milliseconds since 1970-01-01 UTC; days are the device's local days.
    /// </summary>
    public static class DateUtils
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static DateTime ToDateTime(this long date)
        {
            return Epoch.AddMilliseconds(date).ToLocalTime();
        }

        public static long ToUnixTime(this DateTime date)
        {
            return (long) (date.ToUniversalTime() - Epoch).TotalMilliseconds;
        }

        /// <summary>
        /// The local midnight that starts the day of the chat date.
        /// </summary>
        public static DateTime ToMidnight(this long date)
        {
            return date.ToDateTime().Date;
        }

        /// <summary>
        /// The name a day separator shows: today, yesterday, else the formatted date.
        /// </summary>
        public static string EvaluateLastDays(DateTime date)
        {
            var i18NService = RecyclerChatProvider.ProvideI18NService();
            var days = (DateTime.Now.Date - date.Date).Days;
            if (days == 0)
            {
                return i18NService.GetToday();
            }

            return days == 1 ? i18NService.GetYesterday() : i18NService.GetDateFormatted(date);
        }
    }
}
