/*
 * Turns a relative delay into a fixed local launch time: each factory builds a TimeSpan and the
 * private constructor adds it to DateTime.Now once.
 */
using System;

namespace Garvotor.Notifications.Domain
{
    public class Date
    {
        DateTime _launchTime;
        private Date(TimeSpan interval)
        {
            // The time is fixed here at creation, so a Date scheduled later still points at
            // creation time plus the interval; FromMinutes(2) made at 10:00 gives 10:02.
            _launchTime = DateTime.Now + interval;
        }

        public DateTime Value
        {
            get { return _launchTime; }
        }

        public static Date FromSeconds(float seconds)
        {
            return new Date(TimeSpan.FromSeconds(seconds));
        }

        public static Date FromMinutes(float minutes)
        {
            return new Date(TimeSpan.FromMinutes(minutes));
        }

        public static Date FromHours(float hours)
        {
            return new Date(TimeSpan.FromHours(hours));
        }

        public static Date FromDays(float days)
        {
            return new Date(TimeSpan.FromDays(days));
        }

        public static Date FromCustom(TimeSpan customTime)
        {
            return new Date(customTime);
        }

    }
}
