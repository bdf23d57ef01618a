/*
 * Asks the inventory's HasEnoughCurrency about an events amount after mapping the amount's
 * currency.
 */
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Events.Shared;
using Garvotor.Sylania.Inventory.Core.Actions;

namespace Garvotor.Sylania.Integration.Events
{
    /// <summary>
    /// Asks the inventory whether the player holds a challenge's price.
    /// </summary>
    public class EventsHasEnoughCurrency : HasEnoughCurrencyGateway
    {
        private readonly HasEnoughCurrency hasEnoughCurrency;

        public EventsHasEnoughCurrency(HasEnoughCurrency hasEnoughCurrency)
        {
            this.hasEnoughCurrency = hasEnoughCurrency;
        }

        public bool Execute(CurrencyAmount currencyAmount)
        {
            // The amount passes through unchanged and only the currency is mapped, so anything
            // other than crowns or gold is checked against tickets.
            return hasEnoughCurrency.Execute(EventsCurrencyMapper.ToInventory(currencyAmount.Currency),
                currencyAmount.Amount);
        }
    }
}
