// Stands in for websocket-sharp's Server.WebSocketServer: listens on a TCP port, runs the server side
// of the RFC 6455 handshake, and hands each connection to a new behavior of the requested path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace WebSocketSharp.Server
{
    public class WebSocketServer
    {
        private readonly TcpListener listener;
        private readonly Dictionary<string, Func<WebSocketBehavior>> services = new Dictionary<string, Func<WebSocketBehavior>>();
        private readonly List<TcpClient> clients = new List<TcpClient>();

        public WebSocketServer(int port)
        {
            listener = new TcpListener(IPAddress.Any, port);
        }

        public bool IsListening { get; private set; }

        public void AddWebSocketService<T>(string path) where T : WebSocketBehavior, new()
        {
            AddWebSocketService<T>(path, null);
        }

        public void AddWebSocketService<T>(string path, Action<T> initializer) where T : WebSocketBehavior, new()
        {
            lock (services)
            {
                services[path] = () =>
                {
                    var behavior = new T();
                    if (initializer != null)
                    {
                        initializer(behavior);
                    }
                    return behavior;
                };
            }
        }

        public void Start()
        {
            listener.Start();
            IsListening = true;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            IsListening = false;
            listener.Stop();
            // The connections are dropped without a close frame, whereas websocket-sharp's Stop
            // first sends each open session a close frame.
            lock (clients)
            {
                foreach (TcpClient client in clients)
                {
                    client.Close();
                }
                clients.Clear();
            }
        }

        private void Accept()
        {
            while (IsListening)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                lock (clients)
                {
                    clients.Add(client);
                }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                Stream stream = client.GetStream();
                var headers = new Dictionary<string, string>();
                string requestLine = Frames.ReadHead(stream, headers);
                string[] parts = requestLine == null ? new string[0] : requestLine.Split(' ');
                string path = parts.Length > 1 ? parts[1].Split('?')[0] : string.Empty;
                Func<WebSocketBehavior> factory;
                string key;
                bool known;
                lock (services)
                {
                    known = services.TryGetValue(path, out factory);
                }
                // Only the path and the Sec-WebSocket-Key are checked here; websocket-sharp also
                // checks the Upgrade and Sec-WebSocket-Version headers before it accepts a
                // handshake.
                if (!known || !headers.TryGetValue("sec-websocket-key", out key))
                {
                    Frames.WriteHead(stream, "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\n");
                    return;
                }
                Frames.WriteHead(stream, "HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\n"
                                         + "Sec-WebSocket-Accept: " + Frames.AcceptKey(key) + "\r\n");
                factory().Run(new Session(stream, false));
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                lock (clients)
                {
                    clients.Remove(client);
                }
                client.Close();
            }
        }
    }
}
