/*
 * Parses date strings in a fixed month-first layout with a trailing offset and returns the time in
 * UTC.
 */
using System;
using System.Globalization;

namespace Garvotor.Sylania.Shared.Infrastructure
{
    public static class DateTimeEx
    {
        public static DateTime ToDateTime(this string dateTime)
        {
            const string utcTimeFormat = "MM/dd/yyyy HH:mm:ss z";
            // EST becomes -5 so the z specifier can read it as an hour offset.
            var toParse = dateTime.Replace("EST", "-5");
            return DateTime.ParseExact(toParse, utcTimeFormat, CultureInfo.InvariantCulture).ToUniversalTime();
        }
    }
}
