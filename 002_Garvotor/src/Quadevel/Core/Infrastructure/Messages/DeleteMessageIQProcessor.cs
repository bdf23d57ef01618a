/*
 * Treats an iq result that has a deleted child in the message namespace as the server's answer to
 * a delete request. ProccessStanza rebuilds an Iq from the response. When IqSender still holds an
 * entry under that Iq's id, it drops the entry so that IqSender.Retry stops resending it.
 */
using Quadevel.Core.Domain.Ack;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Domain.Proccessors;
using Quadevel.Core.Infrastructure.XMPP;
using Quadevel.Core.Infrastructure.XMPP.IQs;
using UniRx;

using Iq = Ubiety.Core.Iq.Iq;

namespace Quadevel.Core.Infrastructure.Messages
{
    public class DeleteMessageIQProcessor : StanzaProccessor
    {
        private readonly Subject<Domain.Messages.MessageEvent> messageEventSubject;
        private readonly IqSender iqSender;

        public DeleteMessageIQProcessor(Subject<MessageEvent> messageEventSubject, IqSender iqSender)
        {
            this.messageEventSubject = messageEventSubject;
            this.iqSender = iqSender;
        }

        public void ProccessStanza(TagDefinition stanza)
        {
            Iq iq = DeleteMessageIQ.CreateForResponse(stanza);
            
            if (iqSender.IqWasSent(iq))
            {
                iqSender.Remove(iq);
            }
        }

        public bool Filter(TagDefinition stanza)
        {
            return StanzaFilter.IsMessageDeleted(stanza);
        }
    }
}
