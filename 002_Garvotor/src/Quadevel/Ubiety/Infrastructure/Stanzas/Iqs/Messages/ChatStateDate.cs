/*
 * Mutable record of one chat state, with its conversation, its sender and a timestamp;
 * ChatStateService uses Date both to throttle composing notices and to expire composing entries.
 */
using System;
using Quadevel.Core.Domain.ChatStates;

namespace Quadevel.Ubiety.Infrastructure.Stanzas.Iqs.Messages
{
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

        public DateTime Date { get; set; }
    }
}
