/*
 * Wraps a conversation change as a named event. The private constructor fixes one of five kinds,
 * and each static builder chooses the kind and the stanza id to carry. Consumers check the kind
 * with the Is methods, which are exact string comparisons against the private constants, and then
 * read the conversation and the id.
 */
using System.Collections.Generic;

namespace Quadevel.Core.Domain.Conversations
{
    public class ConversationEvent
    {
        private readonly string eventName;
        private readonly Conversation conversation;
        /// <summary>
        /// Null for unread, participant and plain update events. It is set from the conversation's
        /// TrackingId for new and deleted events, or from the caller for the two-argument update.
        /// </summary>
        private readonly string stanzaProccesedId;

        private readonly IDictionary<string, string> extras = new Dictionary<string, string>();
        private const string NewConversation = "NEW_CONVERSATION";
        private const string ConversationDeleted = "CONVERSATION_DELETED";
        private const string ConversationUpdate = "CONVERSATION_UPDATED";
        private const string UnreadConversation = "UNREAD_CONVERSATION";
        private const string ParticipantsUpdated = "PARTICIPANTS_UPDATED";

        private ConversationEvent(string eventName, Conversation conversation, string stanzaProccesedId)
        {
            this.eventName = eventName;
            this.conversation = conversation;
            this.stanzaProccesedId = stanzaProccesedId;
        }

        public static ConversationEvent BuildForUnreadConversation(Conversation conversation)
        {
            return new ConversationEvent(UnreadConversation, conversation, null);
        }

        public static ConversationEvent BuildFromNewConversation(Conversation conversation)
        {
            // The conversation's TrackingId doubles as the processed stanza id, so a null
            // TrackingId yields a null id and a null conversation throws here.
            return new ConversationEvent(NewConversation, conversation, conversation.TrackingId);
        }

        public static ConversationEvent BuildFromConversationDeleted(Conversation conversation)
        {
            return new ConversationEvent(ConversationDeleted, conversation, conversation.TrackingId);
        }

        public static ConversationEvent BuildFromConversationUpdated(Conversation conversation, string stanzaProccesedId)
        {
            return new ConversationEvent(ConversationUpdate, conversation, stanzaProccesedId);
        }

        /// <summary>
        /// Same kind as the overload above but with no stanza id, so GetStanzaProccesedId returns
        /// null.
        /// </summary>
        public static ConversationEvent BuildFromConversationUpdated(Conversation conversation)
        {
            return new ConversationEvent(ConversationUpdate, conversation, null);
        }

        public static ConversationEvent BuildFromParticipantsUpdated(Conversation conversation)
        {
            return new ConversationEvent(ParticipantsUpdated, conversation, null);
        }

        public Conversation GetConversation()
        {
            return conversation;
        }

        public string GetConversationId()
        {
            // Reports RemoteId, not the TrackingId that the new and deleted builders use as the
            // stanza id. A null conversation throws here.
            return conversation.RemoteId;
        }

        public bool IsNewConversation()
        {
            return NewConversation.Equals(eventName);
        }

        public bool IsConversationDeleted()
        {
            return ConversationDeleted.Equals(eventName);
        }

        public bool IsConversationUpdated()
        {
            return ConversationUpdate.Equals(eventName);
        }

        public bool IsParticipantsUpdated()
        {
            return ParticipantsUpdated.Equals(eventName);
        }

        public bool IsFromUnreadConversation()
        {
            return UnreadConversation.Equals(eventName);
        }

        public string GetStanzaProccesedId()
        {
            return stanzaProccesedId;
        }

        public string GetExtra(string trackingIdExtra)
        {
            return extras[trackingIdExtra];
        }
    }
}
