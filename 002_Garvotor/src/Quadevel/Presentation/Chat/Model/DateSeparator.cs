using Quadevel.Presentation.Chat.View.Items;

namespace Quadevel.Presentation.Chat.Model
{
    /// <summary>
    /// The row that heads one day's messages; its date is that day's midnight.
    /// </summary>
    public class DateSeparator : ChatItem
    {
        private readonly long date;

        public DateSeparator(long date)
        {
            this.date = date;
        }

        public string Id
        {
            get { return date.ToString(); }
        }

        public ChatItemType Type
        {
            get { return ChatItemType.DateSeparator; }
        }

        public float Height { get; set; }

        public int SizeChecksRemaining { get; set; }

        public long GetDate()
        {
            return date;
        }
    }
}
