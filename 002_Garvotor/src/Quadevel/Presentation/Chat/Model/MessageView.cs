/*
 * A row wraps one domain Message and reads most of its values straight from it. Update and
 * RepalceId swap the Message, so every read-through value changes at once, while Height and
 * SizeChecksRemaining are left as they were. Header state is set from outside through SetAsHeader
 * or SetAsNotHeader. Rows are only made through From, and UserName stays null until SetUserName or
 * UpdateContactName sets it.
 */
using System.Collections.Generic;
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain.Messages;
using Quadevel.Presentation.Chat.View.Items;

namespace Quadevel.Presentation.Chat.Model
{
    /// <summary>
    /// A message as a row of the chat list: sent by the logged user (MessageOut) or by another
    /// (MessageIn), with the name of its sender and whether it heads a run of one sender's
    /// messages.
    /// </summary>
    public class MessageView : ChatItem
    {
        /// <summary>
        /// Private, so From is the only way to build a row.
        /// </summary>
        private MessageView(Message message)
        {
            Message = message;
        }

        public Message Message { get; private set; }

        public string Id
        {
            // Follows the current Message, so it changes when RepalceId brings in the server's id;
            // the previous one is kept in OldId.
            get { return Message.MessageId; }
        }

        public string MessageId
        {
            get { return Message.MessageId; }
        }

        public string ConversationId
        {
            get { return Message.ConversationId; }
        }

        public string Body
        {
            get { return Message.Body; }
        }

        public string Sender
        {
            get { return Message.Sender; }
        }

        public long SentAt
        {
            get { return Message.GetSentAt(); }
        }

        public long CreatedAt
        {
            get { return Message.CreatedAt; }
        }

        public int Status
        {
            get { return Message.Status; }
        }

        public Dictionary<string, long> ReadAt
        {
            get { return Message.ReadAt; }
        }

        public bool IsRead
        {
            get { return Message.IsRead(); }
        }

        public string UserName { get; private set; }

        public string OldId { get; set; }

        public bool IsHeader { get; private set; }

        /// <summary>
        /// False until either header setter has run, after which it stays true.
        /// </summary>
        public bool HeaderEvaluated { get; private set; }

        public ChatItemType Type
        {
            // Worked out on each read from the logged user, so the same message is MessageOut for
            // its sender and MessageIn for anyone else.
            get { return WasSentBy(Configuration.GetLoggedUser()) ? ChatItemType.MessageOut : ChatItemType.MessageIn; }
        }

        public float Height { get; set; }

        public int SizeChecksRemaining { get; set; }

        public static MessageView From(Message message)
        {
            return new MessageView(message);
        }

        public MessageView SetUserName(string userName)
        {
            UserName = userName;
            // Returns this so it chains after From, as in
            // MessageView.From(message).SetUserName(name).
            return this;
        }

        public long GetDate()
        {
            // A message row's date is its exact send time in milliseconds, not the midnight that a
            // DateSeparator keeps.
            return SentAt;
        }

        public long GetSentAt()
        {
            return SentAt;
        }

        public Message GetMessage()
        {
            return Message;
        }

        public bool WasSentBy(string userId)
        {
            return Message.WasSentBy(userId);
        }

        public bool IsSameSender(MessageView other)
        {
            // A null neighbour never counts as the same sender, while two null Senders compare
            // equal.
            return other != null && Sender == other.Sender;
        }

        public void SetAsHeader()
        {
            IsHeader = true;
            HeaderEvaluated = true;
        }

        public void SetAsNotHeader()
        {
            IsHeader = false;
            HeaderEvaluated = true;
        }

        public void UpdateContactName(string userName)
        {
            UserName = userName;
        }

        /// <summary>
        /// Takes the newer state of the same message (an ack), keeping the row's measures.
        /// </summary>
        public void Update(MessageView newer)
        {
            Message = newer.Message;
            // A newer state with no name keeps the name already known, so the row is not blanked.
            if (newer.UserName != null)
            {
                UserName = newer.UserName;
            }
        }

        /// <summary>
        /// Takes the server's id for the message, remembering the one it had.
        /// </summary>
        public void RepalceId(MessageView newer)
        {
            // Must come before Update: Id reads the current Message, so after the swap the old id
            // could not be read.
            OldId = Id;
            Update(newer);
        }
    }
}
