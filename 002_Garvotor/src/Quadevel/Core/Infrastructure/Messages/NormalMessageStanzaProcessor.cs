/*
 * Routes plain message stanzas to two shared subjects. Filter accepts messages with no type or
 * type normal. ProccessStanza then checks the namespaces of the direct children, and because the
 * two checks are independent, one stanza can publish both an ack and a domain event.
 */
using Quadevel.Core.Domain;
using Quadevel.Core.Domain.Ack;
using Quadevel.Core.Domain.Events;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Domain.Proccessors;
using Quadevel.Core.Infrastructure.Events;
using Quadevel.Core.Infrastructure.Utils;
using Quadevel.Core.Infrastructure.XMPP;
using UniRx;

using DomainEvent = Quadevel.Core.Domain.Events.Event;

namespace Quadevel.Core.Infrastructure.Messages
{
    public class NormalMessageStanzaProcessor : StanzaProccessor
    {
        private readonly Subject<Ack> ackSubject;
        private readonly Subject<DomainEvent> eventPublishSubject;

        public NormalMessageStanzaProcessor(Subject<Ack> ackSubject, Subject<DomainEvent> eventPublishSubject)
        {
            this.ackSubject = ackSubject;
            this.eventPublishSubject = eventPublishSubject;
        }

        public void ProccessStanza(TagDefinition stanza)
        {

            // Only the child named ack goes to the extractor, while the event branch below passes
            // the whole stanza.
            if (stanza.HasChildOfNamespace("com:garvotor:ack"))
            {
                ackSubject.OnNext(AckExtractor.Extract(stanza.GetChild("ack")));
            }

            if (stanza.HasChildOfNamespace("com:garvotor:event"))
            {
                eventPublishSubject.OnNext(EventExtractor.Extract(stanza));
            }
        }

        public bool Filter(TagDefinition tag)
        {
            string type = tag.GetAttribute("type");
            // A missing type attribute counts as normal, so type="chat" or type="headline" returns
            // false here.
            return tag.LocalName == "message" && (type == null || type == MessageType.normal.ToString());
        }
    }
}
