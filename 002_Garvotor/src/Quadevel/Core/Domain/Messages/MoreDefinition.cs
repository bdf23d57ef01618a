/*
 * Value record of a conversation's total count and its head and tail positions, compared field by
 * field through IsEqualTo.
 */
namespace Quadevel.Core.Domain.Messages
{
    public class MoreDefinition
    {
        public MoreDefinition(string conversationId, int total, long head, long tail)
        {
            ConversationId = conversationId;
            Total = total;
            Head = head;
            Tail = tail;
        }

        public string ConversationId { get; private set; }

        public int Total { get; private set; }

        public long Head { get; private set; }

        public long Tail { get; private set; }

        public bool IsEqualTo(MoreDefinition other)
        {
            // A null other throws here, and string != compares ConversationId by value.
            if (ConversationId != other.ConversationId)
            {
                return false;
            }

            if (Total != other.Total)
            {
                return false;
            }

            if (Head != other.Head)
            {
                return false;
            }

            if (Tail != other.Tail)
            {
                return false;
            }

            return true;
        }

        public override string ToString()
        {
            // Placeholders are picked by index, so ("c1", 5, 10, 20) prints "[MoreDefinition
            // ConversationId=c1, Head=10, Tail=20, Total=5]".
            return string.Format("[MoreDefinition ConversationId={0}, Head={2}, Tail={3}, Total={1}]", ConversationId, Total, Head, Tail);
        }
    }
}
