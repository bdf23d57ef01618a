/*
 * Chat event data for a change to a conversation's name or picture. The date is held as a string
 * and parsed to a long whenever it is needed.
 */
using System.Globalization;
using Quadevel.Core.Events;

namespace Quadevel.Core.Domain.Events
{
	public class UpdateConversationAttributeEventData : EventData
	{
		private readonly EventType eventType;

		public UpdateConversationAttributeEventData(string date, string name, string picture, EventType eventType)
		{
			this.eventType = eventType;
			Date = date;
			Name = name;
			Picture = picture;
		}

		public string Date { get; private set; }

		public string Name { get; private set; }

		public string Picture { get; private set; }

		public EventType GetEventType()
		{
			return eventType;
		}

		public long GetDate()
		{
			// long.Parse throws FormatException for a non-numeric date, and ToString inherits that
			// failure.
			return long.Parse(Date);
		}

		public bool IsChatEvent()
		{
			return true;
		}

		public string GetId()
		{
			// The id joins event type, name and picture without the date, so two events with equal
			// values share an id.
			return GetEventType() + Name + Picture;
		}

		public override string ToString()
		{
			// The date is formatted with the general short pattern under the invariant culture, so
			// output does not vary by device locale.
			return GetEventType() + " " + string.Format("Date: {0}, Name: {1}, Picture: {2}",
					       DateTimeExtensions.ToDateTime(GetDate()).ToString("g", CultureInfo.InvariantCulture),
					       Name, Picture);
		}
	}
}
