namespace Garvotor.Sylania.AnotherChance.Core.Domain
{
    /// <summary>
    /// The gold an another chance costs now, and how many the player has used.
    /// </summary>
    public class AnotherChancePrice
    {
        public AnotherChancePrice(int price, int timesUsed)
        {
            Price = price;
            TimesUsed = timesUsed;
        }

        public int Price { get; private set; }
        public int TimesUsed { get; private set; }
    }
}
