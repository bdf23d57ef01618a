using System;
using InventoryCurrency = Garvotor.Sylania.Inventory.Core.Domain.Currency;
using ShopCurrency = Garvotor.Sylania.Shop.Domain.Currency;

namespace Garvotor.Sylania.Integration.Shop
{
    /// <summary>
    /// The shop names the inventory's currencies in its own enum, member for member.
    /// </summary>
    public static class ShopCurrencies
    {
        public static InventoryCurrency Map(ShopCurrency currency)
        {
            return (InventoryCurrency) Enum.Parse(typeof(InventoryCurrency), currency.ToString());
        }
    }
}
