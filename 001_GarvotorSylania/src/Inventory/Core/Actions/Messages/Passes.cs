using System.Collections.Generic;

namespace Garvotor.Sylania.Inventory.Core.Actions.Messages
{
    /// <summary>
    /// The player's consumable passes; the inventory service removes a pass once it expires.
    /// </summary>
    public class Passes
    {
        public readonly List<ConsumablePass> consumables;

        public Passes(List<ConsumablePass> consumables)
        {
            this.consumables = consumables;
        }
    }
}
