using System;
using Quadevel.Presentation.Chat.View.Items;

namespace Quadevel.Presentation.Chat.Model
{
    /// <summary>
    /// The row telling of an event about a member (joined, left); its text is built from the
    /// member's name, and rebuilt when the name is known later.
    /// </summary>
    public class EventSeparator : ChatItem
    {
        private readonly Func<string, string> descriptionProvider;
        private readonly long date;

        public EventSeparator(Func<string, string> descriptionProvider, string contactId, string contactName, long date)
        {
            this.descriptionProvider = descriptionProvider;
            this.date = date;
            ContactId = contactId;
            UpdateContactName(contactName);
        }

        public string Id
        {
            get { return date + ContactId; }
        }

        public string ContactId { get; private set; }

        public string ContactName { get; private set; }

        public string Description { get; private set; }

        public ChatItemType Type
        {
            get { return ChatItemType.EventSeparator; }
        }

        public float Height { get; set; }

        public int SizeChecksRemaining { get; set; }

        public long GetDate()
        {
            return date;
        }

        public void UpdateContactName(string contactName)
        {
            ContactName = contactName;
            Description = descriptionProvider(contactName);
        }
    }
}
