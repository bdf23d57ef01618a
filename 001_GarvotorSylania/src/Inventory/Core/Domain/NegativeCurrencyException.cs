/*
 * Thrown by InventoryService whenever an amount to store, add or subtract is negative.
 */
using System;

namespace Garvotor.Sylania.Inventory.Core.Domain
{
    public class NegativeCurrencyException : Exception
    {
    }
}
