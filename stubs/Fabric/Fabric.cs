// Stands in for Fabric's Crashlytics and Answers for Unity (Fabric.Crashlytics, Fabric.Answers): they
// take the user, the reported exceptions, the custom events and the purchases; with no Fabric service
// here, nothing is sent: each custom event is printed with its attributes, as the device's log shows it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        public static void SetUserIdentifier(string identifier)
        {
        }

        public static void SetUserName(string name)
        {
        }

        public static void SetUserEmail(string email)
        {
        }

        public static void RecordCustomException(string name, string reason, string stackTrace)
        {
        }
    }
}

namespace Fabric.Answers
{
    public static class Answers
    {
        public static void LogCustom(string eventName, IDictionary<string, object> customAttributes)
        {
            Console.WriteLine("Answers: logged custom event " + eventName + " {" + string.Join(", ",
                (customAttributes ?? new Dictionary<string, object>()).Select(attribute => attribute.Key + ": " + attribute.Value).ToArray()) + "}");
        }

        public static void LogPurchase(decimal? price, string currency, bool? success, string itemName, string itemType,
            string itemId, IDictionary<string, object> customAttributes)
        {
        }
    }
}
