/*
 * Holds string constants that serve as localization lookup keys for connection status messages:
 * connecting, the reconnect countdown, connected, disconnected, server or internet failure, and
 * two failure variants for when a retry must be forced.
 */
namespace SocialModule.Core.Domain.Connections
{
    public static class LocalizationKeys
    {
        public const string Connecting = "TID_connecting";
        public const string ReconnectIn = "TID_reconnecting_time";
        public const string Connected = "TID_connected";
        public const string Disconnected = "TID_connected_not";
        public const string ConnectionFailed = "TID_no_server_response";
        public const string InternetUnreachable = "TID_internet_fail";
        public const string InternetUnreachableNeedsForce = "TID_not_connected_try_again";
        public const string ConnectionFailedNeedsForce = "TID_not_connected_try_again_servers";
    }
}
