// Stands in for Amplitude's SDK for Unity (global namespace): it takes the session, the user, the events
// and the revenue; with no Amplitude service here, nothing is sent.
using System.Collections.Generic;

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
    }

    public void logRevenue(string productId, int quantity, double price)
    {
    }

    public void logRevenue(string productId, int quantity, double price, string receipt, string receiptSignature)
    {
    }
}
