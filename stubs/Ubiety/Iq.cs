// Stands in for Ubiety's Core.Iq.Iq and IqType: an info/query stanza with its type and payload.
using System.Xml;
using Ubiety.Common;

namespace Ubiety.Core.Iq
{
    public enum IqType
    {
        Get,
        Set,
        Result,
        Error
    }

    public class Iq : Stanza
    {
        private Tag payload;

        public Iq() : base(string.Empty, new XmlQualifiedName("iq", "jabber:client"))
        {
        }

        public IqType IqType
        {
            get { return GetEnumAttribute<IqType>("type"); }
            set { SetAttribute("type", value.ToString().ToLowerInvariant()); }
        }

        /// <summary>
        /// The child tag the iq carries; setting it again replaces the earlier one.
        /// </summary>
        public Tag Payload
        {
            get { return payload; }
            set
            {
                if (payload != null)
                {
                    RemoveChildTag(payload);
                }
                payload = value;
                if (value != null)
                {
                    AddChildTag(value);
                }
            }
        }
    }
}
