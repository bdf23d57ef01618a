// Stands in for Ubiety's Core.GenericTag: a tag of any name, made through the TagRegistry.
using System.Xml;
using Ubiety.Common;

namespace Ubiety.Core
{
    public class GenericTag : Tag
    {
        internal GenericTag() : base(string.Empty, new XmlQualifiedName(string.Empty, string.Empty))
        {
        }
    }
}
