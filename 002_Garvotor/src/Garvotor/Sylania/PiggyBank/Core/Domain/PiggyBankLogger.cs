/*
 * Turns piggy bank screen events into analytics events. Each method builds a Properties set from
 * the given PiggyBankState and arguments, then passes it with a fixed event name to the event
 * logger given to the constructor. PiggyBankModule creates one instance and stores it in
 * PiggyBankConfigurationProvider. The button presenter calls LogPiggyFilledEvent when it sees
 * earned gold.
 */
using Garvotor.Analytics.Data;
using Garvotor.Sylania.PiggyBank.Core.Domain.Action;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.PiggyBank.Core.Domain
{
    internal class PiggyBankLogger
    {
        private readonly Garvotor.Sylania.Shared.Core.EventLogger eventLogger;
        private readonly RevenueEventLogger revenueEventLogger;
        
        /// <summary>
        /// Leaves both loggers unset. The methods are virtual, so a subclass built this way can
        /// override them.
        /// </summary>
        protected PiggyBankLogger()
        {
        }

        internal PiggyBankLogger(Garvotor.Sylania.Shared.Core.EventLogger eventLogger)
        {
            this.eventLogger = eventLogger;
        }

        internal virtual void LogMainNavigationEvent(PiggyBankState piggyBank, OpeningWay openingWay)
        {
            var properties = new Properties
            {
                { "opening_way", openingWay.GetMetricsName() },
                { "gold_capacity", piggyBank.GetGoldCapacity() },
                { "gold_reward", piggyBank.GetGoldReward() }
            };
            eventLogger.LogEvent("nav_view_piggy_bank", properties);
        }

        internal virtual void LogRulesNavigationEvent(OpeningWay openingWay)
        {
            var properties = new Properties
            {
                { "opening_way", openingWay.GetMetricsName() }
            };
            eventLogger.LogEvent("nav_piggy_bank_help", properties);
        }

        /// <summary>
        /// goldEarned is the rise in gold reward since the stored value, as the button presenter
        /// computes it; for example, 120 rising to 150 gives 30.
        /// </summary>
        internal virtual void LogPiggyFilledEvent(PiggyBankState piggyBank, int goldEarned)
        {
            var properties = new Properties
            {
                { "gold_earned", goldEarned },
                { "gold_capacity", piggyBank.GetGoldCapacity() },
                { "gold_reward", piggyBank.GetGoldReward() }
            };
            eventLogger.LogEvent("ecn_piggy_bank_fill", properties);
        }

        /// <summary>
        /// Merge combines the three fixed entries with extraProperties before logging, and referral
        /// is always piggy_bank_screen.
        /// </summary>
        internal virtual void LogPiggyOpenedEvent(PiggyBankState piggyBank, Properties extraProperties)
        {
            var properties = new Properties
            {
                { "gold_capacity", piggyBank.GetGoldCapacity() },
                { "gold_reward", piggyBank.GetGoldReward() },
                { "referral", "piggy_bank_screen" }
            }.Merge(extraProperties);
            
            eventLogger.LogEvent("mon_buy_piggy_bank", properties);
        }
    }
}
