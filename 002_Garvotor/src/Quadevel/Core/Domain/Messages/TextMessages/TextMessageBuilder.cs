using System;
using System.Collections.Generic;
using System.Linq;

namespace Quadevel.Core.Domain.Messages.TextMessages
{
    /// <summary>
    /// Builder for TextMessage; unset numeric fields stay 0 and unset maps become empty in the
    /// constructor.
    /// </summary>
    public class TextMessageBuilder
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

        public TextMessageBuilder() { }

        public TextMessage Build()
        {
            // Message id and conversation id are the only required fields; null or empty throws
            // MissingFieldException.
            if (string.IsNullOrEmpty(messageId))
            {
                throw new MissingFieldException("'messageId' is required");
            }

            if (string.IsNullOrEmpty(conversationId))
            {
                throw new MissingFieldException("'conversationId' is required");
            }

            return new TextMessage(messageId, messageType, body, createdAt, deliveredAt, receivedAt, readAt, conversationId, sender, status);
        }

        public TextMessageBuilder ConversationId(string value)
        {
            conversationId = value;
            return this;
        }

        public TextMessageBuilder MessageId(string value)
        {
            messageId = value;
            return this;
        }

        public TextMessageBuilder Body(string value)
        {
            body = value;
            return this;
        }

        public TextMessageBuilder Sender(string value)
        {
            sender = value;
            return this;
        }

        public TextMessageBuilder MessageType(string value)
        {
            messageType = value;
            return this;
        }

        public TextMessageBuilder CreatedAt(long value)
        {
            createdAt = value;
            return this;
        }

        public TextMessageBuilder DeliveredAt(long value)
        {
            deliveredAt = value;
            return this;
        }

        public TextMessageBuilder ReadAt(Dictionary<string, long> value)
        {
            readAt = value;
            return this;
        }

        public TextMessageBuilder ReceivedAt(Dictionary<string, long> value)
        {
            receivedAt = value;
            return this;
        }

        public TextMessageBuilder Status(int value)
        {
            status = value;
            return this;
        }

        /// <summary>
        /// Derives status from the fields set so far, so it must run after ReceivedAt and
        /// DeliveredAt; any receipt wins over delivery, and a DeliveredAt of 0 means Sent.
        /// </summary>
        public TextMessageBuilder UpdateStatus()
        {
            if (receivedAt != null && receivedAt.Any())
            {
                return Status((int)MessageStatus.Received);
            }
            return Status(deliveredAt > 0 ? (int)MessageStatus.Delivered : (int)MessageStatus.Sent);
        }
    }
}
