/*
 * Maps a stored message to a chat view model for the logged-in user. Read state and the sent or
 * received side are judged against that user, and the contact name is applied only when a contact
 * is given.
 */
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Domain.Messages;
using Recyclers.Domain.Models;

namespace Quadevel.Presentation.Chat.Factories
{
	public static class MessageViewFactory
	{
		public static MessageView From(Message message, Contact contact = null)
		{
			var loggedUser = Configuration.GetLoggedUser();
			// A status of 1 or more sets the status flag. The message counts as read when ReadAt
			// has an entry for the logged user, and as sent when that user is the sender.
			var messageView = new MessageView(message.MessageId, message.ConversationId,
				message.Sender, message.Body,
				message.CreatedAt, message.Status >= 1,
				message.ReadAt.ContainsKey(loggedUser),
				true,
				message.Sender.Equals(loggedUser) ? ChatItemType.SENT : ChatItemType.RECEIVED);
			// Without a contact, the view keeps the name the constructor set.
			if (contact != null)
			{
				messageView.UpdateContactName(contact.ContactName);
			}

			return messageView;
		}
	}
}
