/*
 * Result of parsing a stanza: a named kind plus a bag of extras stored under the public key
 * constants. Builders fill the extras for new-conversation and conversation-deleted events, and
 * readers use the typed getter that matches how each value was stored. A deleted event with a date
 * extra counts as a partial delete, and one without it as a full delete.
 */
using Functional.Maybe;
using System.Collections.Generic;

namespace Quadevel.Core.Domain
{
    public class StanzaParsedEvent
    {
        private readonly string eventName;
        /// <summary>
        /// Values are boxed as object and mix strings, a long date and Maybe&lt;string&gt; values,
        /// so each key has one correct getter.
        /// </summary>
        private readonly IDictionary<string, object> extras = new Dictionary<string, object>();

        private const string NewConversation = "NEW_CONVERSATION";
        private const string ConversationDeleted = "CONVERSATION_DELETED";
        private const string ConversationUpdate = "CONVERSATION_UPDATED";

        public const string DeleteDateExtraKey = "EXTRA_DATE_DELETE";
        public const string ConversationIdExtraKey = "EXTRA_CONVERSATION_ID_DELETE";
        public const string ConversationTrakingId = "EXTRA_CONVERSATION_TRACKING_ID";
        public const string ConversationRemoteId = "EXTRA_CONVERSATION_REMOTE_ID";
        public const string ConversationType = "EXTRA_CONVERSATION_TYPE";
        public const string ConversationUrl = "EXTRA_CONVERSATION_URL";
        public const string ConversationName = "EXTRA_CONVERSATION_NAME";
        public const string ConversationParticipants = "EXTRA_CONVERSATION_PARTICIPANTS";
        public const string ConversationAdmins = "EXTRA_CONVERSATION_ADMINS";

        private StanzaParsedEvent(string eventName)
        {
            this.eventName = eventName;
        }

        public static StanzaParsedEvent BuildFromConversationDeleted(string conversationId)
        {
            return new StanzaParsedEvent(ConversationDeleted)
            {
                extras =
                {
                    { ConversationIdExtraKey, conversationId }
                }
            };
        }

        public static StanzaParsedEvent BuildFromConversationDeletedSince(string conversationId, long date)
        {
            // Same kind as the full delete. Only the presence of DeleteDateExtraKey tells them
            // apart in the two checks below.
            return new StanzaParsedEvent(ConversationDeleted)
            {
                extras =
                {
                    {DeleteDateExtraKey, date},
                    { ConversationIdExtraKey, conversationId }
                }
            };
        }

        public bool IsNewConversation()
        {
            return NewConversation.Equals(eventName);
        }

        public bool IsConversationDeleted()
        {
            return ConversationDeleted.Equals(eventName);
        }

        public bool IsFullConversationDeleted()
        {
            // This check and IsConversationDeletedWithTime exclude each other, and for a deleted
            // event exactly one of them is true.
            return ConversationDeleted.Equals(eventName) && !extras.ContainsKey(DeleteDateExtraKey);
        }

        public bool IsConversationDeletedWithTime()
        {
            return ConversationDeleted.Equals(eventName) && extras.ContainsKey(DeleteDateExtraKey);
        }

        public bool IsConversationUpdated()
        {
            return ConversationUpdate.Equals(eventName);
        }

        public long GetExtraLong(string key)
        {
            // The cast unboxes and needs a stored long, so it fits DeleteDateExtraKey only. A
            // string value throws InvalidCastException, and a missing key throws
            // KeyNotFoundException.
            return (long)extras[key];
        }

        public string GetExtraString(string key)
        {
            return (string)extras[key];
        }

        public Maybe<string> GetExtraMaybe(string key)
        {
            // Fits the url, name and admin keys, which are stored as Maybe<string>. Plain string
            // extras such as the participants throw InvalidCastException.
            return (Maybe<string>)extras[key];
        }

        public static StanzaParsedEvent BuildForNewConversation(string trackingId,
                                                                string remoteId,
                                                                string type,
                                                                Maybe<string> url,
                                                                Maybe<string> name,
                                                                string participants,
                                                                Maybe<string> admins)
        {
            // Type, ids and participants are stored as plain strings, so read them with
            // GetExtraString.
            return new StanzaParsedEvent(NewConversation)
            {
                extras =
                {
                    {ConversationTrakingId, trackingId},
                    {ConversationRemoteId, remoteId},
                    {ConversationType, type},
                    {ConversationUrl, url},
                    {ConversationName, name},
                    {ConversationParticipants, participants},
                    {ConversationAdmins, admins},
                }
            };
        }
    }
}
