// Stands in for the Braze (Appboy) SDK for Unity's binding (Appboy): it takes the user, the custom
// events, the purchases and the attributes; with no Braze service here, nothing is sent. Each custom event is
// printed with its properties, as the device's log shows it. A feed refresh brings the cards of the data file
// NewsFeed.json beside it, as the service would bring the app's feed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Appboy
{
    public static class AppboyBinding
    {
        public static void ChangeUser(string userId)
        {
        }

        public static void SetUserEmail(string email)
        {
        }

        public static void SetCustomUserAttribute(string key, bool value)
        {
        }

        public static void SetCustomUserAttribute(string key, int value)
        {
        }

        public static void SetCustomUserAttribute(string key, float value)
        {
        }

        public static void SetCustomUserAttribute(string key, string value)
        {
        }

        public static void LogCustomEvent(string eventName, IDictionary<string, object> properties)
        {
            Console.WriteLine("Braze: logged custom event " + eventName + " {" + string.Join(", ",
                (properties ?? new Dictionary<string, object>()).Select(property => property.Key + ": " + property.Value).ToArray()) + "}");
        }

        public static void LogPurchase(string productId, string currencyCode, decimal price, int quantity, IDictionary<string, object> properties)
        {
        }

        /// <summary>The feed the service holds for the app, copied beside the program.</summary>
        private const string FeedFile = "Appboy/NewsFeed.json";

        /// <summary>
        /// On the next frame, as the SDK answers from the device's side, the feed (JSON) goes to the scripts that take the
        /// feed callback: the listener the app names in its Braze settings.
        /// </summary>
        public static void RequestFeedRefresh()
        {
            var feed = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FeedFile));
            FrameLoop.Post(() =>
            {
                foreach (var listener in Object.FindObjectsOfType<MonoBehaviour>())
                {
                    listener.CallMessage("NewsFeedReceived", feed);
                }
            });
        }
    }
}
