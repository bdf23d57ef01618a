// Stands in for websocket-sharp's CloseEventArgs: the code and reason a connection closed with.
using System;

namespace WebSocketSharp
{
    public class CloseEventArgs : EventArgs
    {
        internal CloseEventArgs(ushort code, string reason)
        {
            Code = code;
            Reason = reason;
        }

        public ushort Code { get; private set; }

        public string Reason { get; private set; }
    }
}
