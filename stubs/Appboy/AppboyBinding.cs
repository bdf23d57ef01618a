// Stands in for the Braze (Appboy) SDK for Unity's binding (Appboy): it takes the user, the custom
// events, the purchases and the attributes; with no Braze service here, nothing is sent, and a feed
// refresh brings no feed. Each custom event is printed with its properties, as the device's log shows it.
using System;
using System.Collections.Generic;
using System.Linq;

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

        public static void RequestFeedRefresh()
        {
        }
    }
}
