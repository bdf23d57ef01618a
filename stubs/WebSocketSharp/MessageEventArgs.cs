// Stands in for websocket-sharp's MessageEventArgs: the text of a received message.
using System;

namespace WebSocketSharp
{
    public class MessageEventArgs : EventArgs
    {
        internal MessageEventArgs(string data)
        {
            Data = data;
        }

        public string Data { get; private set; }
    }
}
