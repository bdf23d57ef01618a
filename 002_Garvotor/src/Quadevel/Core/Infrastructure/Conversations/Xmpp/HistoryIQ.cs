/*
 * Builds a get IQ that asks for a range of one conversation's history. The constructor does all
 * the work, and each helper builds one tag. The payload is a query tag in the garvotor:iq:history
 * namespace that carries the conversation_id attribute and has two children, head first and tail
 * second, each holding its bound as decimal text.
 */
using Ubiety.Core;
using Ubiety.Core.Iq;
using Ubiety.Registries;
using IqType = Ubiety.Core.Iq.IqType;

namespace Quadevel.Core.Infrastructure.Conversations.Xmpp
{
    public class HistoryIQ : Iq
    {
        public HistoryIQ(string conversationId, long head, long tail)
            : base()
        {
            IqType = IqType.Get;
            // Head and tail go in unchanged; nothing checks their order or sign.
            GenericTag queryHistory = MakeHistoryPayload(conversationId, head, tail);
            AddChildTag(queryHistory);
        }

        private static GenericTag MakeHistoryPayload(string conversationId, long head, long tail)
        {
            GenericTag result = MakeQuery(conversationId);
            result.AddChildTag(MakeHeadTag(head));
            result.AddChildTag(MakeTailTag(tail));
            return result;
        }

        private static GenericTag MakeQuery(string conversationId)
        {
            GenericTag result = TagRegistry.GetTag<GenericTag>("query", "garvotor:iq:history");
            result.SetAttribute("conversation_id", conversationId);
            return result;
        }

        private static GenericTag MakeTailTag(long tail)
        {
            GenericTag tailTag = TagRegistry.GetTag<GenericTag>("tail", "garvotor:iq:history");
            // Example: a tail of 1500 becomes the text "1500"; the number's string form needs no
            // escaping.
            tailTag.InnerXml = tail.ToString();
            return tailTag;
        }

        private static GenericTag MakeHeadTag(long head)
        {
            GenericTag headTag = TagRegistry.GetTag<GenericTag>("head", "garvotor:iq:history");
            headTag.InnerXml = head.ToString();
            return headTag;
        }
    }
}
