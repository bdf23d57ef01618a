// Stands in for Ubiety's Common.JID: an XMPP address user@server/resource.
namespace Ubiety.Common
{
    public class JID
    {
        public JID(string user, string server, string resource)
        {
            User = string.IsNullOrEmpty(user) ? null : user;
            Server = server;
            Resource = string.IsNullOrEmpty(resource) ? null : resource;
        }

        public string User { get; private set; }

        public string Server { get; private set; }

        public string Resource { get; private set; }

        public static JID Parse(string jid)
        {
            string user = null;
            string resource = null;
            string server = jid;
            int slash = server.IndexOf('/');
            if (slash >= 0)
            {
                resource = server.Substring(slash + 1);
                server = server.Substring(0, slash);
            }
            int at = server.IndexOf('@');
            if (at >= 0)
            {
                user = server.Substring(0, at);
                server = server.Substring(at + 1);
            }
            return new JID(user, server, resource);
        }

        public static implicit operator JID(string jid)
        {
            return jid == null ? null : Parse(jid);
        }

        public static bool operator ==(JID a, JID b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            return !ReferenceEquals(a, null) && !ReferenceEquals(b, null) && a.ToString() == b.ToString();
        }

        public static bool operator !=(JID a, JID b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj as JID;
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public override string ToString()
        {
            return (User != null ? User + "@" : string.Empty) + Server + (Resource != null ? "/" + Resource : string.Empty);
        }
    }
}
