/*
 * Builds a ping request: an iq get whose id is the caller's tracking id and whose payload is an
 * empty ping element in the urn:xmpp:ping namespace. The server's empty result carries that id,
 * and PingProcessor reads it back.
 */
using Ubiety.Core;
using Ubiety.Core.Iq;
using Ubiety.Registries;

namespace Quadevel.Core.Infrastructure.XMPP.Ping
{
    public class PingIq : Iq
    {
        public const string Tag = "ping";

        private PingIq(string trackingId)
        {
            this.Id = trackingId;
            this.IqType = IqType.Get;
        }

        public static PingIq BuildForRequest(string trackingId)
        {
            return new PingIq(trackingId)
            {
                Payload = TagRegistry.GetTag<GenericTag>(Tag, "urn:xmpp:ping")
            };
        }
    }
}
