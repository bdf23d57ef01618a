using Quadevel.Core.Configurations;
using Quadevel.Core.Infrastructure.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Quadevel.Core.Domain.Messages.TextMessages
{
    /// <summary>
    /// Text message whose setters return changed copies instead of mutating this instance.
    /// </summary>
    public class TextMessage : Message
    {
        public const string Text = "text";
        private string messageId;

        public TextMessage(string messageId, string messageType, string body, long createdAt, long deliveredAt, Dictionary<string, long> receivedAt, Dictionary<string, long> readAt, string conversationId, string sender, int status)
        {
            this.messageId = messageId;
            this.ConversationId = conversationId;
            this.Body = body;
            this.MessageType = messageType;
            this.CreatedAt = createdAt;
            this.DeliveredAt = deliveredAt;
            // Null maps become empty ones so ReadAt and ReceivedAt lookups never meet null.
            this.ReceivedAt = receivedAt ?? new Dictionary<string, long>();
            this.ReadAt = readAt ?? new Dictionary<string, long>();
            this.Sender = sender;
            // Negative statuses are clamped to 0.
            this.Status = Math.Max(status, 0);
        }

        public string ConversationId { get; private set; }
        public string Body { get; private set; }
        public string Sender { get; private set; }
        public string MessageType { get; private set; }
        public long CreatedAt { get; private set; }
        public long DeliveredAt { get; private set; }
        public Dictionary<string, long> ReadAt { get; private set; }
        public Dictionary<string, long> ReceivedAt { get; private set; }
        public int Status { get; private set; }

        public long GetDate()
        {
            return CreatedAt;
        }

        public string Id { get { return messageId; } }


        /// <summary>
        /// The copy passes the same ReceivedAt and ReadAt dictionaries, so both messages share them
        /// and a change to one map shows in both.
        /// </summary>
        private TextMessage Copy()
        {
            return new TextMessage(messageId,
                MessageType,
                Body,
                CreatedAt,
                DeliveredAt,
                ReceivedAt,
                ReadAt,
                ConversationId,
                Sender,
                Status);
        }

        public TextMessage SetMessageId(string value)
        {
            var message = Copy();
            message.messageId = value;
            return message;
        }

        public TextMessage SetCreatedAt(long value)
        {
            var message = Copy();
            message.CreatedAt = value;
            return message;
        }

        public TextMessage SetDeliveredAt(long value)
        {
            var message = Copy();
            message.DeliveredAt = value;
            return message;
        }

        public TextMessage SetSender(string value)
        {
            var message = Copy();
            message.Sender = value;
            return message;
        }

        public TextMessage SetReadAt(Dictionary<string, long> value)
        {
            var message = Copy();
            message.ReadAt = value;
            return message;
        }

        /// <summary>
        /// Writes into a new ReadAt dictionary held by the copy alone, so the original keeps its
        /// read state.
        /// </summary>
        public TextMessage MarkAsRead()
        {
            var message = Copy();
            message.ReadAt = new Dictionary<string, long>(ReadAt);
            message.ReadAt[Configuration.GetLoggedUser()] = DateTime.UtcNow.ConvertToUnixTimestamp();
            return message;
        }

        public bool IsRead()
        {
            return ReadAt.ContainsKey(Configuration.GetLoggedUser());
        }

        /// <summary>
        /// Latest of delivery, creation and the logged user's read time; -1 stands in for unread.
        /// Example: created 100, delivered 0, unread gives 100.
        /// </summary>
        public long GetLasUpdate()
        {
            return new[] { DeliveredAt, CreatedAt, VerifyRead() }.Max();
        }

        private long VerifyRead()
        {
            string userId = Configuration.GetLoggedUser();
            return ReadAt.ContainsKey(userId) ? ReadAt[userId] : -1;
        }

        /// <summary>
        /// Throws NullReferenceException if ConversationId is null.
        /// </summary>
        public bool BelongsTo(string conversationId)
        {
            return ConversationId.Equals(conversationId);
        }

        /// <summary>
        /// Throws NullReferenceException if userId is null; a null Sender just yields false.
        /// </summary>
        public bool WasSentBy(string userId)
        {
            return userId.Equals(Sender);
        }

        public override string ToString()
        {
            return string.Format(
                "MessageId: {0}, Body: {1}, Sender: {2} , CreatedAt: {3}",
                messageId,
                Body,
                Sender,
                CreatedAt.ToDateTime().ToString("g", CultureInfo.InvariantCulture)
            );
        }

        public static TextMessage FromText(string text, string conversationId, string sender)
        {
            return FromText(text, conversationId, sender, DateTime.UtcNow.ConvertToUnixTimestamp());
        }

        public static TextMessage FromText(string text, string conversationId, string sender, long date)
        {
            // New local message: fresh GUID, type "text", never delivered, empty read and receipt
            // maps, status 0.
            return new TextMessage(StringUtils.nextGUID(), Text, text, date, 0, null, null, conversationId, sender, 0);
        }
    }
}
