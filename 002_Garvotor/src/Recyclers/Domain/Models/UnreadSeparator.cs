namespace Recyclers.Domain.Models
{
    /// <summary>
    /// The row above the first unread message, telling how many are unread.
    /// </summary>
    public class UnreadSeparator : ChatItem
    {
        private readonly long date;

        public UnreadSeparator(string id, long date, int unreadCount)
        {
            Id = id;
            this.date = date;
            UnreadCount = unreadCount;
        }

        public string Id { get; private set; }
        public int UnreadCount { get; private set; }
        public ChatItemType ChatItemType => ChatItemType.UnreadSeparator;
        public float Height { get; set; }

        public long GetDate()
        {
            return date;
        }
    }
}
