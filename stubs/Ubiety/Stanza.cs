// Stands in for Ubiety's Common.Stanza: a top-level XMPP element with id, to and from.
using System.Threading;
using System.Xml;

namespace Ubiety.Common
{
    public class Stanza : Tag
    {
        private static int lastId;

        public Stanza(string prefix, XmlQualifiedName qname) : base(prefix, qname)
        {
        }

        public string Id
        {
            get { return GetAttribute("id"); }
            set { SetAttribute("id", value); }
        }

        public JID To
        {
            get { return GetAttribute("to"); }
            set { SetAttribute("to", value == null ? null : value.ToString()); }
        }

        public JID From
        {
            get { return GetAttribute("from"); }
            set { SetAttribute("from", value == null ? null : value.ToString()); }
        }

        /// <summary>
        /// A new id for a stanza, unique while the program runs.
        /// </summary>
        public string GetNextId()
        {
            return "u" + Interlocked.Increment(ref lastId);
        }
    }
}
