namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Model
{
    /// <summary>
    /// One slot of a roulette: its id, its position on the wheel, what it shows and how many.
    /// </summary>
    public class RouletteSlot
    {
        private readonly int id;
        private readonly int slotIndex;
        private readonly string name;
        private readonly int amount;

        public RouletteSlot(int id, int slotIndex, string name, int amount)
        {
            this.id = id;
            this.slotIndex = slotIndex;
            this.name = name;
            this.amount = amount;
        }

        public int GetId()
        {
            return id;
        }

        public int GetSlotIndex()
        {
            return slotIndex;
        }

        public string GetName()
        {
            return name;
        }

        public int GetAmount()
        {
            return amount;
        }
    }
}
