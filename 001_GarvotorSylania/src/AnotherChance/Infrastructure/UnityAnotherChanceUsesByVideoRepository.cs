using Garvotor.Sylania.Shared.Core;
using UnityEngine;

namespace Garvotor.Sylania.AnotherChance.Infrastructure
{
    /// <summary>
    /// Counts the another-chance uses paid with video in PlayerPrefs, so the count outlives a restart.
    /// </summary>
    public class UnityAnotherChanceUsesByVideoRepository : AnotherChanceUsesRepository
    {
        private const string UsesKey = "another_chance_uses_by_video";

        public int Get()
        {
            return PlayerPrefs.GetInt(UsesKey, 0);
        }

        public void Use()
        {
            PlayerPrefs.SetInt(UsesKey, Get() + 1);
        }

        public void Reset()
        {
            PlayerPrefs.DeleteKey(UsesKey);
        }
    }
}
