/*
 * Message operations: send a TextMessage, and delete a message or mark it as read, each identified
 * by a conversation id and a message id.
 */
using Quadevel.Core.Domain.Messages.TextMessages;

namespace Quadevel.Core.Domain.Messages
{
    public interface MessageService
    {
        void SendMessage(TextMessage textMessageStanza);

        void DeleteMessage(string conversationId, string messageId);

        void MarkAsRead(string conversationId, string messageId);
    }
}
