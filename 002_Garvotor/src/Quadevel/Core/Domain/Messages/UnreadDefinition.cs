namespace Quadevel.Core.Domain.Messages
{
    /// <summary>
    /// Unread count for one conversation as of a given date.
    /// </summary>
    public class UnreadDefinition
    {
        public UnreadDefinition(string conversationId, long date, int unreads)
        {
            ConversationId = conversationId;
            Date = date;
            Unreads = unreads;
        }

        public string ConversationId { get; private set; }
        public long Date { get; private set; }
        public int Unreads { get; private set; }

        public override string ToString()
        {
            return string.Format(
                "ConversationId: {0}, Date: {1}, Unreads: {2}",
                ConversationId,
                Date,
                Unreads);
        }
    }
}
