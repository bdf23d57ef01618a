using Functional.Maybe;
using UnityEngine;
using System.Linq;
namespace Garvotor.Sylania.PiggyBank.Core.Domain.Repository
{
    /// <summary>
    /// Keeps the last seen gold reward in PlayerPrefs so the next session can work out how much
    /// gold was newly saved.
    /// </summary>
    internal class PiggyBankGoldRepository
    {
        private const string GoldRewardKey = "piggy_bank_gold_reward";
        
        public PiggyBankGoldRepository()
        {
        }

        internal Maybe<int> Get()
        {
            return GetProperty(GoldRewardKey);
        }

        /// <summary>
        /// The value stored is the gold reward. Save() flushes to
        /// disk at once so a crash does not lose it.
        /// </summary>
        internal void Save(int goldReward)
        {
            PlayerPrefs.SetInt(GoldRewardKey, goldReward);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// -1 marks an absent key, so any negative value reads back as empty rather than as a real
        /// amount.
        /// </summary>
        private static Maybe<int> GetProperty(string key)
        {
            return PlayerPrefs.GetInt(key, -1).ToMaybe().Where(value => value >= 0);
        }
    }
}
