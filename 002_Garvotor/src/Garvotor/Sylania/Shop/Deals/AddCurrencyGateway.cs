/*
 * Adds an amount of a given currency to the inventory.
 */
using Garvotor.Sylania.Shop.Domain;

namespace Garvotor.Sylania.Shop.Deals
{
    public interface AddCurrencyGateway
    {
        void Execute(Currency currency, int amount);
    }
}
