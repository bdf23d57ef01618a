/*
 * Supplies fixed English labels for day names, unread counts and dates, and consults no locale.
 */
using System;
using System.Globalization;
using Recyclers.Domain.Services;

namespace Recyclers.Infraestructure.Services
{
    public class NullI18NService : I18NService
    {
        public string GetYesterday()
        {
            return "Yesterday";
        }
        
        public string GetToday()
        {
            return "Today";
        }

        public string GetUnreadMessagesSingular()
        {
            return "1 unread message";
        }

        public string GetUnreadMessagesPlural(string count)
        {
            // The count arrives already formatted and is inserted verbatim.
            return $"{count} unread messages";
        }

        public string GetDateFormatted(DateTime date)
        {
            // "D" with the invariant culture gives the long date pattern: weekday, day, English
            // month name and year, whatever the device locale.
            return date.ToString("D", CultureInfo.InvariantCulture);
        }
    }
}
