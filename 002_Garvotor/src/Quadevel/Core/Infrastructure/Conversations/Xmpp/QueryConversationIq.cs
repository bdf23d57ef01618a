/*
 * Builds a get IQ that asks for one conversation's details: a query tag in the
 * com:garvotor:conversation namespace that contains an id tag with the remote id.
 */
using Ubiety.Core;
using Ubiety.Core.Iq;
using Ubiety.Registries;

namespace Quadevel.Core.Infrastructure.Conversations.xmpp
{
    public class QueryConversationIq : Iq
    {
        public const string Tag = "query";

        /// <summary>
        /// Only Create can set it, so it always matches the id written into the payload.
        /// </summary>
        public string ConversationRemoteId { get; private set; }

        public static QueryConversationIq Create(string conversationRemoteId)
        {
            // The id is both stored on the object and written into the tag, so it can be read back
            // without parsing the stanza.
            var queryConversationIq = new QueryConversationIq { ConversationRemoteId = conversationRemoteId, IqType = IqType.Get };
            queryConversationIq.AddChildTag(CreateConversationTag(conversationRemoteId));
            return queryConversationIq;
        }

        private static GenericTag CreateConversationTag(string conversationRemoteId)
        {
            var conversation = TagRegistry.GetTag<GenericTag>(Tag, "com:garvotor:conversation");
            conversation.AddChildTag(CreateIdTag(conversationRemoteId));
            return conversation;
        }

        private static GenericTag CreateIdTag(string conversationRemoteId)
        {
            GenericTag id = TagRegistry.GetTag<GenericTag>("id", "com:garvotor:conversation");
            id.InnerText = conversationRemoteId;
            return id;
        }
    }
}
