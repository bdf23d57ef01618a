/*
 * Holds the text of one received WebSocket message, fixed at construction.
 */
namespace Garvotor.Platform.WebSockets
{
    public class SocketResponse
    {
        public string Data { get; private set; }

        public SocketResponse(string data)
        {
            Data = data;
        }
    }
}
