// Stands in for Firebase Remote Config (Firebase.RemoteConfig). The remote values, as the console would
// serve them, are a JSON object of keys and values in the file the UNITY_REMOTE_CONFIG setting names: a
// fetch reads it on the next frame of the engine stand-in (no setting: nothing is fetched; a file that
// can't be read: the fetch fails), ActivateFetched makes what was fetched current, and a key answers with
// its current remote value, else with the default the game set (an empty value for a key with neither).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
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
        public const string FileVariable = "UNITY_REMOTE_CONFIG";

        private static readonly Dictionary<string, string> Defaults = new Dictionary<string, string>();
        private static Dictionary<string, string> fetched;
        private static Dictionary<string, string> active = new Dictionary<string, string>();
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
                if (!active.TryGetValue(key, out value))
                {
                    Defaults.TryGetValue(key, out value);
                }
            }
            return new ConfigValue(value);
        }

        /// <summary>Reads the remote values from the settings file on the next frame; the cache time does not matter.</summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            var fetch = new TaskCompletionSource<bool>();
            FrameLoop.Post(() =>
            {
                var file = Environment.GetEnvironmentVariable(FileVariable);
                try
                {
                    var values = new Dictionary<string, string>();
                    if (!string.IsNullOrEmpty(file))
                    {
                        foreach (var pair in JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)))
                        {
                            values[pair.Key] = AsString(pair.Value);
                        }
                    }
                    lock (Defaults)
                    {
                        fetched = values;
                    }
                    info = new ConfigInfo(LastFetchStatus.Success);
                }
                catch (Exception error)
                {
                    Debug.LogWarning("Remote Config: no fetch from " + file + ": " + error.Message);
                    info = new ConfigInfo(LastFetchStatus.Failure);
                }
                fetch.SetResult(true);
            });
            return fetch.Task;
        }

        /// <summary>Makes the values of the last fetch current; false when there was none to activate.</summary>
        public static bool ActivateFetched()
        {
            lock (Defaults)
            {
                if (fetched == null)
                {
                    return false;
                }
                active = fetched;
                fetched = null;
                return true;
            }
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
