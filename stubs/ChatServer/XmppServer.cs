// Stands in for the game's chat server (XMPP): accepts sessions on 127.0.0.1 and keeps, while it
// runs, the conversations, their members and the messages sent to them.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ChatServer
{
    public sealed class XmppServer : IDisposable
    {
        private readonly TcpListener listener;
        private readonly List<XmppSession> sessions = new List<XmppSession>();
        private readonly Dictionary<string, HashSet<string>> members = new Dictionary<string, HashSet<string>>();
        private int lastMessage;
        private int lastConversation;

        public XmppServer(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Stop();
            lock (sessions)
            {
                sessions.ForEach(s => s.Close());
            }
        }

        /// <summary>
        /// The server's id for a message: msg1, msg2, ... in the order they come.
        /// </summary>
        internal string NextMessageId()
        {
            return "msg" + Interlocked.Increment(ref lastMessage);
        }

        /// <summary>
        /// Makes the users members of the conversation (a new one when conversationId is null).
        /// </summary>
        internal string Join(string conversationId, IEnumerable<string> users)
        {
            lock (members)
            {
                string id = conversationId ?? "conv" + Interlocked.Increment(ref lastConversation);
                HashSet<string> joined;
                if (!members.TryGetValue(id, out joined))
                {
                    members[id] = joined = new HashSet<string>();
                }
                joined.UnionWith(users);
                return id;
            }
        }

        internal List<string> Members(string conversationId)
        {
            lock (members)
            {
                HashSet<string> joined;
                return members.TryGetValue(conversationId, out joined) ? new List<string>(joined) : new List<string>();
            }
        }

        /// <summary>
        /// Writes the stanza to every open session of the conversation's members but the sender's.
        /// </summary>
        internal void Forward(string conversationId, XmppSession sender, string xml)
        {
            List<string> joined = Members(conversationId);
            List<XmppSession> open;
            lock (sessions)
            {
                open = sessions.FindAll(s => s != sender && s.User != null && joined.Contains(s.User));
            }
            open.ForEach(s => s.Write(xml));
        }

        internal void Remove(XmppSession session)
        {
            lock (sessions)
            {
                sessions.Remove(session);
            }
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                var session = new XmppSession(this, client);
                lock (sessions)
                {
                    sessions.Add(session);
                }
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }
    }
}
