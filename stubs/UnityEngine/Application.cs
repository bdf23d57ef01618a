// Stands in for UnityEngine.Application: the running player on this machine (paths, platform, log events, quitting).
using System;
using System.IO;

namespace UnityEngine
{
    public static partial class Application
    {
        /// <summary>Environment variable naming the folder behind persistentDataPath.</summary>
        public const string DataPathVariable = "UNITY_PERSISTENT_DATA_PATH";

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public delegate void LowMemoryCallback();

        public static event LogCallback logMessageReceived;

        public static event LogCallback logMessageReceivedThreaded;

        public static event LowMemoryCallback lowMemory;

        public static event Action quitting;

        public static event Action<bool> focusChanged;

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        /// <summary>
        /// Fixed at false here, while Unity's player on Android, the platform given below, reports
        /// true.
        /// </summary>
        public static bool isMobilePlatform
        {
            get { return false; }
        }

        /// <summary>
        /// Always true here, while Unity's player reports false while the app is in the background.
        /// </summary>
        public static bool isFocused
        {
            get { return true; }
        }

        /// <summary>The Player stands for the game on the device it is built for: an Android phone.</summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        /// <summary>Environment variable giving the version the player was built with.</summary>
        public const string VersionVariable = "UNITY_APP_VERSION";

        /// <summary>The version the player was built with: UNITY_APP_VERSION, else 1.0.0.</summary>
        public static string version
        {
            get
            {
                // Unity gives the version set in the build's player settings; here it comes from
                // the environment, with a fixed fallback.
                var built = Environment.GetEnvironmentVariable(VersionVariable);
                return string.IsNullOrEmpty(built) ? "1.0.0" : built;
            }
        }

        public static string unityVersion
        {
            get { return "2018.4.0f1"; }
        }

        public static string productName
        {
            get { return "Game"; }
        }

        public static string companyName
        {
            get { return "Company"; }
        }

        public static string identifier
        {
            get { return "com.company.game"; }
        }

        public static string bundleIdentifier
        {
            get { return identifier; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        /// <summary>
        /// Always English here, whatever the machine's language, while Unity reads the device's
        /// setting.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        /// <summary>
        /// Always the local-network answer here, even with no network, while Unity reports the
        /// device's current connection.
        /// </summary>
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        /// <summary>A real folder: the one the environment variable names, else one under the temporary folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable(DataPathVariable);
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.Combine(Path.GetTempPath(), "unity-player"), "persistent");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string temporaryCachePath
        {
            get
            {
                var path = Path.Combine(Path.Combine(Path.GetTempPath(), "unity-player"), "cache");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath
        {
            // The program's base folder here, while on Android Unity gives the path of the app's
            // package.
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        /// <summary>URLs opened, newest last (nothing is opened here).</summary>
        public static readonly System.Collections.Generic.List<string> OpenedUrls = new System.Collections.Generic.List<string>();

        public static void OpenURL(string url)
        {
            // Only recorded and printed here; Unity hands the URL to the system to open.
            OpenedUrls.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            // Only sets the flag here; Unity ends the app and raises quitting, which in this stub
            // runs only through RaiseQuitting.
            QuitRequested = true;
        }

        /// <summary>True once the game asked to quit; the Player stops its frames then.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            var handlers = logMessageReceived;
            if (handlers != null)
            {
                handlers(condition, stackTrace, type);
            }
            var threaded = logMessageReceivedThreaded;
            if (threaded != null)
            {
                threaded(condition, stackTrace, type);
            }
        }

        /// <summary>A new run (FrameLoop.Reset): the handlers the last run's objects left on the player's events go.</summary>
        internal static void ClearHandlers()
        {
            lowMemory = null;
            quitting = null;
            focusChanged = null;
        }

        internal static void RaiseFocusChanged(bool focused)
        {
            var handlers = focusChanged;
            if (handlers != null)
            {
                handlers(focused);
            }
        }

        internal static void RaiseQuitting()
        {
            var handlers = quitting;
            if (handlers != null)
            {
                handlers();
            }
        }

        /// <summary>Tells the game the device runs low on memory (for tests and the Player).</summary>
        public static void SimulateLowMemory()
        {
            var handlers = lowMemory;
            if (handlers != null)
            {
                handlers();
            }
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Hungarian = 18,
        Icelandic = 19,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }
}
