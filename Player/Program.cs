using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

namespace Player
{
    /// <summary>
    /// Stands for the Unity player: loads the game's assembly, adds the game's two scenes to the build (what each holds:
    /// the scripts, looked up by name the way a scene names them, with the serialized fields they read), loads the first,
    /// "Loader" (its script loads "Main"), then runs the engine stand-in's frames as the commands on stdin say, and ends
    /// with OnApplicationQuit.
    /// </summary>
    public static class Program
    {
        public const string ContextTypeName = "Garvotor.Sylania.Shared.UnityDelivery.Context";

        /// <summary>The first scene's script: it loads the main scene.</summary>
        public const string LoaderTypeName = "Garvotor.Sylania.Shared.UnityDelivery.Loader";

        public const string LoaderSceneName = "Loader";

        public const string MainSceneName = "Main";

        public static int Main(string[] args)
        {
            var game = Assembly.Load("Game");
            var contextType = game.GetType(ContextTypeName);
            var loaderType = game.GetType(LoaderTypeName);
            if (contextType == null || loaderType == null)
            {
                Console.Error.WriteLine(ContextTypeName + " or " + LoaderTypeName + " is not built yet: see Excluded.props.");
                return 1;
            }
            MapProbeToThisMachine();
            FrameLoop.KeepPace = true;
            AddScenes(loaderType, contextType);
            SceneManager.LoadScene(LoaderSceneName);
            FrameLoop.RunFrame();
            var commands = new Commands(Console.Out);
            string line;
            while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (!commands.Run(line))
                {
                    break;
                }
            }
            FrameLoop.Quit();
            return 0;
        }

        /// <summary>What each scene of the build holds.</summary>
        public static void AddScenes(Type loaderType, Type contextType)
        {
            SceneManager.AddToBuild(LoaderSceneName, () => BuildLoaderScene(loaderType));
            SceneManager.AddToBuild(MainSceneName, () => BuildScene(contextType));
        }

        /// <summary>The scene's banner detector sits on the canvas (Context reads it there).</summary>
        public const string BannerDetectorTypeName = "Garvotor.Sylania.Ads.UnityDelivery.BannerShowerDetector";

        /// <summary>The scene's back detector sits on the canvas (it offers the back key to the canvas's screens).</summary>
        public const string BackDetectorTypeName = "Garvotor.Sylania.NativeBack.BackDetector";

        /// <summary>The scene's internet checker sits beside Context (Context reads it with GetComponent).</summary>
        public const string InternetCheckerTypeName = "Garvotor.Sylania.Social.UnityDelivery.InternetChecker";

        /// <summary>
        /// The internet checker looks up and probes a fixed outside address (a public DNS server); the device's hosts
        /// (UNITY_HOSTS) answer it with this machine. An entry of the setting's own for that address comes first.
        /// </summary>
        public const string ProbeHostEntry = "8.8.8.8=127.0.0.1";

        private static void MapProbeToThisMachine()
        {
            var hosts = Environment.GetEnvironmentVariable(DeviceHosts.HostsVariable);
            Environment.SetEnvironmentVariable(DeviceHosts.HostsVariable,
                string.IsNullOrEmpty(hosts) ? ProbeHostEntry : hosts + "," + ProbeHostEntry);
        }

        private static void AddSceneComponent(GameObject holder, Type contextType, string typeName)
        {
            var type = contextType.Assembly.GetType(typeName);
            if (type != null)
            {
                holder.AddComponent(type);
            }
        }

        /// <summary>
        /// The loader scene: a Canvas holding the Loader, whose serialized fields stand under it as its script expects
        /// them: the three logos hidden (it shows the player's language's), the logo's Animator off (it turns it on), the
        /// Slider, and the loading text with the TextMeshPro it writes into.
        /// </summary>
        public static Component BuildLoaderScene(Type loaderType)
        {
            var canvas = new GameObject(LoaderSceneName, typeof(RectTransform), typeof(Canvas));
            canvas.SetActive(false);
            var loader = canvas.AddComponent(loaderType);
            AddSerializedFields(loader);
            canvas.GetComponentInChildren<Animator>(true).enabled = false;
            canvas.transform.Find("loadingText").gameObject.AddComponent<TextMeshProUGUI>();
            canvas.SetActive(true);
            return loader;
        }

        /// <summary>
        /// The main scene: a Canvas, and the Context with its serialized canvas field set before it wakes. The other
        /// scripts the scene hands the Context (its serialized fields of component types) stand under it, blank.
        /// </summary>
        public static Component BuildScene(Type contextType)
        {
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).GetComponent<Canvas>();
            var contextObject = new GameObject("Context");
            contextObject.SetActive(false);
            AddSceneComponent(canvas.gameObject, contextType, BannerDetectorTypeName);
            AddSceneComponent(canvas.gameObject, contextType, BackDetectorTypeName);
            AddSceneComponent(contextObject, contextType, InternetCheckerTypeName);
            var context = contextObject.AddComponent(contextType);
            contextType.GetField("canvas", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(context, canvas);
            AddSerializedFields(context);
            contextObject.SetActive(true);
            return context;
        }

        /// <summary>A script's serialized fields of concrete component types, and of GameObjects (hidden), left empty: blank children named after them.</summary>
        private static void AddSerializedFields(Component script)
        {
            foreach (var field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), true);
                var part = field.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract;
                if (serialized && part && field.GetValue(script) == null)
                {
                    var holder = new GameObject(field.Name);
                    holder.transform.SetParent(script.transform, false);
                    if (field.FieldType == typeof(GameObject))
                    {
                        holder.SetActive(false);
                        field.SetValue(script, holder);
                    }
                    else
                    {
                        field.SetValue(script, holder.AddComponent(field.FieldType));
                    }
                }
            }
        }
    }
}
