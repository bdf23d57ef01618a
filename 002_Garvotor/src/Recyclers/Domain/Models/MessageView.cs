using Recyclers.Utils;

namespace Recyclers.Domain.Models
{
    /// <summary>
    /// A message as a row of the chat: sent by the user (MessageOut) or received (MessageIn), with
    /// its sender's name and whether it heads a run of one sender's messages.
    /// </summary>
    public class MessageView : ChatItem
    {
        public MessageView(string id, string conversationId, string sender, string userName, string body, long sentAt,
            ChatItemType chatItemType)
        {
            Id = id;
            ConversationId = conversationId;
            Sender = sender;
            UserName = userName;
            Body = body;
            SentAt = sentAt;
            ChatItemType = chatItemType;
        }

        public string Id { get; private set; }
        public string ConversationId { get; private set; }
        public string Sender { get; private set; }
        public string UserName { get; private set; }
        public string Body { get; private set; }
        public long SentAt { get; private set; }
        public ChatItemType ChatItemType { get; private set; }
        public bool IsHeader { get; private set; }
        public float Height { get; set; }

        public long GetDate()
        {
            return SentAt.ToMidnight().ToUnixTime();
        }

        /// <summary>
        /// The midnight that starts the message's day, as a chat date: the key of its date separator.
        /// </summary>
        public long GetMidnightDate()
        {
            return SentAt.ToMidnight().ToUnixTime();
        }

        public bool IsSameSender(MessageView other)
        {
            return other != null && Sender == other.Sender;
        }

        public void SetAsHeader()
        {
            IsHeader = true;
        }

        public void SetAsNotHeader()
        {
            IsHeader = false;
        }

        public void UpdateContactName(string contactName)
        {
            UserName = contactName;
        }
    }
}
