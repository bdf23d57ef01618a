// Stands in for the Braze (Appboy) SDK for Unity's binding (Appboy): it takes the user, the custom
// events, the purchases and the attributes; with no Braze service here, nothing is sent, and a feed
// refresh brings no feed.
using System.Collections.Generic;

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
        }

        public static void LogPurchase(string productId, string currencyCode, decimal price, int quantity, IDictionary<string, object> properties)
        {
        }

        public static void RequestFeedRefresh()
        {
        }
    }
}
