/*
 * Turns the event child of a stanza into a domain Event, picking a parser from that child's type
 * attribute. The conversation id is read from the whole stanza, while each parser reads its own
 * fields from the event tag only. Types with no registered parser produce Event.Empty through
 * EmptyParser instead of failing. The parser table is built once and shared by all calls.
 */
using System.Collections.Generic;
using Quadevel.Core.Domain.Events;
using Quadevel.Core.Infrastructure.XMPP;
using Functional.Maybe;

namespace Quadevel.Core.Infrastructure.Events
{
    public static class EventExtractor
    {
        private const string EventLabel = "event";
        private const string TypeLabel = "type";

        /// <summary>
        /// Built on first use by GetMappers and reused by every later call.
        /// </summary>
        private static Dictionary<string, EventParser> eventParserMapper;

        private class EmptyParser : EventParser
        {
            public Event Parse(string conversationId, TagDefinition tag)
            {
                return Event.Empty;
            }
        }

        private class DeleteMessageEventParser : EventParser
        {
            public Event Parse(string conversationId, TagDefinition tag)
            {
                // Each child is read without a presence check, so a stanza of this type must carry
                // id, date and messageId.
                string id = tag.GetChild("id").Text;
                string date = tag.GetChild("date").Text;
                string messageId = tag.GetChild("messageId").Text;
                return Event.BuildForDeleteMessageEvent(conversationId, id, date, messageId);
            }
        }

        private class DeleteConversationEventParser : EventParser
        {
            public Event Parse(string conversationId, TagDefinition tag)
            {
                string date = tag.GetChild("date").Text;
                return Event.BuildForDeleteConversationEvent(conversationId, date);

            }
        }

        private class AddedConversationUserParser : EventParser
        {
            public Event Parse(string conversationId, TagDefinition tag)
            {
                string date = tag.GetChild("date").Text;
                string targetUserId = tag.GetChild("targetUserId").Text;
                string userId = tag.GetChild("userId").Text;
                return Event.BuildForAddedConversationUser(conversationId, date, targetUserId, userId);
            }
        }

        private class RemovedConversationUserParser : EventParser
        {
            public Event Parse(string conversationId, TagDefinition tag)
            {
                string date = tag.GetChild("date").Text;
                string targetUserId = tag.GetChild("targetUserId").Text;
                string userId = tag.GetChild("userId").Text;

                // A removal where the acting user is also the target counts as leaving. For
                // example, userId "u1" with targetUserId "u1" gives the left event, while "u1"
                // with "u2" gives the removed event.
                return UserHasLeftGroup(userId, targetUserId)
                    ? Event.BuildForUserLeftConversationUser(conversationId, date, targetUserId, userId) 
                    : Event.BuildForRemovedConversationUser(conversationId, date, targetUserId, userId);
            }

            private static bool UserHasLeftGroup(string userId, string targetUser)
            {
                return userId.Equals(targetUser);
            }
        }

        public static Event Extract(TagDefinition tagDefinition)
        {
            TagDefinition eventTag = tagDefinition.GetChild(EventLabel);
            string eventType = eventTag.GetAttribute(TypeLabel);
            string conversationId = StanzaUtils.GetConversationId(tagDefinition);

            EventParser eventParser;
            // TryGetValue leaves eventParser null for an unknown type. ToMaybe turns that null
            // into Nothing, and OrElse substitutes EmptyParser.
            GetMappers().TryGetValue(eventType, out eventParser);
            return eventParser.ToMaybe().OrElse(new EmptyParser()).Parse(conversationId, eventTag);
        }
        private static Dictionary<string, EventParser> GetMappers()
        {
            // The null-coalescing assignment builds the table only when the static field is still
            // null, then keeps it; the four type codes map to their parsers as listed.
            return eventParserMapper = eventParserMapper ?? new Dictionary<string, EventParser>()
            {
                {"DM", new DeleteMessageEventParser()},
                {"DC", new DeleteConversationEventParser()},
                {"ACU", new AddedConversationUserParser()},
                {"RCU", new RemovedConversationUserParser()}
            };
        }

        /// <summary>
        /// Common shape of all parsers: the conversation id taken from the stanza, plus the event
        /// tag to read fields from.
        /// </summary>
        private interface EventParser
        {
            Event Parse(string conversationId, TagDefinition tag); 
        }
    }
}
