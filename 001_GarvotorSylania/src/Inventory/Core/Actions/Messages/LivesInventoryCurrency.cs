namespace Garvotor.Sylania.Inventory.Core.Actions.Messages
{
    /// <summary>
    /// Lives in the inventory: the amount, the limit refills stop at, and whether lives are infinite.
    /// </summary>
    public class LivesInventoryCurrency : InventoryCurrency
    {
        public LivesInventoryCurrency(int amount, int limit, bool infinite)
        {
            Amount = amount;
            Limit = limit;
            Infinite = infinite;
        }

        public int Amount { get; private set; }
        public int Limit { get; private set; }
        public bool Infinite { get; private set; }
    }
}
