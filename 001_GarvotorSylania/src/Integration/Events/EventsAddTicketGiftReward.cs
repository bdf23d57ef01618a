/*
 * Credits one gifted amount to the inventory under the Events concept.
 */
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Events.Shared;
using Garvotor.Sylania.Inventory.Core.Actions;

namespace Garvotor.Sylania.Integration.Events
{
    /// <summary>
    /// Adds the gifted tickets to the inventory.
    /// </summary>
    public class EventsAddTicketGiftReward : AddCurrencyGateway
    {
        private readonly AddCurrency addCurrency;

        public EventsAddTicketGiftReward(AddCurrency addCurrency)
        {
            this.addCurrency = addCurrency;
        }

        public void Execute(CurrencyAmount currencyAmount)
        {
            // Crowns and gold map to themselves and any other events currency maps to tickets, so
            // the amount is credited in whatever currency that mapping gives.
            addCurrency.Execute(EventsCurrencyMapper.ToInventory(currencyAmount.Currency), currencyAmount.Amount,
                AddCurrency.Concept.Events);
        }
    }
}
