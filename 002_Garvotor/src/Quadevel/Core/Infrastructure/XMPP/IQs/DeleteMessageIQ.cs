/*
 * IQ for message deletion. CreateForRequest builds a set IQ addressed to "conversationId@Endpoint"
 * that holds a delete element in the message namespace, with the message id as its id child.
 * CreateForResponse builds an empty result IQ that echoes the incoming stanza's id attribute.
 * Under XMPP, that shared id is what pairs a result with its request.
 */
using Quadevel.Core.Configurations;
using Ubiety.Common;
using Ubiety.Core;
using Ubiety.Core.GenericTagExtensions;
using Ubiety.Core.Iq;
using Ubiety.Registries;

namespace Quadevel.Core.Infrastructure.XMPP.IQs
{
    public class DeleteMessageIQ : Iq
    {
        public const string Tag = "deleted";
        
        public static DeleteMessageIQ CreateForRequest(string conversationId, string messageId)
        {
            var iq = new DeleteMessageIQ
            {
                IqType = IqType.Set,
                To = MakeRemoteId(conversationId)
            };

            var deleteMessage = TagRegistry.GetTag<GenericTag>("delete", "com:garvotor:message");
            deleteMessage.AddChildTag(MakeIdTag(messageId));
            
            iq.AddChildTag(deleteMessage);
            return iq;
        }

        private static GenericTag MakeIdTag(string messageId)
        {
            var idTag = TagRegistry.GetTag<GenericTag>("id", "com:garvotor:message");
            idTag.InnerText = messageId;

            return idTag;
        }

        private static string MakeRemoteId(string conversationId)
        {
            return string.Format("{0}@{1}", conversationId, XmppConfiguration.Endpoint);
        }

        public static Iq CreateForResponse(TagDefinition stanza)
        {
            return new DeleteMessageIQ
            {
                IqType = IqType.Result,
                Id = stanza.GetAttribute("id")
            };
        }
    }
}
