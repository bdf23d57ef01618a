/*
 * Counts spins taken against a fixed limit. The default implementation keeps a plain counter that
 * Spin increments and Reset zeroes, and its queries compare that counter with the limit.
 */
namespace Garvotor.Sylania.LuckySpin.Core.Domain
{
    public interface LuckySpinSpinsAvailablePolicy
    {
        bool NoMoreSpinsAvailable();
        bool HasNextSpinsAvailable();
        bool HasSpinAtLeastOnce();
        void Spin();
        void Reset();
        int SpinsAmount();
    }

    public class DefaultLuckySpinAvailableSpinsPolicy : LuckySpinSpinsAvailablePolicy
    {
        private readonly int availableSpinsLimit;
        private int spins;

        public DefaultLuckySpinAvailableSpinsPolicy(int availableSpinsLimit)
        {
            this.availableSpinsLimit = availableSpinsLimit;
        }

        public bool NoMoreSpinsAvailable()
        {
            return spins == availableSpinsLimit;
        }

        public bool HasNextSpinsAvailable()
        {
            return spins < availableSpinsLimit;
        }

        public bool HasSpinAtLeastOnce()
        {
            return spins > 0;
        }

        /// <summary>
        /// No upper bound is enforced. With a limit of 3, a fourth Spin makes the counter 4, so
        /// NoMoreSpinsAvailable turns false again while HasNextSpinsAvailable stays false.
        /// </summary>
        public void Spin()
        {
            spins++;
        }

        public void Reset()
        {
            spins = 0;
        }

        public int SpinsAmount()
        {
            return spins;
        }
    }
}
