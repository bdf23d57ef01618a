/*
 * Static XMPP connection settings, filled in by one Init call, with the port defaulting to 5222,
 * the standard XMPP client port.
 */
using Functional.Maybe;

namespace Quadevel.Core.Configurations
{
    public static class XmppConfiguration
    {
        private const int defaultPort = 5222;

        public static string Endpoint { get; private set; }
        public static string ApplicationId { get; private set; }
        public static string ResourceId { get; private set; }
        public static int Port { get; private set; }

        public static void Init(
            string endpoint,
            string applicationId,
            string resourceId,
            int port = defaultPort)
        {
            Endpoint = endpoint;
            ApplicationId = applicationId;
            ResourceId = resourceId;
            Port = port;
        }

        public static string BuildUser(string user)
        {
            // Prefixes the user with the application id: ApplicationId "app" and user "bob" give
            // "app-bob".
            return $"{ApplicationId}-{user}";
        }
    }
}
