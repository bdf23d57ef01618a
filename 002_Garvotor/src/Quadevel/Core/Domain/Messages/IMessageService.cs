/*
 * Message sending, deletion and read marking by conversation and message id.
 */
namespace Quadevel.Core.Domain.Messages
{
    public interface IMessageService
    {
        void SendMessage(Message messageStanza);

        void DeleteMessage(string conversationId, string messageId);

        void MarkAsRead(string conversationId, string messageId);
    }
}
