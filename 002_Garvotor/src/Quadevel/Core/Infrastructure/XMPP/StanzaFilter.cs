/*
 * Holds the predicates the stanza processors use to decide which incoming tags they handle. Each
 * test reads only the parsed TagDefinition: its local name, its type, from and to attributes, and
 * the names, namespaces or attributes of its direct children. The iq tests mostly build on the
 * result-type check, and the message tests mostly look for a direct child in a given namespace.
 */
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain;
using Quadevel.Core.Domain.Messages;
using Ubiety.Common;


namespace Quadevel.Core.Infrastructure.XMPP
{
    public static class StanzaFilter
    {
        private static bool IsIqResult(TagDefinition tag)
        {
            // Requires type="result" exactly, so error, get and set iqs return false.
            return tag.LocalName == "iq" && tag.GetAttribute("type") == "result";
        }

        public static bool IsPingResult(TagDefinition tag)
        {
            // A ping reply is told apart from other iq results by having no children, coming from
            // the configured endpoint and being addressed to the logged-in user's full JID built
            // from endpoint and resource id. The to attribute is converted to JID for that
            // comparison.
            return IsIqResult(tag)
            && tag.GetAttribute("from") == XmppConfiguration.Endpoint
            && (JID)tag.GetAttribute("to") == new JID(Configuration.GetLoggedUser(), XmppConfiguration.Endpoint, XmppConfiguration.ResourceId)
            && !tag.HasChilds();
        }

        public static bool IsChatState(TagDefinition tag)
        {            
            return tag.LocalName == "message" && tag.HasChildOfNamespace("http://jabber.org/protocol/chatstates");
        }

        public static bool IsBadge(TagDefinition tag)
        {
            return tag.LocalName == "message" && tag.HasChildOfNamespace("com:garvotor:badge");
        }

        public static bool IsSyncOk(TagDefinition tag)
        {
            // GetChild returns the first child named query, so only that child is checked for
            // namespace and result="ok".
            return IsIqResult(tag)
            && tag.HasChild("query")
            && tag.GetChild("query").Namespace == "garvotor:iq:sync"
            && tag.GetChild("query").GetAttribute("result") == "ok";
        }

        public static bool IsMessageDeleted(TagDefinition tag)
        {
            return IsIqResult(tag)
            && tag.HasChild("deleted")
            && tag.GetChild("deleted").Namespace == "com:garvotor:message";
        }

        public static bool IsConversationDeleted(TagDefinition tag)
        {
            return IsIqResult(tag)
            && tag.HasChild("query")
            && tag.GetChild("query").Namespace == "com:garvotor:conversation";
        }

        public static bool IsHistoryOk(TagDefinition tag)
        {
            return IsIqResult(tag)
            && tag.HasChild("query")
            && tag.GetChild("query").Namespace == "garvotor:iq:history"
            && tag.GetChild("query").GetAttribute("result") == "ok";
        }

        public static bool IsMessageEvent(TagDefinition tag)
        {
            return tag.LocalName == "message" && tag.HasChildOfNamespace("com:garvotor:event");
        }

        public static bool IsConversation(TagDefinition tag)
        {
            // Unlike the result-based tests, this accepts an iq of any type that has a
            // conversation child.
            return tag.LocalName == "iq" && tag.HasChild("conversation");
        }

        public static bool IsUserInfo(TagDefinition tag)
        {
            return IsIqResult(tag) && tag.HasChild("userQuery");
        }

        public static bool IsHasMore(TagDefinition tag)
        {
            // Matches on the child name alone, in any namespace.
            return tag.LocalName == "message" && tag.HasChild("more");
        }

        public static bool IsChatMessage(TagDefinition tag)
        {
            // Chat-state notifications also use type chat, so they are excluded here and matched
            // by IsChatState instead.
            return tag.LocalName == "message" && tag.GetAttribute("type") == MessageType.chat.ToString() && !tag.HasChildOfNamespace("http://jabber.org/protocol/chatstates");
        }

    }
}
