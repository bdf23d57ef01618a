/*
 * Persists the bingo accessed flag in PlayerPrefs under one integer key. Save writes 0 for
 * accessed and 1 otherwise, then flushes to disk. WasAccessed treats a missing key as not
 * accessed.
 */
using UnityEngine;

namespace Garvotor.Sylania.Bingo.Infrastructure
{
    public class BingoAccessedInDiskRepository : Core.Repositories.BingoAccessedRepository
    {
        const int Accessed = 0;
        const int NotAccessed = 1;
        private const string BingoAccessedKey = "bingo_rules_shown";

        public void Save(Core.BingoAccessed accessed)
        {
            PlayerPrefs.SetInt(BingoAccessedKey, accessed.WereAccessed() ? Accessed : NotAccessed);
            PlayerPrefs.Save();
        }

        public Core.BingoAccessed WasAccessed()
        {
            bool wasAccessed = PlayerPrefs.GetInt(BingoAccessedKey, NotAccessed) == Accessed;
            return new Core.BingoAccessed(wasAccessed);
        }
    }
}
