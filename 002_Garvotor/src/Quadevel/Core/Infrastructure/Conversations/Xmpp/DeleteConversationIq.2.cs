using Quadevel.Core.Configurations;
using Ubiety.Common;
using Ubiety.Core;
using Ubiety.Core.Iq;
using Ubiety.Registries;

namespace Quadevel.Core.Infrastructure.Conversations.XMPP
{
    /// <summary>
    /// Set IQ that asks to delete a conversation, addressed to the conversation at the XMPP
    /// endpoint.
    /// </summary>
    public class DeleteConversationIq : Iq
    {
        public const string Tag = "delete";

        public static DeleteConversationIq CreateForRequest(string conversationId)
        {
            var iq = new DeleteConversationIq {IqType = IqType.Set};
            // A fresh id per request lets the reply be matched to it.
            iq.Id = iq.GetNextId();
            iq.To = string.Format("{0}@{1}", conversationId, XmppConfiguration.Endpoint);
            iq.AddChildTag(TagRegistry.GetTag<GenericTag>(Tag, "com:garvotor:conversation"));
            return iq;
        }
    }
}
