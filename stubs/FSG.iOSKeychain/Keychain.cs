// Stands in for the iOS keychain plugin (FSG.iOSKeychain): there is no keychain here; values are kept in the
// engine stand-in's PlayerPrefs under a keychain prefix, so they outlive the run as keychain values do.
using UnityEngine;

namespace FSG.iOSKeychain
{
    public static class Keychain
    {
        private const string Prefix = "iOSKeychain/";

        public static string GetValue(string key)
        {
            return PlayerPrefs.GetString(Prefix + key, null);
        }

        public static void SetValue(string key, string value)
        {
            PlayerPrefs.SetString(Prefix + key, value);
            PlayerPrefs.Save();
        }

        public static void DeleteValue(string key)
        {
            PlayerPrefs.DeleteKey(Prefix + key);
            PlayerPrefs.Save();
        }
    }
}
