/*
 * Stores strings and ints in PlayerPrefs and writes to disk after every save or delete. Longs are
 * kept as their decimal string.
 */
using Garvotor.Sylania.Shared.Infrastructure;
using Functional.Maybe;
using UnityEngine;
using SocialModule.Core.Infraestructure.Utils;

namespace Garvotor.Sylania.Shared.UnityDelivery
{
    public class UnityLocalPersistence : LocalPersistence
    {
        public void Save(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }

        public void Save(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }

        public void Save(string key, long value)
        {
            Save(key, value.ToString());
        }
        
        public Maybe<string> GetString(string key)
        {
            // PlayerPrefs.GetString returns an empty string for a missing key, so missing, blank
            // and whitespace-only values all become Nothing.
            return PlayerPrefs.GetString(key)
                .ToMaybe()
                .Where(value => !value.Trim().IsNullOrEmpty());
        }

        public Maybe<int> GetInt(string key)
        {
            
            // HasKey separates a missing key from a stored 0, which GetInt alone would also
            // return.
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key).ToMaybe() : Maybe<int>.Nothing;
        }

        public Maybe<long> GetLong(string key)
        {
            // Reads the string written by Save(string, long). For example, "42" gives 42, while
            // text that is not a number makes long.Parse throw.
            return GetString(key)
                .Select(long.Parse);
        }

        public void Delete(string key)
        {
            PlayerPrefs.DeleteKey(key);
            PlayerPrefs.Save();
        }
    }
}
