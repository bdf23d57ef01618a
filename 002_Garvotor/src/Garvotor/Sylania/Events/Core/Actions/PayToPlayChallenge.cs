/*
 * Charges the player a currency amount to enter a challenge. One gateway checks whether the
 * balance covers the amount; if it does, another gateway subtracts it and Execute returns true.
 * Otherwise it logs a shortage metric and returns false without charging anything.
 */
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Events.Shared;

namespace Garvotor.Sylania.Events.Core.Actions
{
    public class PayToPlayChallenge
    {
        private readonly HasEnoughCurrencyGateway hasEnoughCurrency;
        private readonly SubstractCurrencyGateway substractCurrency;
        private readonly MetricsLogger metrics;

        /// <summary>
        /// Leaves all three dependencies null; Execute is virtual, so a subclass can replace it
        /// without needing them.
        /// </summary>
        public PayToPlayChallenge()
        {
        }
        public PayToPlayChallenge(HasEnoughCurrencyGateway hasEnoughCurrency, SubstractCurrencyGateway substractCurrency, MetricsLogger metrics)
        {
            this.hasEnoughCurrency = hasEnoughCurrency;
            this.substractCurrency = substractCurrency;
            this.metrics = metrics;
        }

        public virtual bool Execute(CurrencyAmount currencyAmount)
        {
            if (!hasEnoughCurrency.Execute(currencyAmount))
            {
                SendNotEnoughCurrencyMetric(currencyAmount.Currency);
                return false;
            }

            substractCurrency.Execute(currencyAmount);
            return true;
        }

        private void SendNotEnoughCurrencyMetric(Currency currency)
        {
            // Only Gold and Tickets log a metric; a shortage in any other currency still returns
            // false but logs nothing.
            if (currency == Currency.Gold)
            {
                metrics.LogNotEnoughGold();
            }

            if (currency == Currency.Tickets)
            {
                metrics.LogNotEnoughTickets();
            }
        }
    }
}
