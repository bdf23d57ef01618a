/*
 * Holds a streak-mode reward as a fixed subtotal plus a bonus that can be changed later.
 */
namespace Garvotor.Sylania.StreaksMode.Core.Domain
{
    public class Reward
    {
        public Reward(int reward, int bonus)
        {
            SubTotal = reward;
            Bonus = bonus;
        }

        public int SubTotal { get; private set; }

        public int Bonus { get; set; }

        public int Total()
        {
            // Computed on each call, so Reward(50, 10) totals 60, and totals 70 after Bonus is set
            // to 20.
            return SubTotal + Bonus;
        }
    }
}
