/*
 * Describes what a deal grants: either an amount of a currency or a span of time during which it
 * applies. Which one depends on the constructor used.
 */
using System;
using Garvotor.Sylania.Shop.Domain;

namespace Garvotor.Sylania.Shop.Core.Domain
{
    public class DealReward
    {
        private readonly Currency currency;
        private readonly int amount;
        private readonly TimeSpan duration;
     
        public DealReward(Currency currency, int amount)
        {
            this.currency = currency;
            this.amount = amount;
        }

        public DealReward(Currency currency, TimeSpan duration)
        {
            this.currency = currency;
            this.duration = duration;
        }

        public Currency GetCurrency()
        {
            return currency;
        }

        public int GetAmount()
        {
            return amount;
        }

        /// <summary>
        /// True only for the duration constructor with a positive span. The amount constructor
        /// leaves duration at zero.
        /// </summary>
        public bool DurableOverTime()
        {
            return duration.TotalSeconds > 0;
        }

        public int GetDurationInSeconds()
        {
            return (int)duration.TotalSeconds;
        }

        public int GetDurationInMinutes()
        {
            return (int) duration.TotalMinutes;
        }

        /// <summary>
        /// Below an hour it shows minutes, otherwise hours, both as raw doubles. For example, 30
        /// min gives "30m", 90 min gives "1.5h" and 120 min gives "2h".
        /// </summary>
        public string DurationTimeFormatted()
        {
            var totalMinutes = duration.TotalMinutes;
            if (totalMinutes < 60)
                return totalMinutes + "m";

            var totalHours = duration.TotalHours;
            return totalHours + "h";
        }
    }
}
