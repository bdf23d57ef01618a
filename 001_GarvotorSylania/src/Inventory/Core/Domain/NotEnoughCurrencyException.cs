/*
 * Thrown by InventoryService.Subtract when the balance would drop below zero. The message names
 * the currency, for example "Not enough Bombs".
 */
using System;

namespace Garvotor.Sylania.Inventory.Core.Domain
{
    public class NotEnoughCurrencyException : Exception
    {
        public NotEnoughCurrencyException(Currency currency) : base("Not enough " + currency)
        {
        }

        public NotEnoughCurrencyException()
        {
        }
    }
}
