// Stands in for websocket-sharp's Ext: the string check the project calls, and the close code text
// that the project's own WebSocketException reads.
namespace WebSocketSharp
{
    public static class Ext
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        internal static string GetMessage(this CloseStatusCode code)
        {
            switch (code)
            {
                case CloseStatusCode.ProtocolError:
                    return "A WebSocket protocol error has occurred.";
                case CloseStatusCode.Abnormal:
                    return "An exception has occurred.";
                default:
                    return string.Empty;
            }
        }
    }
}
