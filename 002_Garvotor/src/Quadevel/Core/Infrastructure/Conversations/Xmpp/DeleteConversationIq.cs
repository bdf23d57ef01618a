/*
 * Builds a set IQ that asks for a conversation to be deleted. It is addressed to the
 * conversation's own JID on the configured XMPP endpoint and carries an empty delete tag in the
 * com:garvotor:conversation namespace.
 */
using System;
using Quadevel.Core.Configurations;
using Ubiety.Common;
using Ubiety.Core.Iq;
using Ubiety.Core;
using Ubiety.Registries;
using IqType = Ubiety.Core.Iq.IqType;

namespace Quadevel.Core.Infrastructure.Conversations.xmpp
{
    public class DeleteConversationIq : Iq
    {
        public const string Tag = "delete";

        public DeleteConversationIq() : base()
        {
        }

        public static DeleteConversationIq CreateForRequest(string conversationId)
        {
            var deleteConversationIq = new DeleteConversationIq { IqType = IqType.Set };
            // The id is assigned explicitly because XMPP replies echo the iq id, and that id is
            // what ties a reply to this request.
            deleteConversationIq.Id = deleteConversationIq.GetNextId();

            // Example: conversation id "c1" and endpoint "host" give the JID "c1@host".
            deleteConversationIq.To = (JID)String.Format("{0}@{1}", conversationId, XmppConfiguration.Endpoint);
            deleteConversationIq.AddChildTag(TagRegistry.GetTag<GenericTag>(Tag, "com:garvotor:conversation"));
            return deleteConversationIq;
        }
    }
}
