/*
 * Answers the piggy bank's request for the player's gold by reading the inventory's Gold balance
 * through GetCurrency.
 */
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.PiggyBank.Core.Domain.Gateway;

namespace Garvotor.Sylania.Integration.PiggyBank
{
    /// <summary>
    /// The player's gold, from the inventory.
    /// </summary>
    public class PiggyBankGetGoldGateway : GetGoldGateway
    {
        private readonly GetCurrency getCurrency;

        public PiggyBankGetGoldGateway(GetCurrency getCurrency)
        {
            this.getCurrency = getCurrency;
        }

        public int Execute()
        {
            // Each call reads the balance again, because nothing is cached here.
            return getCurrency.Execute(Currency.Gold);
        }
    }
}
