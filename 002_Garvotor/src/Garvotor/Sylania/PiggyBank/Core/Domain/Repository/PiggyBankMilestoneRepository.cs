/*
 * Persists the last milestone seen under one PlayerPrefs key and flushes to disk on every save.
 */
using System.Linq;
using Functional.Maybe;
using UnityEngine;

namespace Garvotor.Sylania.PiggyBank.Core.Domain.Repository
{
    internal class PiggyBankMilestoneRepository
    {
        private const string MilestoneKey = "piggy_bank_milestone";
        
        public PiggyBankMilestoneRepository()
        {
        }

        internal Maybe<int> Get()
        {
            return GetProperty(MilestoneKey);
        }

        internal void Save(int milestone)
        {
            PlayerPrefs.SetInt(MilestoneKey, milestone);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// GetInt falls back to -1 for a missing key. The filter turns that, or any stored
        /// negative, into an empty Maybe, while 0 is kept.
        /// </summary>
        private static Maybe<int> GetProperty(string key)
        {
            return PlayerPrefs.GetInt(key, -1).ToMaybe().Where(value => value >= 0);
        }
    }
}
