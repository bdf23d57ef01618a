/*
 * Thin fluent wrapper over the WebSocketSharp server listening on one port. Services are
 * registered by behavior type under a path, and Start and AddService return the same instance so
 * calls can be chained.
 */
using System;
using MircoServer = WebSocketSharp.Server.WebSocketServer;
using Behavior = WebSocketSharp.Server.WebSocketBehavior;

namespace Garvotor.Platform.WebSockets
{
    public class Server
    {
        private MircoServer server;

        public Server(int port)
        {
            this.server = new MircoServer(port);
        }

        public Server Start()
        {
            this.server.Start();
            return this;
        }

        public void Stop()
        {
            this.server.Stop();
        }

        public Server AddService<T>(string topic) where T : WebSocketSharp.Server.WebSocketBehavior, new()
        {
            server.AddWebSocketService<T>(topic);
            return this;
        }

        public Server AddService<T>(string topic, Action<T> initializer) where T: Behavior, new()
        {
            // The initializer is handed to WebSocketSharp, which applies it to each behavior
            // instance it creates for a session.
            server.AddWebSocketService(topic, initializer);
            return this;
        }

        public bool IsListening { get { return server.IsListening; } }
    }
}
