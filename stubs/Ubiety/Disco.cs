// Stands in for Ubiety's Core.Disco.C: the entity capabilities tag of a presence.
using System.Xml;
using Ubiety.Common;

namespace Ubiety.Core.Disco
{
    public class C : Tag
    {
        internal C() : base(string.Empty, new XmlQualifiedName("c", "http://jabber.org/protocol/caps"))
        {
        }
    }
}
