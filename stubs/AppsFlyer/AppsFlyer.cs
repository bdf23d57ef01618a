// Stands in for AppsFlyer's SDK for Unity (global namespace): it takes the keys, the customer id and the events;
// with no AppsFlyer service here, nothing is sent: each event is printed with its values, as the device's log shows it.
using System;
using System.Collections.Generic;
using System.Linq;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key)
    {
    }

    public static void setIsDebug(bool shouldEnable)
    {
    }

    public static void setAppID(string appId)
    {
    }

    public static void init(string devKey, string callbackObject)
    {
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Console.WriteLine("AppsFlyer: tracked event " + eventName + " {" + string.Join(", ",
            (eventValues ?? new Dictionary<string, string>()).Select(value => value.Key + ": " + value.Value).ToArray()) + "}");
    }

    public static void setCustomerUserID(string id)
    {
    }
}
