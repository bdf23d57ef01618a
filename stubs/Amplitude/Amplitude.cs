// Stands in for Amplitude's SDK for Unity (global namespace): it takes the session, the user, the events
// and the revenue; with no Amplitude service here, nothing is sent. With logging on, each event is printed
// with its properties, as the device's log shows it.
using System;
using System.Collections.Generic;
using System.Linq;

public class Amplitude
{
    private static readonly Amplitude instance = new Amplitude();

    public bool logging;

    private Amplitude()
    {
    }

    public static Amplitude Instance
    {
        get { return instance; }
    }

    public void init(string apiKey)
    {
    }

    public void trackSessionEvents(bool enabled)
    {
    }

    public void startSession()
    {
    }

    public void setUserId(string userId)
    {
    }

    public void setUserProperties(IDictionary<string, object> properties)
    {
    }

    public void logEvent(string eventType, IDictionary<string, object> eventProperties)
    {
        if (logging)
        {
            Console.WriteLine("Amplitude: logged event " + eventType + " {" + string.Join(", ",
                (eventProperties ?? new Dictionary<string, object>()).Select(property => property.Key + ": " + property.Value).ToArray()) + "}");
        }
    }

    public void logRevenue(string productId, int quantity, double price)
    {
    }

    public void logRevenue(string productId, int quantity, double price, string receipt, string receiptSignature)
    {
    }
}
