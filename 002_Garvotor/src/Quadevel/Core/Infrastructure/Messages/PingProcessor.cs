/*
 * Turns a ping reply into a PingResult on the subject given at construction.
 * StanzaFilter.IsPingResult accepts only empty iq results from the endpoint to this client's full
 * JID. The reply's id is kept so that PingResult.Is can compare it with the tracking id that
 * PingIq.BuildForRequest used as the request id.
 */
using Quadevel.Core.Domain.Ack;
using Quadevel.Core.Domain.Events;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Domain.Proccessors;
using Quadevel.Core.Infrastructure.Events;
using Quadevel.Core.Infrastructure.Utils;
using Quadevel.Core.Infrastructure.XMPP;
using Quadevel.Core.Infrastructure.XMPP.Ping;
using UniRx;

namespace Quadevel.Core.Infrastructure.Messages
{
    public class PingProcessor : StanzaProccessor
    {
        private readonly Subject<PingResult> pingSubject;

        public PingProcessor(Subject<PingResult> pingSubject)
        {
            this.pingSubject = pingSubject;
        }

        public void ProccessStanza(TagDefinition stanza)
        {
            pingSubject.OnNext(ExtractPingResult(stanza));
        }

        private PingResult ExtractPingResult(TagDefinition stanza)
        {
            // Only the id is read, because the matching reply carries no children.
            return new PingResult(stanza.GetAttribute("id"));
        }

        public bool Filter(TagDefinition stanza)
        {
            return StanzaFilter.IsPingResult(stanza);
        }
    }
}
