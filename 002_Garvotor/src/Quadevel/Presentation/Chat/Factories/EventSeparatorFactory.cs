/*
 * Builds chat separators for a user being added and a user leaving. Both methods pass the same
 * four arguments to the EventSeparator constructor, so the results differ only by what the caller
 * supplies.
 */
using System;
using Quadevel.Core.Domain.Events;
using Quadevel.Presentation.Chat.Model;

namespace Quadevel.Presentation.Chat.Factories
{
	public static class EventSeparatorFactory
	{
		public static EventSeparator FromAddedConversationUser(Func<string, string> descriptionProvider, string contactId,
			string contactName, long date)
		{
			// The description provider is passed through as a function, so the caller decides how
			// the text is produced.
			return new EventSeparator(descriptionProvider, contactId, contactName, date);
		}

		public static EventSeparator FromUserLeftUser(Func<string, string> descriptionProvider, string contactId,
			string contactName, long date)
		{
			return new EventSeparator(descriptionProvider, contactId, contactName, date);
		}
	}
}
