/*
 * Defines the lucky-spin data: a claim with its id and rewards, a configuration with its prizes
 * and remaining seconds, and a prize with id, amount and type. Each class stores what its
 * constructor receives and returns it through getters. The lists are handed out as the same List
 * instances that were passed in, so a caller that modifies one changes the object's state.
 */
using System.Collections.Generic;

namespace Garvotor.Sylania.LuckySpin.Core.Domain
{
    public class LuckySpinClaim
    {
        private readonly int id;
        private readonly List<Reward> rewards;

        public LuckySpinClaim(int id, List<Reward> rewards)
        {
            this.id = id;
            this.rewards = rewards;
        }

        public int GetId()
        {
            return id;
        }

        public List<Reward> GetRewards()
        {
            return rewards;
        }
    }

    public class LuckySpinConfiguration
    {
        private readonly List<LuckySpinPrize> prizes;
        private readonly int remainingSeconds;

        public LuckySpinConfiguration(List<LuckySpinPrize> prizes, int remainingSeconds)
        {
            this.prizes = prizes;
            this.remainingSeconds = remainingSeconds;
        }

        public List<LuckySpinPrize> GetPrizes()
        {
            return prizes;
        }

        public int GetRemainingSeconds()
        {
            return remainingSeconds;
        }
    }

    public class LuckySpinPrize
    {
        private readonly int id;
        private readonly int amount;
        private readonly string type;

        public LuckySpinPrize(int id, int amount, string type)
        {
            this.id = id;
            this.amount = amount;
            this.type = type;
        }

        public int GetId()
        {
            return id;
        }

        public int GetAmount()
        {
            return amount;
        }

        /// <summary>
        /// Hides object.GetType: on a LuckySpinPrize-typed reference this returns the prize type
        /// string, while through object or a generic parameter it still returns the runtime
        /// System.Type.
        /// </summary>
        public string GetType()
        {
            return type;
        }
    }
}
