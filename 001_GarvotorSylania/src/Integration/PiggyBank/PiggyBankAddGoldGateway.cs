using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.PiggyBank.Core.Domain.Gateway;

namespace Garvotor.Sylania.Integration.PiggyBank
{
    /// <summary>
    /// Credits the gold of an opened piggy bank, a shop purchase, to the inventory.
    /// </summary>
    public class PiggyBankAddGoldGateway : AddGoldGateway
    {
        private readonly AddCurrency addCurrency;

        public PiggyBankAddGoldGateway(AddCurrency addCurrency)
        {
            this.addCurrency = addCurrency;
        }

        public void Execute(int amount)
        {
            addCurrency.Execute(Currency.Gold, amount, AddCurrency.Concept.Shop);
        }
    }
}
