// Stands in for websocket-sharp's CloseStatusCode: the close codes of RFC 6455 that the project and this replacement use.
namespace WebSocketSharp
{
    public enum CloseStatusCode : ushort
    {
        Normal = 1000,
        ProtocolError = 1002,
        Abnormal = 1006
    }
}
