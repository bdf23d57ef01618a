using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;

namespace Player
{
    /// <summary>
    /// Stands for the Unity player: loads the game's assembly, builds what the main scene holds (a Canvas and the
    /// Context script, looked up by name the way the scene names it, with its canvas field set), then runs the
    /// engine stand-in's frames as the commands on stdin say, and ends with OnApplicationQuit.
    /// </summary>
    public static class Program
    {
        public const string ContextTypeName = "Garvotor.Sylania.Shared.UnityDelivery.Context";

        public static int Main(string[] args)
        {
            var game = Assembly.Load("Game");
            var contextType = game.GetType(ContextTypeName);
            if (contextType == null)
            {
                Console.Error.WriteLine(ContextTypeName + " is not built yet: see Excluded.props.");
                return 1;
            }
            MapProbeToThisMachine();
            FrameLoop.KeepPace = true;
            BuildScene(contextType);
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
            foreach (var field in contextType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), true);
                if (serialized && typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract && field.GetValue(context) == null)
                {
                    var holder = new GameObject(field.Name);
                    holder.transform.SetParent(contextObject.transform, false);
                    field.SetValue(context, holder.AddComponent(field.FieldType));
                }
            }
            contextObject.SetActive(true);
            return context;
        }
    }
}
