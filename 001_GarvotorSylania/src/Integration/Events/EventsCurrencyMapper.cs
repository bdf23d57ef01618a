/*
 * Translates an events currency into the inventory's currency. Every events gateway here that
 * touches the inventory uses it.
 */
using InventoryCurrency = Garvotor.Sylania.Inventory.Core.Domain.Currency;
using EventsCurrency = Garvotor.Sylania.Events.Core.Domain.Currency;

namespace Garvotor.Sylania.Integration.Events
{
    /// <summary>
    /// The events' currencies as the inventory names them.
    /// </summary>
    public static class EventsCurrencyMapper
    {
        public static InventoryCurrency ToInventory(EventsCurrency currency)
        {
            switch (currency)
            {
                case EventsCurrency.Crowns:
                    return InventoryCurrency.Crowns;
                case EventsCurrency.Gold:
                    return InventoryCurrency.Gold;
                // Every value other than Crowns and Gold becomes Tickets, including any events
                // currency added to the enum later, which would then be counted as tickets.
                default:
                    return InventoryCurrency.Tickets;
            }
        }
    }
}
