/*
 * Credits tickets earned in missions to the inventory as the Tickets currency, tagged with the
 * Mission concept so the credit is told apart from shop credits.
 */
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Missions.Core.Actions;

namespace Garvotor.Sylania.Integration.Missions
{
    /// <summary>
    /// Puts the tickets a mission earns into the player's inventory.
    /// </summary>
    public class MissionsAddTickets : AddTicketsGateway
    {
        private readonly AddCurrency addCurrency;

        public MissionsAddTickets(AddCurrency addCurrency)
        {
            this.addCurrency = addCurrency;
        }

        public void Execute(int ticketsEarned)
        {
            // The amount is passed through unchanged, and nothing here checks it for zero or
            // negative values.
            addCurrency.Execute(Currency.Tickets, ticketsEarned, AddCurrency.Concept.Mission);
        }
    }
}
