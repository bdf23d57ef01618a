// Stands in for the game's chat server (XMPP): one client's session. It offers SASL PLAIN, binds
// the resource, then answers the client's iqs (conversations, made or asked for by id, which joins the
// user to them, a group's with its admin; users, sync, history, ping) and takes its
// messages: each one sent with a body is acknowledged to the sender with the server's id and
// delivery time, and passed on to the conversation's other members.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace ChatServer
{
    internal sealed class XmppSession
    {
        private static readonly XNamespace Client = "jabber:client";
        private static readonly XNamespace Ack = "com:garvotor:ack";
        private static readonly XNamespace Conversation = "com:garvotor:conversation";

        private readonly XmppServer server;
        private readonly TcpClient client;
        private readonly object writing = new object();
        private NetworkStream stream;
        private string host = "127.0.0.1";
        private string fullJid;

        public XmppSession(XmppServer server, TcpClient client)
        {
            this.server = server;
            this.client = client;
        }

        /// <summary>
        /// The user that logged in, without the application's prefix ("app-bob" gives "bob").
        /// </summary>
        public string User { get; private set; }

        public void Run()
        {
            try
            {
                stream = client.GetStream();
                Serve();
            }
            catch (Exception e) when (e is IOException || e is XmlException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                // The client went away.
            }
            finally
            {
                server.Remove(this);
                Close();
            }
        }

        public void Write(string xml)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(xml);
            lock (writing)
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        public void Close()
        {
            client.Close();
        }

        private void Serve()
        {
            XmlReader reader = OpenStream();
            Write(Header() + "<stream:features><mechanisms xmlns='urn:ietf:params:xml:ns:xmpp-sasl'><mechanism>PLAIN</mechanism></mechanisms></stream:features>");
            XElement auth = Next(reader);
            string login = auth == null ? null : LoginOf(auth.Value);
            if (login == null)
            {
                Write("<failure xmlns='urn:ietf:params:xml:ns:xmpp-sasl'><not-authorized/></failure></stream:stream>");
                return;
            }
            Write("<success xmlns='urn:ietf:params:xml:ns:xmpp-sasl'/>");
            reader = OpenStream();
            Write(Header() + "<stream:features><bind xmlns='urn:ietf:params:xml:ns:xmpp-bind'/></stream:features>");
            XElement bind = Next(reader);
            if (bind == null)
            {
                return;
            }
            string resource = bind.Descendants().Where(e => e.Name.LocalName == "resource").Select(e => e.Value).FirstOrDefault() ?? "res";
            int dash = login.IndexOf('-');
            User = dash >= 0 ? login.Substring(dash + 1) : login;
            // The session's address names the user as the client knows itself (a ping's result is told to it there).
            fullJid = User + "@" + host + "/" + resource;
            Write("<iq type='result' id='" + Escape(Attribute(bind, "id")) + "'><bind xmlns='urn:ietf:params:xml:ns:xmpp-bind'><jid>" + Escape(fullJid) + "</jid></bind></iq>");
            XElement stanza;
            while ((stanza = Next(reader)) != null)
            {
                if (stanza.Name.LocalName == "iq")
                {
                    Answer(stanza);
                }
                else if (stanza.Name.LocalName == "message")
                {
                    Take(stanza);
                }
            }
        }

        private void Take(XElement message)
        {
            string conversationId = LocalPart(Attribute(message, "to"));
            if (conversationId == null)
            {
                return;
            }
            server.Join(conversationId, new[] { User });
            string from = conversationId + "@" + host;
            XElement body = message.Element(Client + "body");
            if (body == null)
            {
                // Chat states and read receipts go on to the others as they came.
                var passed = new XElement(message);
                passed.SetAttributeValue("from", from);
                passed.SetAttributeValue("to", null);
                server.Forward(conversationId, this, passed.ToString(SaveOptions.DisableFormatting));
                return;
            }
            string id = server.NextMessageId();
            long time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            Write("<message from='" + Escape(from) + "' to='" + Escape(fullJid) + "'><ack xmlns='com:garvotor:ack' messageId='" + id
                + "' trackingId='" + Escape(Attribute(message, "id")) + "'><delivered time='" + time + "'/></ack></message>");
            server.Forward(conversationId, this, "<message type='chat' id='" + id + "' from='" + Escape(from) + "'><sender><id>" + Escape(User)
                + "</id></sender><body>" + Escape(body.Value) + "</body><ack xmlns='com:garvotor:ack' messageId='" + id
                + "'><delivered time='" + time + "'/></ack></message>");
        }

        private void Answer(XElement iq)
        {
            string type = Attribute(iq, "type");
            if (type != "get" && type != "set")
            {
                return;
            }
            XElement payload = iq.Elements().FirstOrDefault();
            string content = string.Empty;
            if (payload != null && payload.Name == Conversation + "create")
            {
                var users = new List<string> { User };
                users.AddRange(Split(Child(payload, "users")));
                string id = server.Join(null, users);
                content = ConversationXml(id, Child(payload, "type"));
            }
            else if (payload != null && (payload.Name == Conversation + "conversation" || payload.Name == Conversation + "query"))
            {
                // Asking for a conversation by id joins it: a clan's members hear its messages from then on.
                string id = Child(payload, "id");
                if (id != null)
                {
                    server.Join(id, new[] { User });
                }
                content = ConversationXml(id, null);
            }
            else if (payload != null && payload.Name.NamespaceName == Conversation.NamespaceName)
            {
                content = "<" + payload.Name.LocalName + " xmlns='com:garvotor:conversation'/>";
            }
            else if (payload != null && payload.Name.NamespaceName == "garvotor:iq:sync")
            {
                content = "<query xmlns='garvotor:iq:sync' result='ok'/>";
            }
            else if (payload != null && payload.Name.NamespaceName == "garvotor:iq:users")
            {
                // The server keeps no user names: the client names a user it asked for by its id.
                content = "<userQuery/>";
            }
            else if (payload != null && payload.Name.NamespaceName == "garvotor:iq:history")
            {
                content = "<query xmlns='garvotor:iq:history'/>";
            }
            // In this stub every get or set iq gets a result, with an empty one when its payload
            // matches none of the cases above. An XMPP server answers a request it does not handle
            // with an error iq instead.
            Write("<iq type='result' id='" + Escape(Attribute(iq, "id")) + "' from='" + Escape(host) + "' to='" + Escape(fullJid) + "'>" + content + "</iq>");
        }

        private string ConversationXml(string id, string type)
        {
            List<string> members = server.Members(id);
            type = type ?? (members.Count > 2 ? "GROUP" : "SINGLE");
            // A group names its admins: the member that made it or first joined it.
            string admins = type == "GROUP" && members.Count > 0 ? "<admins>" + Escape(members[0]) + "</admins>" : string.Empty;
            return "<conversation xmlns='com:garvotor:conversation'><id>" + Escape(id) + "</id><type>"
                + Escape(type) + "</type><users>" + Escape(string.Join(",", members)) + "</users>" + admins + "</conversation>";
        }

        private string Header()
        {
            return "<?xml version='1.0'?><stream:stream from='" + Escape(host) + "' xmlns='jabber:client' xmlns:stream='http://etherx.jabber.org/streams' version='1.0'>";
        }

        private XmlReader OpenStream()
        {
            XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment });
            reader.ReadToFollowing("stream:stream");
            string to = reader.GetAttribute("to");
            if (!string.IsNullOrEmpty(to))
            {
                host = to;
            }
            return reader;
        }

        private static XElement Next(XmlReader reader)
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
            return null;
        }

        /// <summary>
        /// The user of a PLAIN authentication ("[authzid]\0user\0password" in base 64).
        /// </summary>
        private static string LoginOf(string credentials)
        {
            string[] parts;
            try
            {
                parts = Encoding.UTF8.GetString(Convert.FromBase64String(credentials.Trim())).Split('\0');
            }
            catch (FormatException)
            {
                return null;
            }
            // Only the shape of the credentials is checked here: any password, even an empty one,
            // logs the user in. A real XMPP server using PLAIN authentication verifies the
            // password and answers a wrong one with not-authorized.
            return parts.Length == 3 && parts[1].Length > 0 ? parts[1] : null;
        }

        private static string Attribute(XElement element, string name)
        {
            XAttribute attribute = element.Attribute(name);
            return attribute == null ? null : attribute.Value;
        }

        private static string Child(XElement element, string localName)
        {
            XElement child = element.Elements().FirstOrDefault(e => e.Name.LocalName == localName);
            return child == null ? null : child.Value;
        }

        private static IEnumerable<string> Split(string users)
        {
            return (users ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(u => u.Trim());
        }

        private static string LocalPart(string jid)
        {
            int at = jid == null ? -1 : jid.IndexOf('@');
            return at > 0 ? jid.Substring(0, at) : null;
        }

        private static string Escape(string text)
        {
            return SecurityElement.Escape(text ?? string.Empty);
        }
    }
}
