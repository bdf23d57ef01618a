using Quadevel.Core.Domain.ChatStates;
using System;

namespace Quadevel.Core.Infrastructure.Stanzas.Iqs.Messages
{
    /// <summary>
    /// Chat state of one sender in one conversation with the local time it was seen; the setters
    /// allow mutation.
    /// </summary>
    public class ChatStateDate
    {
        public ChatStateDate(string conversationId, string senderId, ChatState chatState, DateTime date)
        {
            ConversationId = conversationId;
            SenderId = senderId;
            ChatState = chatState;
            Date = date;
        }

        public string ConversationId { get; set; }
        public string SenderId { get; set; }
        public ChatState ChatState { get; set; }
        public DateTime Date { get; set;}
    }
}
