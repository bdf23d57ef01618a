/*
 * Sends a history request IQ built from a MoreDefinition's conversation id, head and tail; unlike
 * MessageXmppService, it catches no send exception.
 */
using Quadevel.Core.Infrastructure.Conversations.Xmpp;
using Quadevel.Core.Infrastructure.Messages;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Infrastructure.XMPP;

namespace Quadevel.Core.Infrastructure.Messages
{
    public class XMPPHistoryService : HistoryService
    {
        public void Send(MoreDefinition history)
        {
            StanzaSender.Send(new HistoryIQ(history.ConversationId, history.Head, history.Tail));
        }
    }
}
