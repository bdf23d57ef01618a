/*
 * Takes an events amount out of the inventory, mapping its currency and tagging the removal with
 * the retry-event reason and the Events place.
 */
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Events.Shared;
using Garvotor.Sylania.Inventory.Core.Actions;

namespace Garvotor.Sylania.Integration.Events
{
    /// <summary>
    /// Takes a challenge's retry price from the inventory.
    /// </summary>
    public class EventsSubstractCurrency : SubstractCurrencyGateway
    {
        private readonly SubstractCurrency substractCurrency;

        public EventsSubstractCurrency(SubstractCurrency substractCurrency)
        {
            this.substractCurrency = substractCurrency;
        }

        public void Execute(CurrencyAmount currencyAmount)
        {
            // Every removal through this gateway is tagged RetryEvent at Events, whatever prompted
            // it.
            substractCurrency.Execute(EventsCurrencyMapper.ToInventory(currencyAmount.Currency), currencyAmount.Amount,
                SubstractReason.RetryEvent, SubstractedAt.Events);
        }
    }
}
