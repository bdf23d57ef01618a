using Garvotor.Sylania.Shared.Core;
using UnityEngine;

namespace Garvotor.Sylania.AnotherChance.Infrastructure
{
    /// <summary>
    /// Counts the another chances used one way in PlayerPrefs under its key, so the count outlives a
    /// restart. The count starts at 1, the number of the next another chance: RetrieveAnotherChanceType
    /// reads 1 as the first use.
    /// </summary>
    public abstract class PlayerPrefsAnotherChanceUsesRepository : AnotherChanceUsesRepository
    {
        private const int FirstUse = 1;
        private readonly string key;

        protected PlayerPrefsAnotherChanceUsesRepository(string key)
        {
            this.key = key;
        }

        public int Get()
        {
            return PlayerPrefs.GetInt(key, FirstUse);
        }

        public void Use()
        {
            PlayerPrefs.SetInt(key, Get() + 1);
        }

        public void Reset()
        {
            PlayerPrefs.DeleteKey(key);
        }
    }
}
