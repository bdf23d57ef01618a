/*
 * Chat message that changes only by producing copies: each Set method and MarkAsRead copy the
 * message and alter one property on the copy. Read state and last-update time are judged for the
 * user returned by Configuration.GetLoggedUser, which is the key into ReadAt. Messages are created
 * directly, through FromText, or through MessageBuilder.
 */
using Quadevel.Core.Configurations;
using Quadevel.Core.Infrastructure.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quadevel.Core.Domain.Messages
{
    public class Message
    {
        public const string Text = "text";

        public Message(string messageId,
                       string messageType,
                       string body,
                       long createdAt,
                       long deliveredAt,
                       Dictionary<string, long> receivedAt,
                       Dictionary<string, long> readAt,
                       string conversationId,
                       string sender,
                       int status)
        {
            ConversationId = conversationId;
            MessageId = messageId;
            Body = body;
            MessageType = messageType;
            CreatedAt = createdAt;
            DeliveredAt = deliveredAt;
            // Null maps become empty dictionaries, so ReadAt and ReceivedAt start non-null.
            // SetReadAt can still store null later.
            ReceivedAt = receivedAt ?? new Dictionary<string, long>();
            ReadAt = readAt ?? new Dictionary<string, long>();
            Sender = sender;
            // Negative statuses are clamped, so -1 becomes 0, while non-negative values pass
            // through.
            Status = Math.Max(status, 0);
        }

        public string ConversationId { get; private set; }

        public string MessageId { get; private set; }

        public string Body { get; private set; }

        public string Sender { get; private set; }

        public string MessageType { get; private set; }

        public long CreatedAt { get; private set; }

        public long DeliveredAt { get; private set; }

        public Dictionary<string, long> ReadAt { get; private set; }

        public Dictionary<string, long> ReceivedAt { get; private set; }

        public int Status { get; private set; }

        private Message Copy()
        {
            // The new message receives the same ReadAt and ReceivedAt dictionary instances, so
            // copies share them until one is replaced.
            return new Message(MessageId, MessageType, Body, CreatedAt, DeliveredAt, ReceivedAt, ReadAt, ConversationId, Sender, Status);
        }

        public Message SetMessageId(string value)
        {
            var message = Copy();
            message.MessageId = value;
            return message;
        }

        public Message SetCreatedAt(long value)
        {
            var message = Copy();
            message.CreatedAt = value;
            return message;
        }

        public Message SetDeliveredAt(long value)
        {
            var message = Copy();
            message.DeliveredAt = value;
            return message;
        }

        public Message SetSender(string value)
        {
            var message = Copy();
            message.Sender = value;
            return message;
        }

        public Message SetReadAt(Dictionary<string, long> value)
        {
            var message = Copy();
            message.ReadAt = value;
            return message;
        }

        public Message MarkAsRead()
        {
            var message = Copy();
            // ReadAt gets its own dictionary first, so this entry does not appear on the message
            // it was copied from.
            message.ReadAt = new Dictionary<string, long>(ReadAt);
            message.ReadAt[Configuration.GetLoggedUser()] = DateTime.UtcNow.ConvertToUnixTimestamp();
            return message;
        }

        public bool IsRead()
        {
            return ReadAt.ContainsKey(Configuration.GetLoggedUser());
        }

        public long GetLasUpdate()
        {
            // Example: CreatedAt 100, DeliveredAt 0 and no read entry give max(0, 100, -1) = 100.
            // A read at 250 gives 250.
            return new long[] { DeliveredAt, CreatedAt, VerifyRead() }.Max();
        }

        private long VerifyRead()
        {
            var loggedUser = Configuration.GetLoggedUser();
            // -1 marks "not read by the logged user", so it never beats a real time in
            // GetLasUpdate.
            return ReadAt.ContainsKey(loggedUser) ? ReadAt[loggedUser] : -1;
        }

        public bool BelongsTo(string conversationId)
        {
            return ConversationId.Equals(conversationId);
        }

        public bool WasSentBy(string userId)
        {
            // userId is the receiver, so a null userId throws, while a null Sender only gives
            // false.
            return userId.Equals(Sender);
        }

        public override string ToString()
        {
            return string.Format("MessageId: {0}, Body: {1}, Sender: {2} , CreatedAt: {3}", MessageId, Body, Sender, CreatedAt.ToDateTime().ToString("g", System.Globalization.CultureInfo.InvariantCulture));
        }

        public static Message FromText(string text, string conversationId, string sender)
        {
            // The id comes from StringUtils.nextGUID and both delivery time and status are 0, so
            // GetSentAt falls back to CreatedAt until a delivery time is set.
            return new Message(StringUtils.nextGUID(), Text, text, DateTime.UtcNow.ConvertToUnixTimestamp(), 0, null, null, conversationId, sender, 0);
        }

        public long GetSentAt()
        {
            return DeliveredAt > 0 ? DeliveredAt : CreatedAt;
        }
    }
}
