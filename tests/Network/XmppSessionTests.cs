/*
 * Runs the Ubiety XMPP client against a one-client XMPP server built on a TcpListener. The server
 * offers PLAIN authentication and resource binding, then records each stanza and answers pings.
 * After the session opens, the test sends a history IQ and a ping through StanzaSender and waits
 * on reset events for the ping answer. It then checks the recorded stanzas, disconnects, and
 * checks the PLAIN credentials Serve returns. The server thread and the test share the received
 * list and the auth string.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain.Proccessors;
using Quadevel.Core.Infrastructure.Conversations.Xmpp;
using Quadevel.Core.Infrastructure.Messages;
using Quadevel.Core.Infrastructure.XMPP;
using Quadevel.Core.Infrastructure.XMPP.Ping;
using Ubiety;
using Ubiety.Common;
using Ubiety.States;
using UniRx;
using Xunit;

namespace Tests.Network
{
    public class XmppSessionTests
    {
        /// <summary>
        /// The opening of the server's stream; it is sent again after authentication, since the
        /// client restarts the stream then.
        /// </summary>
        private const string Header = "<?xml version='1.0'?><stream:stream from='127.0.0.1' xmlns='jabber:client' xmlns:stream='http://etherx.jabber.org/streams' version='1.0'>";

        [Fact]
        public void ProjectIqsGoOutOnTheSessionAndThePingAnswerReachesThePingProcessor()
        {
            // Port 0 lets the system pick a free port; the client is later configured with the
            // port that was chosen.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var received = new List<XElement>();
            string auth = null;
            // auth is written by the server thread and read only after the join below.
            var server = new Thread(() => auth = Serve(listener, received)) { IsBackground = true };
            server.Start();

            XmppConfiguration.Init("127.0.0.1", "app", "res", ((IPEndPoint)listener.LocalEndpoint).Port);
            Configuration.SetCredentials("bob", "secret");
            var pings = new Subject<PingResult>();
            PingResult pong = null;
            var answered = new ManualResetEvent(false);
            pings.Subscribe(result => { pong = result; answered.Set(); });
            var connected = new ManualResetEvent(false);
            var xmpp = new Xmpp();
            xmpp.Settings.Id = new JID("bob", XmppConfiguration.Endpoint, XmppConfiguration.ResourceId);
            xmpp.Settings.Password = "secret";
            // On connect, the running state gets a PingProcessor that publishes into pings, so a
            // ping answer from the server reaches the subject.
            xmpp.OnConnected += (_, e) =>
            {
                // The processors the chat module's Factory would give the running state.
                ProtocolState.State = new RunningState(new List<StanzaProccessor> { new PingProcessor(pings) });
                connected.Set();
            };

            xmpp.Connect();
            // Both waits are bounded, so a session that never opens or a ping that is never
            // answered fails instead of hanging.
            Assert.True(connected.WaitOne(20000), "the session did not open");
            Assert.True(xmpp.Connected);
            // The history IQ goes before the ping, so it is expected as the second stanza after
            // the client's presence.
            StanzaSender.Send(new HistoryIQ("c1", 5, 9));
            StanzaSender.Send(PingIq.BuildForRequest("p1"));

            Assert.True(answered.WaitOne(20000), "no ping answer reached the processor");
            // The answer carries the id "p1" of the ping sent.
            Assert.True(pong.Is("p1"));
            // After binding, the first stanza the server records is the client's presence.
            Assert.Equal("presence", received[0].Name.LocalName);
            XNamespace history = "garvotor:iq:history";
            XElement query = received[1].Element(history + "query");
            Assert.Equal("get", received[1].Attribute("type").Value);
            Assert.Equal("c1", query.Attribute("conversation_id").Value);
            // The history IQ's head and tail are the 5 and 9 it was built with.
            Assert.Equal("5", query.Element(history + "head").Value);
            Assert.Equal("9", query.Element(history + "tail").Value);
            xmpp.Disconnect();
            Assert.False(xmpp.Connected);
            // Serve returns once Next gives null at the stream's end, so the join shows the
            // disconnect reached the server.
            Assert.True(server.Join(5000), "the server did not see the stream end");
            // SASL PLAIN sends an empty authorization id, the user name and the password, each
            // preceded by a NUL byte, all in base64.
            Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes("\0bob\0secret")), auth);
            listener.Stop();
        }

        /// <summary>
        /// A small XMPP server for one client: PLAIN authentication, resource binding, then it keeps
        /// every stanza and answers pings. Returns the PLAIN credentials it got.
        /// </summary>
        private static string Serve(TcpListener listener, List<XElement> received)
        {
            // AcceptTcpClient blocks until the one client connects; the using block closes it when
            // Serve returns.
            using (TcpClient client = listener.AcceptTcpClient())
            {
                NetworkStream stream = client.GetStream();
                XmlReader reader = OpenStream(stream);
                // The only mechanism offered is PLAIN, so the client's next element is the auth
                // element carrying the credentials.
                Write(stream, Header + "<stream:features><mechanisms xmlns='urn:ietf:params:xml:ns:xmpp-sasl'><mechanism>PLAIN</mechanism></mechanisms></stream:features>");
                string auth = Next(reader).Value;
                Write(stream, "<success xmlns='urn:ietf:params:xml:ns:xmpp-sasl'/>");
                // After success the client opens a new stream, so a fresh reader skips to that
                // stream's opening.
                reader = OpenStream(stream);
                Write(stream, Header + "<stream:features><bind xmlns='urn:ietf:params:xml:ns:xmpp-bind'/></stream:features>");
                XElement bind = Next(reader);
                Write(stream, "<iq type='result' id='" + bind.Attribute("id").Value + "'><bind xmlns='urn:ietf:params:xml:ns:xmpp-bind'><jid>bob@127.0.0.1/res</jid></bind></iq>");
                XElement stanza;
                // Every stanza is recorded until the stream ends or the read fails.
                while ((stanza = Next(reader)) != null)
                {
                    // The test thread reads received, so additions are locked.
                    lock (received)
                    {
                        received.Add(stanza);
                    }
                    // Only an IQ holding a ping element is answered, with an empty result carrying
                    // the same id.
                    if (stanza.Element(XName.Get("ping", "urn:xmpp:ping")) != null)
                    {
                        Write(stream, "<iq type='result' id='" + stanza.Attribute("id").Value + "' from='127.0.0.1' to='bob@127.0.0.1/res'/>");
                    }
                }
                return auth;
            }
        }

        private static XmlReader OpenStream(NetworkStream stream)
        {
            // The stream is never one closed document, so the reader must accept fragments.
            XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment });
            // The stream's opening tag is skipped, so later reads land on its children.
            reader.ReadToFollowing("stream:stream");
            return reader;
        }

        private static XElement Next(XmlReader reader)
        {
            try
            {
                while (reader.Read())
                {
                    // Depth 1 is a direct child of the stream element, that is, a stanza or a
                    // negotiation element.
                    if (reader.NodeType == XmlNodeType.Element && reader.Depth == 1)
                    {
                        // ReadSubtree limits the load to this one element; disposing it leaves the
                        // reader after the element.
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
            // Null ends the caller's loop, both at the stream's end and when reading fails.
            return null;
        }

        private static void Write(NetworkStream stream, string xml)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(xml);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
