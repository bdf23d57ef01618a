/*
 * Reads the inventory balance of an events currency after mapping it to the inventory's currency.
 */
using Garvotor.Sylania.Events.Shared;
using Garvotor.Sylania.Inventory.Core.Actions;
using EventsCurrency = Garvotor.Sylania.Events.Core.Domain.Currency;

namespace Garvotor.Sylania.Integration.Events
{
    /// <summary>
    /// How much of a currency the inventory holds.
    /// </summary>
    public class EventsGetCurrency : GetCurrencyGateway
    {
        private readonly GetCurrency getCurrency;

        public EventsGetCurrency(GetCurrency getCurrency)
        {
            this.getCurrency = getCurrency;
        }

        public int Execute(EventsCurrency eventsCurrency)
        {
            // Anything other than crowns or gold is looked up as tickets, so such a currency
            // reports the ticket balance.
            return getCurrency.Execute(EventsCurrencyMapper.ToInventory(eventsCurrency));
        }
    }
}
