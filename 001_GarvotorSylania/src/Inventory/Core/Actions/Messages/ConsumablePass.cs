using Garvotor.Sylania.Inventory.Core.Domain;

namespace Garvotor.Sylania.Inventory.Core.Actions.Messages
{
    /// <summary>
    /// A pass giving unlimited use of one consumable until it expires.
    /// </summary>
    public class ConsumablePass
    {
        public ConsumablePass(Currency consumable, long remainingMillisToExpire)
        {
            Consumable = consumable;
            RemainingMillisToExpire = remainingMillisToExpire;
        }

        public Currency Consumable { get; private set; }
        public long RemainingMillisToExpire { get; private set; }
    }
}
