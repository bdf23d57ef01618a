using System;
using System.Linq;
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Domain.Messages;

namespace Quadevel.Core.Actions.Conversations
{
    /// <summary>
    /// When the contact was last seen, as near as is known: the later of its last activity and
    /// its last message in the conversation. Null when neither is known.
    /// </summary>
    public class GetAproximatedLastSeen
    {
        private readonly MessageRepository messageRepository;

        public GetAproximatedLastSeen(MessageRepository messageRepository)
        {
            this.messageRepository = messageRepository;
        }

        public DateTime? Execute(string conversationId, Contact contact)
        {
            long lastMessage = messageRepository.FindAllByConversationId(conversationId)
                .Where(m => m.WasSentBy(contact.ContactId))
                .Select(m => m.GetSentAt())
                .DefaultIfEmpty(0)
                .Max();
            long lastSeen = Math.Max(lastMessage, contact.LastActivity);
            return lastSeen > 0 ? lastSeen.ToDateTime() : (DateTime?)null;
        }
    }
}
