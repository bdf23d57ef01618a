/*
 * Fluent builder that collects message fields, with each setter returning the same builder for
 * chaining. Unset fields keep their defaults (null strings and maps, zero numbers). Build hands
 * them to the Message constructor, which turns null maps into empty ones and clamps a negative
 * status to zero.
 */
using Quadevel.Core.Configurations;
using System.Collections.Generic;
using System.Linq;

namespace Quadevel.Core.Domain.Messages
{
    public class MessageBuilder
    {
        private string conversationId;
        private string messageId;
        private string body;
        private string sender;
        private string messageType;
        private long createdAt;
        private long deliveredAt;
        private Dictionary<string, long> readAt;
        private Dictionary<string, long> receivedAt;
        private int status;

        public MessageBuilder()
        {
        }

        public Message Build()
        {
            return new Message(messageId, messageType, body, createdAt, deliveredAt, receivedAt, readAt, conversationId, sender, status);
        }

        public MessageBuilder ConversationId(string value)
        {
            conversationId = value;
            return this;
        }

        public MessageBuilder MessageId(string value)
        {
            messageId = value;
            return this;
        }

        public MessageBuilder Body(string value)
        {
            body = value;
            return this;
        }

        public MessageBuilder Sender(string value)
        {
            sender = value;
            return this;
        }

        public MessageBuilder MessageType(string value)
        {
            messageType = value;
            return this;
        }

        public MessageBuilder CreatedAt(long value)
        {
            createdAt = value;
            return this;
        }

        public MessageBuilder DeliveredAt(long value)
        {
            deliveredAt = value;
            return this;
        }

        public MessageBuilder ReadAt(Dictionary<string, long> value)
        {
            readAt = value;
            return this;
        }

        public MessageBuilder ReceivedAt(Dictionary<string, long> value)
        {
            receivedAt = value;
            return this;
        }

        public MessageBuilder Status(int value)
        {
            status = value;
            return this;
        }

        public MessageBuilder UpdateStatus()
        {
            // Status is derived from fields already set, so call ReceivedAt and DeliveredAt first.
            // Any received entry gives 2, otherwise a positive deliveredAt gives 1, otherwise 0.
            // Example: an empty map with deliveredAt 500 gives 1. A null receivedAt throws,
            // because Enumerable.Any rejects a null source.
            var status = receivedAt.Any() ? 2 : (deliveredAt > 0 ? 1 : 0);
            return Status(status);
        }
    }
}
