// Stands in for Firebase Remote Config (Firebase.RemoteConfig). The remote side holds no values of its
// own: a fetch succeeds on the next frame of the engine stand-in and brings nothing new, so every key
// answers with the default the game set (an empty value for a key with no default).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus
    {
        Success,
        Failure,
        Pending
    }

    public class ConfigSettings
    {
        public bool IsDeveloperMode { get; set; }
    }

    public class ConfigInfo
    {
        internal ConfigInfo(LastFetchStatus lastFetchStatus)
        {
            LastFetchStatus = lastFetchStatus;
        }

        public LastFetchStatus LastFetchStatus { get; private set; }
    }

    public struct ConfigValue
    {
        private readonly string stringValue;

        internal ConfigValue(string stringValue)
        {
            this.stringValue = stringValue;
        }

        public string StringValue
        {
            get { return stringValue ?? string.Empty; }
        }
    }

    public static class FirebaseRemoteConfig
    {
        private static readonly Dictionary<string, string> Defaults = new Dictionary<string, string>();
        private static ConfigInfo info = new ConfigInfo(LastFetchStatus.Pending);
        private static ConfigSettings settings = new ConfigSettings();

        public static ConfigSettings Settings
        {
            get { return settings; }
            set { settings = value; }
        }

        public static ConfigInfo Info
        {
            get { return info; }
        }

        public static void SetDefaults(IDictionary<string, object> defaults)
        {
            lock (Defaults)
            {
                Defaults.Clear();
                foreach (var pair in defaults)
                {
                    Defaults[pair.Key] = AsString(pair.Value);
                }
            }
        }

        public static ConfigValue GetValue(string key)
        {
            string value;
            lock (Defaults)
            {
                Defaults.TryGetValue(key, out value);
            }
            return new ConfigValue(value);
        }

        /// <summary>The remote side has no values, so the fetch succeeds with none; the cache time does not matter.</summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            var fetch = new TaskCompletionSource<bool>();
            FrameLoop.Post(() =>
            {
                info = new ConfigInfo(LastFetchStatus.Success);
                fetch.SetResult(true);
            });
            return fetch.Task;
        }

        /// <summary>Makes the fetched values current: a fetch brings none, so nothing changes (false).</summary>
        public static bool ActivateFetched()
        {
            return false;
        }

        private static string AsString(object value)
        {
            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
