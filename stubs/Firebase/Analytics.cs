// Stands in for Firebase Analytics (Firebase.Analytics): it takes the events, the user id and the
// user properties; with no analytics service here, nothing is sent: each event is printed with its
// parameters, as the device's log shows it.
using System;
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public Parameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public Parameter(string name, long value)
        {
            Name = name;
            Value = value;
        }

        public Parameter(string name, double value)
        {
            Name = name;
            Value = value;
        }

        internal string Name { get; private set; }

        internal object Value { get; private set; }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Console.WriteLine("FirebaseAnalytics: logging event " + name + " {" +
                              string.Join(", ", parameters.Select(parameter => parameter.Name + "=" + parameter.Value).ToArray()) + "}");
        }

        public static void SetUserId(string userId)
        {
        }

        public static void SetUserProperty(string name, string property)
        {
        }
    }
}
