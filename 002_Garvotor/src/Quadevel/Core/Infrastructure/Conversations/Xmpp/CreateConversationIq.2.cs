using System.Collections.Generic;
using System.Linq;
using Ubiety.Common;
using Ubiety.Core;
using Ubiety.Core.Iq;
using Ubiety.Registries;

namespace Quadevel.Core.Infrastructure.Conversations.XMPP
{
    /// <summary>
    /// Set IQ that asks the server to create a single or group conversation.
    /// </summary>
    public class CreateConversationIq : Iq
    {
        public const string Tag = "create";

        public IEnumerable<string> ConversationUsers { get; set; }

        public string ConversationRemoteId { get; set; }

        /// <summary>
        /// ConversationUsers is assigned in the initializer before Create runs, because
        /// CreateUsersTag reads it.
        /// </summary>
        public static CreateConversationIq CreateSingle(IEnumerable<string> conversationUsers)
        {
            var self = new CreateConversationIq { ConversationUsers = conversationUsers, IqType = IqType.Set };
            self.Create("SINGLE");
            return self;
        }

        public static CreateConversationIq CreateGroup(IEnumerable<string> conversationUsers)
        {
            var self = new CreateConversationIq { ConversationUsers = conversationUsers, IqType = IqType.Set };
            self.Create("GROUP");
            return self;
        }

        private void Create(string conversationType)
        {
            var conversationTag = TagRegistry.GetTag<GenericTag>(Tag, "com:garvotor:conversation");
            conversationTag.AddChildTag(CreateTypeTag(conversationType));
            conversationTag.AddChildTag(CreateUsersTag());
            AddChildTag(conversationTag);
        }

        private GenericTag CreateUsersTag()
        {
            // Example: users "a" and "b" give inner text "a,b"; an empty list gives an empty
            // string.
            var conversationUsers = string.Join(",", ConversationUsers.ToArray());
            var usersConversationTag = TagRegistry.GetTag<GenericTag>("users", "com:garvotor:conversation");
            usersConversationTag.InnerText = conversationUsers;
            return usersConversationTag;
        }

        private static GenericTag CreateTypeTag(string conversationType)
        {
            var typeConversationTag = TagRegistry.GetTag<GenericTag>("type", "com:garvotor:conversation");
            typeConversationTag.InnerText = conversationType;
            return typeConversationTag;
        }
    }

}
