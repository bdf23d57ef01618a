/*
 * Builds the displayable view of a message. The sender is resolved through the contact service,
 * locally or remotely, and the contact's user name is set on a view made from the message.
 */
using System;
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Domain.Messages;
using Quadevel.Presentation.Chat.Model;
using UniRx;

namespace Quadevel.Core.Actions.Messages
{
    public class MapMessageView
    {
        private readonly IContactService contactService;

        public MapMessageView(IContactService contactService)
        {
            this.contactService = contactService;
        }
        
        public virtual IObservable<MessageView> Execute(Message message)
        {
            return contactService.FindLocalOrRemote(message.Sender)
                .Select(contact =>
                    MessageView.From(message)
                        .SetUserName(contact.UserName)
                );
        }
    }
}
