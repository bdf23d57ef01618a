// Stands in for websocket-sharp's Server.WebSocketBehavior: the per-connection handler a
// WebSocketServer makes for each client of a service path.
using System.Text;

namespace WebSocketSharp.Server
{
    public abstract class WebSocketBehavior
    {
        private Session session;

        protected virtual void OnOpen()
        {
        }

        protected virtual void OnMessage(MessageEventArgs e)
        {
        }

        protected virtual void OnClose(CloseEventArgs e)
        {
        }

        protected void Send(string data)
        {
            session.SendText(data);
        }

        internal void Run(Session opened)
        {
            session = opened;
            OnOpen();
            CloseEventArgs closed = opened.Run(data => OnMessage(new MessageEventArgs(data)));
            OnClose(closed);
        }
    }
}
