/*
 * Handles iq results whose query child is in the conversation namespace. Filter picks the stanzas,
 * and ProccessStanza turns the sender address into a conversation id and publishes a
 * conversation-deleted event on the subject passed to the constructor.
 */
using Quadevel.Core.Domain;
using Quadevel.Core.Domain.Proccessors;
using Quadevel.Core.Infrastructure.XMPP;
using UniRx;

namespace Quadevel.Core.Infrastructure.Messages
{
    public class ConversationDeletedIQProcessor : StanzaProccessor
    {
        private readonly Subject<StanzaParsedEvent> stanzaEventPublishSubject;

        public ConversationDeletedIQProcessor(Subject<StanzaParsedEvent> stanzaEventPublishSubject)
        {
            this.stanzaEventPublishSubject = stanzaEventPublishSubject;
        }

        public void ProccessStanza(TagDefinition stanza)
        {
            // Takes the local part of the from address, so "abc@host" gives "abc" and a missing
            // from gives null.
            var conversationId = StanzaUtils.GetConversationId(stanza);
            stanzaEventPublishSubject.OnNext(StanzaParsedEvent.BuildFromConversationDeleted(conversationId));
        }

        public bool Filter(TagDefinition stanza)
        {
            return StanzaFilter.IsConversationDeleted(stanza);
        }
    }
}
