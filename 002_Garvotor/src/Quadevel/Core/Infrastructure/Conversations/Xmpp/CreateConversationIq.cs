/*
 * Builds set-type IQ requests that create a conversation. The two factories differ only in the
 * type text, "SINGLE" or "GROUP". Both go through Create, which fills one create tag in the
 * com:garvotor:conversation namespace with a type tag and a users tag and attaches it to the IQ.
 */
using System.Collections.Generic;
using System.Linq;
using Ubiety.Core;
using Ubiety.Core.Iq;
using Ubiety.Registries;

namespace Quadevel.Core.Infrastructure.Conversations.xmpp
{
    public class CreateConversationIq : Iq
    {
        public const string Tag = "create";

        public IEnumerable<string> ConversationUsers { get; set; }
        public string ConversationRemoteId { get; set; }

        public CreateConversationIq() : base()
        {
        }

        /// <summary>
        /// ConversationUsers is set in the initializer before Create runs, because CreateUsersTag
        /// reads it; a null list makes ToArray throw.
        /// </summary>
        public static CreateConversationIq CreateSingle(IEnumerable<string> conversationUsers) {
            var createConversationIq = new CreateConversationIq {ConversationUsers = conversationUsers, IqType = IqType.Set};
            createConversationIq.Create("SINGLE");
            return createConversationIq;
        }

        public static CreateConversationIq CreateGroup(IEnumerable<string> conversationUsers)
        {
            var createConversationIq = new CreateConversationIq { ConversationUsers = conversationUsers, IqType = IqType.Set };
            createConversationIq.Create("GROUP");
            return createConversationIq;
        }

        private void Create(string conversationType)
        {
            // The type tag is added before the users tag, so the request lists them in that order.
            var create = TagRegistry.GetTag<GenericTag>(Tag, "com:garvotor:conversation");
            create.AddChildTag(CreateTypeTag(conversationType));
            create.AddChildTag(CreateUsersTag());
            AddChildTag(create);
        }

        private GenericTag CreateUsersTag()
        {
            // Example: users "u1", "u2" and "u3" give "u1,u2,u3"; with a single user the text is
            // just that id.
            string usersValue = string.Join(",", ConversationUsers.ToArray());
            var users = TagRegistry.GetTag<GenericTag>("users", "com:garvotor:conversation");
            users.InnerText = usersValue;
            return users;
        }

        /// <summary>
        /// Static because it needs only its argument and none of the instance's state.
        /// </summary>
        private static GenericTag CreateTypeTag(string conversationType)
        {
            var type = TagRegistry.GetTag<GenericTag>("type", "com:garvotor:conversation");
            type.InnerText = conversationType;

            return type;
        }
    }
}
