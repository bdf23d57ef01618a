/*
 * Maps each currency to a single minishop offer, since a dictionary keys one offer per currency;
 * the constructor keeps the given dictionary as is.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Inventory.Core.Domain;

namespace Garvotor.Sylania.AppSettings.Core.Domain
{
    /// <summary>
    /// The minishop's offer for each currency.
    /// </summary>
    public class MinishopConfig
    {
        public readonly Dictionary<Currency, MinishopItemConfig> Items;

        public MinishopConfig(Dictionary<Currency, MinishopItemConfig> items)
        {
            Items = items;
        }
    }
}
