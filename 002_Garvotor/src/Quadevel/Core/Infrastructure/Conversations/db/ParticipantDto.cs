/*
 * Serializable record linking a contact to a conversation with a role string. Its fields are
 * public, and static factories fill in all three.
 */
using System;
using Ubiety.Core;

namespace Quadevel.Core.Infrastructure.Conversations.db
{
    [Serializable]
    public class ParticipantDto
    {
        /// <summary>
        /// Free text that nothing here checks against the values the factories use.
        /// </summary>
        public string Role;
        public string ContactId;
        public string ConversationId;

        /// <summary>
        /// Takes any role text as given; the three factories below fix it to "member", "default" or
        /// "admin".
        /// </summary>
        public static ParticipantDto With(string contactId, string conversationId, string role)
        {
            return new ParticipantDto{ContactId = contactId, ConversationId = conversationId, Role = role};
        }

        public static ParticipantDto BuildMember(string contactId, string conversationId)
        {
            return new ParticipantDto{ContactId = contactId, ConversationId = conversationId, Role = "member"};
        }

        public static ParticipantDto BuildDefault(string contactId, string conversationId)
        {
            return new ParticipantDto{ContactId = contactId, ConversationId = conversationId, Role = "default"};
        }

        public static ParticipantDto BuildAdmin (string contactId, string conversationId)
        {
            return new ParticipantDto{ContactId = contactId, ConversationId = conversationId, Role = "admin"};
        }
    }
}
