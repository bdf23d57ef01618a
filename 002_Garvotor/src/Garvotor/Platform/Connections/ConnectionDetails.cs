namespace Garvotor.Platform.Connections
{
    /// <summary>
    /// Where to open the socket and the key that signs and checks its messages.
    /// </summary>
    public class ConnectionDetails
    {
        public string url;
        public string signingKey;
    }
}
