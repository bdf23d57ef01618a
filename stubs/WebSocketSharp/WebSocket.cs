// Stands in for websocket-sharp's WebSocket: a client of RFC 6455 over a TCP socket (wss:// through
// SslStream). Connects, sends and closes on background threads, and raises its events there. A message sent
// counts as an outside operation until a message comes back (the game's social server answers each one), so
// the engine stand-in's frames wait for the answer as they wait for a web request's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace WebSocketSharp
{
    public class WebSocket
    {
        private readonly Uri uri;
        private readonly object stateLock = new object();
        private string authorization;
        private bool preAuth;
        private bool connecting;
        private int unanswered;
        private Session session;

        public WebSocket(string url)
        {
            uri = new Uri(url);
        }

        public event EventHandler OnOpen;
        public event EventHandler<MessageEventArgs> OnMessage;
        public event EventHandler<CloseEventArgs> OnClose;
        public event EventHandler<ErrorEventArgs> OnError;

        public bool IsConnected
        {
            get
            {
                lock (stateLock)
                {
                    return session != null;
                }
            }
        }

        /// <summary>
        /// Basic credentials: with preAuth they go with the first handshake request, otherwise only
        /// after the server answers 401.
        /// </summary>
        public void SetCredentials(string username, string password, bool preAuth)
        {
            // Only the Basic scheme is built here. After a 401, websocket-sharp answers a Digest
            // challenge with Digest credentials, which this stub never does.
            authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password));
            this.preAuth = preAuth;
        }

        public void ConnectAsync()
        {
            lock (stateLock)
            {
                if (connecting || session != null)
                {
                    return;
                }
                connecting = true;
            }
            // The handshake counts as an outside operation, so the engine stand-in's next frame waits for
            // its answer and runs repeat.
            UnityEngine.FrameLoop.OperationStarted();
            new Thread(Run) { IsBackground = true }.Start();
        }

        public void SendAsync(string data, Action<bool> completed)
        {
            // The FrameLoop bookkeeping here and in Awaiting has no counterpart in
            // websocket-sharp, which knows nothing of the engine; a send that throws gives its
            // count back at once.
            Awaiting(1);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                bool sent = false;
                try
                {
                    Session current = CurrentSession();
                    current.SendText(data);
                    sent = true;
                }
                catch (Exception e)
                {
                    Awaiting(-1);
                    RaiseError(e.Message, e);
                }
                if (completed != null)
                {
                    completed(sent);
                }
            });
        }

        public void CloseAsync()
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    CurrentSession().SendClose((ushort)CloseStatusCode.Normal, string.Empty);
                }
                catch (Exception e)
                {
                    RaiseError(e.Message, e);
                }
            });
        }

        private Session CurrentSession()
        {
            lock (stateLock)
            {
                if (session == null)
                {
                    throw new WebSocketException("The connection is not open.");
                }
                return session;
            }
        }

        private void Run()
        {
            TcpClient client = null;
            Session opened;
            try
            {
                opened = Handshake(preAuth, out client);
                if (opened == null && authorization != null && !preAuth)
                {
                    client.Close();
                    opened = Handshake(true, out client);
                }
                if (opened == null)
                {
                    throw new WebSocketException(CloseStatusCode.ProtocolError, "The server refused the handshake.");
                }
            }
            catch (Exception e)
            {
                if (client != null)
                {
                    client.Close();
                }
                lock (stateLock)
                {
                    connecting = false;
                }
                UnityEngine.FrameLoop.OperationEnded();
                RaiseError(e.Message, e);
                Raise(OnClose, new CloseEventArgs((ushort)CloseStatusCode.Abnormal, e.Message));
                return;
            }

            lock (stateLock)
            {
                session = opened;
                connecting = false;
            }
            UnityEngine.FrameLoop.OperationEnded();
            Raise(OnOpen, EventArgs.Empty);

            CloseEventArgs closed;
            try
            {
                closed = opened.Run(data =>
                {
                    Raise(OnMessage, new MessageEventArgs(data));
                    Awaiting(-1);
                });
            }
            catch (Exception e)
            {
                RaiseError(e.Message, e);
                closed = new CloseEventArgs((ushort)CloseStatusCode.Abnormal, e.Message);
            }
            lock (stateLock)
            {
                session = null;
            }
            // Awaiting clamps this to the count still open, so every message left unanswered ends
            // its operation: with 3 open, the change becomes -3.
            Awaiting(-int.MaxValue);
            client.Close();
            Raise(OnClose, closed);
        }

        /// <summary>
        /// Opens the socket and runs the opening handshake. Returns null when the server answers 401.
        /// </summary>
        private Session Handshake(bool withCredentials, out TcpClient client)
        {
            bool secure = uri.Scheme == "wss";
            int port = uri.Port > 0 ? uri.Port : (secure ? 443 : 80);
            client = new TcpClient();
            // A server name the device's hosts map to this machine is asked for by the address it maps to.
            string host = UnityEngine.Networking.DeviceHosts.Resolve(uri.Host);
            client.Connect(host, port);
            Stream stream = client.GetStream();
            if (secure)
            {
                var ssl = new SslStream(stream);
                ssl.AuthenticateAsClient(uri.Host);
                stream = ssl;
            }

            string key = Convert.ToBase64String(Frames.RandomBytes(16));
            var request = new StringBuilder();
            request.Append("GET ").Append(uri.PathAndQuery).Append(" HTTP/1.1\r\n");
            request.Append("Host: ").Append(host).Append(':').Append(port).Append("\r\n");
            request.Append("Upgrade: websocket\r\nConnection: Upgrade\r\n");
            request.Append("Sec-WebSocket-Key: ").Append(key).Append("\r\n");
            request.Append("Sec-WebSocket-Version: 13\r\n");
            if (withCredentials && authorization != null)
            {
                request.Append("Authorization: ").Append(authorization).Append("\r\n");
            }
            Frames.WriteHead(stream, request.ToString());

            var headers = new Dictionary<string, string>();
            string status = Frames.ReadHead(stream, headers);
            if (status == null)
            {
                throw new WebSocketException("The server closed the connection during the handshake.");
            }
            string[] parts = status.Split(' ');
            if (parts.Length > 1 && parts[1] == "401" && !withCredentials)
            {
                return null;
            }
            string accept;
            if (parts.Length < 2 || parts[1] != "101" || !headers.TryGetValue("sec-websocket-accept", out accept)
                || accept != Frames.AcceptKey(key))
            {
                throw new WebSocketException(CloseStatusCode.ProtocolError, "The handshake failed: " + status);
            }
            return new Session(stream, true);
        }

        /// <summary>Messages sent (+) or answered (-) since the last answer: each one unanswered is an operation in flight.</summary>
        private void Awaiting(int change)
        {
            lock (stateLock)
            {
                change = Math.Max(change, -unanswered);
                unanswered += change;
            }
            for (var i = 0; i < Math.Abs(change); i++)
            {
                if (change > 0)
                {
                    UnityEngine.FrameLoop.OperationStarted();
                }
                else
                {
                    UnityEngine.FrameLoop.OperationEnded();
                }
            }
        }

        private void RaiseError(string message, Exception exception)
        {
            Raise(OnError, new ErrorEventArgs(message, exception));
        }

        private void Raise<T>(EventHandler<T> handler, T args) where T : EventArgs
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void Raise(EventHandler handler, EventArgs args)
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
