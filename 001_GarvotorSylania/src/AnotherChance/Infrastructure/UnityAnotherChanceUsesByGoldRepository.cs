using Garvotor.Sylania.Shared.Core;
using UnityEngine;

namespace Garvotor.Sylania.AnotherChance.Infrastructure
{
    /// <summary>
    /// Counts the another chances used by gold in PlayerPrefs, so the count outlives a restart.
    /// </summary>
    public class UnityAnotherChanceUsesByGoldRepository : AnotherChanceUsesRepository
    {
        private const string Key = "another_chance_uses_by_gold";

        public int Get()
        {
            return PlayerPrefs.GetInt(Key, 0);
        }

        public void Use()
        {
            PlayerPrefs.SetInt(Key, Get() + 1);
        }

        public void Reset()
        {
            PlayerPrefs.DeleteKey(Key);
        }
    }
}
