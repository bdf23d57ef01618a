/*
 * Builds a result-type IQ that describes a single conversation. It nests one child, got from the
 * tag registry as a CreateConversationIq under the name "conversation" in the
 * com:garvotor:conversation namespace. That child holds a type tag with "SINGLE" and a users tag
 * with the user ids joined by commas.
 */
using System.Collections.Generic;
using System.Linq;
using Ubiety.Core;
using Ubiety.Core.Iq;
using Ubiety.Registries;

namespace Quadevel.Core.Infrastructure.Conversations.xmpp
{
    public class ConversationIq : Iq
    {
        public const string Tag = "conversation";
        public IEnumerable<string> ConversationUsers { get; set; }
        public string ConversationRemoteId { get; set; }

        public ConversationIq() : base()
        {
        }
        
        /// <summary>
        /// The properties are set before Create because Create enumerates ConversationUsers; a null
        /// list makes ToArray throw.
        /// </summary>
        public static ConversationIq CreateSingleFromResult(IEnumerable<string> conversationUsers, string conversationRemoteId)
        {
            var conversationIq = new ConversationIq();
            conversationIq.ConversationUsers = conversationUsers;
            conversationIq.ConversationRemoteId = conversationRemoteId;
            conversationIq.IqType = IqType.Result;
            conversationIq.Create("SINGLE");
            return conversationIq;
        }
        
        private void Create(string conversationType) {
            var responseExternalIq = TagRegistry.GetTag<CreateConversationIq>(Tag, "com:garvotor:conversation");
            var type = TagRegistry.GetTag<GenericTag>("type", "com:garvotor:conversation");
            type.InnerText = conversationType;
            responseExternalIq.AddChildTag(type);
            
            // Example: users "a" and "b" give "a,b"; an empty list gives an empty users tag.
            string usersValue = string.Join(",", ConversationUsers.ToArray());
            var users = TagRegistry.GetTag<GenericTag>("users", "com:garvotor:conversation");
            users.InnerText = usersValue;
            responseExternalIq.AddChildTag(users);
            AddChildTag(responseExternalIq);
        }
    }
}
