using Garvotor.Sylania.Shared.Core;
using UnityEngine;

namespace Garvotor.Sylania.AnotherChance.Infrastructure
{
    /// <summary>
    /// Counts the another chances used by video in PlayerPrefs, so the count outlives a restart. The
    /// count starts at 1, the number of the next another chance: RetrieveAnotherChanceType reads 1 as
    /// the first use.
    /// </summary>
    public class UnityAnotherChanceUsesByVideoRepository : AnotherChanceUsesRepository
    {
        private const int FirstUse = 1;
        private const string Key = "another_chance_uses_by_video";

        public int Get()
        {
            return PlayerPrefs.GetInt(Key, FirstUse);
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
