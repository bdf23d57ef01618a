// Stands in for AppsFlyer's SDK for Unity (global namespace): it takes the keys, the customer id and the events;
// with no AppsFlyer service here, nothing is sent.
using System.Collections.Generic;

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
    }

    public static void setCustomerUserID(string id)
    {
    }
}
