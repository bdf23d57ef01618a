using System.Collections.Generic;
using System.Linq;
using Ubiety.Common;
using Ubiety.Core;
using Ubiety.Core.Iq;
using Ubiety.Registries;

namespace Quadevel.Core.Infrastructure.Conversations.XMPP
{
    /// <summary>
    /// Result IQ describing a single conversation with its users.
    /// </summary>
    public class ConversationIq : Iq
    {
        public const string Tag = "conversation";

        public IEnumerable<string> ConversationUsers { get; set; }

        public string ConversationRemoteId { get; set; }

        public static new ConversationIq CreateSingleFromResult(IEnumerable<string> conversationUsers, string conversationRemoteId)
        {
            var self = new ConversationIq() { ConversationUsers = conversationUsers, ConversationRemoteId = conversationRemoteId, IqType = IqType.Result };
            // Always typed "SINGLE"; there is no group variant here.
            self.Create("SINGLE");
            return self;
        }

        private void Create(string conversationType)
        {
            var conversationTag = TagRegistry.GetTag<CreateConversationIq>(Tag, "com:garvotor:conversation");


            var typeConversationTag = TagRegistry.GetTag<GenericTag>("type", "com:garvotor:conversation");
            typeConversationTag.InnerText = conversationType;
            conversationTag.AddChildTag(typeConversationTag);


            // Users are sent as one comma separated list; ConversationUsers must be set first or
            // ToArray throws.
            var conversationUsers = string.Join(",", ConversationUsers.ToArray());
            var usersConversationTag = TagRegistry.GetTag<GenericTag>("users", "com:garvotor:conversation");
            usersConversationTag.InnerText = conversationUsers;
            conversationTag.AddChildTag(usersConversationTag);

            AddChildTag(conversationTag);
        }
    }
}
