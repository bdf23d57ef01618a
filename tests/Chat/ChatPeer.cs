using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Quadevel.Core.Configurations;
using Quadevel.Core.Infrastructure.Factories;
using Ubiety;
using Ubiety.Common;

namespace Tests.Chat
{
    /// <summary>
    /// The chat server's side of one session on 127.0.0.1: PLAIN authentication and resource
    /// binding, then it keeps every stanza the client sends, answers each with what the test's
    /// reply gives (if anything), and lets the test push stanzas.
    /// </summary>
    public sealed class ChatPeer : IDisposable
    {
        /// <summary>
        /// The stream header is written twice in Serve: once for the first stream, and again after
        /// authentication succeeds, when the client opens a new stream.
        /// </summary>
        private const string Header = "<?xml version='1.0'?><stream:stream from='127.0.0.1' xmlns='jabber:client' xmlns:stream='http://etherx.jabber.org/streams' version='1.0'>";

        /// <summary>
        /// Port 0 lets the operating system choose a free port. Connect reads that port back from
        /// LocalEndpoint.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<XElement> received = new List<XElement>();
        private readonly Func<XElement, string> reply;
        private readonly Thread server;
        /// <summary>
        /// Set only by the server thread once a client is accepted. Push and every reply write
        /// through it, so Push must come after Connect.
        /// </summary>
        private NetworkStream stream;

        public ChatPeer(Func<XElement, string> reply)
        {
            this.reply = reply;
            listener.Start();
            server = new Thread(Serve) { IsBackground = true };
            server.Start();
        }

        /// <summary>
        /// Points the chat at this peer and opens the program's session (the Factory's client) as bob.
        /// </summary>
        public Xmpp Connect()
        {
            // The port passed in is the listener's actual port, so the client dials this peer and
            // not a configured server.
            XmppConfiguration.Init("127.0.0.1", "app", "res", ((IPEndPoint)listener.LocalEndpoint).Port);
            Configuration.SetCredentials("bob", "secret");
            var connected = new ManualResetEvent(false);
            Xmpp xmpp = Factory.GetXmpp();
            xmpp.Settings.Id = new JID("bob", XmppConfiguration.Endpoint, XmppConfiguration.ResourceId);
            xmpp.Settings.Password = "secret";
            EventHandler onConnected = (_, e) => connected.Set();
            xmpp.OnConnected += onConnected;
            xmpp.Connect();
            // Waits up to 20 seconds. On timeout the local Assert throws
            // InvalidOperationException, not an xUnit failure.
            Assert(connected.WaitOne(20000), "the session did not open");
            // The handler is removed because Dispose gets the client from Factory again, which
            // suggests it can be reused. A leftover handler would then still be attached to a
            // later Connect.
            xmpp.OnConnected -= onConnected;
            return xmpp;
        }

        /// <summary>
        /// Polls the recorded stanzas up to 2000 times, 10 ms apart, which is about 20 seconds. The
        /// search includes stanzas received before the call, and matches are not removed, so two
        /// calls can return the same stanza.
        /// </summary>
        public XElement WaitFor(Func<XElement, bool> match)
        {
            for (int i = 0; i < 2000; i++)
            {
                lock (received)
                {
                    XElement found = received.Find(s => match(s));
                    if (found != null)
                    {
                        return found;
                    }
                }
                Thread.Sleep(10);
            }
            throw new TimeoutException("the client sent no such stanza");
        }

        public void Push(string xml)
        {
            Write(xml);
        }

        public void Dispose()
        {
            // Disconnecting makes the server thread's read end or throw. Next then returns null,
            // the loop exits, and the join can finish within its 5 second limit.
            Factory.GetXmpp().Disconnect();
            server.Join(5000);
            listener.Stop();
        }

        private void Serve()
        {
            // Only one client is ever accepted, so each ChatPeer serves a single session.
            using (TcpClient client = listener.AcceptTcpClient())
            {
                stream = client.GetStream();
                XmlReader reader = OpenStream();
                Write(Header + "<stream:features><mechanisms xmlns='urn:ietf:params:xml:ns:xmpp-sasl'><mechanism>PLAIN</mechanism></mechanisms></stream:features>");
                // The authentication element is read and discarded, so any user name and password
                // succeed.
                Next(reader);
                Write("<success xmlns='urn:ietf:params:xml:ns:xmpp-sasl'/>");
                // After success the client opens a new stream, so a new reader is created and
                // moved to that stream's opening element.
                reader = OpenStream();
                Write(Header + "<stream:features><bind xmlns='urn:ietf:params:xml:ns:xmpp-bind'/></stream:features>");
                XElement bind = Next(reader);
                Write("<iq type='result' id='" + bind.Attribute("id").Value + "'><bind xmlns='urn:ietf:params:xml:ns:xmpp-bind'><jid>bob@127.0.0.1/res</jid></bind></iq>");
                XElement stanza;
                while ((stanza = Next(reader)) != null)
                {
                    lock (received)
                    {
                        received.Add(stanza);
                    }
                    // The reply runs on the server thread, outside the lock, so a slow reply does
                    // not block WaitFor.
                    string answer = reply(stanza);
                    if (answer != null)
                    {
                        Write(answer);
                    }
                }
            }
        }

        private XmlReader OpenStream()
        {
            // Fragment conformance lets the reader work inside a stream whose root element stays
            // open for the whole session.
            XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment });
            reader.ReadToFollowing("stream:stream");
            return reader;
        }

        /// <summary>
        /// Depth 1 means a direct child of the stream element, that is, one whole stanza.
        /// ReadSubtree limits loading to that element. Any read error, such as the client closing
        /// the connection, ends up as null.
        /// </summary>
        private static XElement Next(XmlReader reader)
        {
            try
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.Depth == 1)
                    {
                        using (XmlReader stanza = reader.ReadSubtree())
                        {
                            return XElement.Load(stanza);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The client closed the connection.
            }
            return null;
        }

        private void Write(string xml)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(xml);
            // Replies from the server thread and Push from the test thread can write at the same
            // moment. Locking on the listener keeps their bytes from interleaving.
            lock (listener)
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        private static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
        }
    }
}
