/*
 * Stanza event with one of two kind names. The factories set either a tracking id for a processed
 * stanza or a message for a received one, and the other property stays null.
 */
namespace Quadevel.Core.Infrastructure.Events
{
    public class StanzaEvent
    {
        private const string Proccesed = "StanzaProccesed";
        private const string Received = "StanzaReceived";
        private readonly string eventName;
        public string TrackingId { get; private set; }
        public string Message { get; private set; }

        /// <summary>
        /// The public constructor accepts any name; with an unknown name both IsStanza checks
        /// return false.
        /// </summary>
        public StanzaEvent(string eventName)
        {
            this.eventName = eventName;
        }

        public static StanzaEvent CreateStanzaProccesed(string trackingId)
        {
            return new StanzaEvent(Proccesed) { TrackingId = trackingId };
        }

        public static StanzaEvent CreateStanzaReceived(string message)
        {
            StanzaEvent stanzaEvent = new StanzaEvent(Received) { Message = message };
            return stanzaEvent;
        }

        public bool IsStanzaProccesed()
        {
            return eventName.Equals(Proccesed);
        }

        public bool IsStanzaReceived()
        {
            return eventName.Equals(Received);
        }
    }
}
