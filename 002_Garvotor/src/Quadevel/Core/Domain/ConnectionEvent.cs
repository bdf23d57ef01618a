/*
 * Connection state as a value object. The constructor is private, so only the four static
 * instances exist, each built from the string of the matching constant. The Is methods compare
 * State with those constants by string equality.
 */
namespace Quadevel.Core.Domain
{
    public class ConnectionEvent
    {
        public const string Authenticated = "AUTHENTICATED";
        public const string Unauthenticated = "UNAUTHENTICATED";
        public const string Connected = "CONNECTED";
        public const string Disconnected = "DISCONNECTED";
        public static ConnectionEvent AuthenticatedEvent = new ConnectionEvent("AUTHENTICATED");
        public static ConnectionEvent UnauthenticatedEvent = new ConnectionEvent("UNAUTHENTICATED");
        public static ConnectionEvent ConnectedEvent = new ConnectionEvent("CONNECTED");
        public static ConnectionEvent DisconnectedEvent = new ConnectionEvent("DISCONNECTED");

        private ConnectionEvent(string eventName)
        {
            State = eventName;
        }
        
        public string State { get; private set; }
        
        public bool IsConnected()
        {
            // The comparison is by string value, so it succeeds for any instance whose State text
            // matches, not only for the static one.
            return Connected.Equals(State);
        }
        
        public bool IsAuthenticated()
        {
            return Authenticated.Equals(State);
        }
        
        public bool IsUnauthenticated()
        {
            return Unauthenticated.Equals(State);
        }
        
        public bool IsDisconnected()
        {
            return Disconnected.Equals(State);
        }
    }
}
