/*
 * Opens the single (one-to-one) conversation with a contact, reusing a stored one when possible.
 * If the repository holds a single conversation for the contact's id, it is returned at once.
 * Otherwise a creation event is reported, the service is asked to create the conversation, and the
 * result is the first new-conversation event carrying a single conversation that contains that
 * contact.
 */
using System;
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Infrastructure.Events;
using Quadevel.Core.Infrastructure.Messages.Events.Params;
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Actions.Conversations
{
    public class CreateConversation : IFuncObservable<Contact, Conversation>
    {
        readonly ConversationService conversationService;
        readonly IConversationRepository conversationRepository;
        readonly IObservable<ConversationEvent> conversationObservable;
        readonly IQuadeVelEvents quadeVelEvents;

        public CreateConversation(ConversationService conversationService, IObservable<ConversationEvent> conversationObservable, IConversationRepository conversationRepository, IQuadeVelEvents quadeVelEvents)
        {
            this.conversationService = conversationService;
            this.conversationObservable = conversationObservable;
            this.conversationRepository = conversationRepository;
            this.quadeVelEvents = quadeVelEvents;
        }

        public IObservable<Conversation> Execute(Contact contact)
        {
            return conversationRepository.FindSingleByUserId(contact.ContactId)
                                         .SelectOrElse(Observable.Return, () => CreateRemoteConversation(contact));
        }

        IObservable<Conversation> CreateRemoteConversation(Contact contact)
        {
            quadeVelEvents.OnConversationCreated(new ConversationCreatedEventParams(string.Empty, "clan"));
            conversationService.CreateConversationSingle(contact);
            // First completes after one matching event and errors if conversationObservable
            // completes without one; other new conversations, such as groups or those with other
            // contacts, are ignored.
            return conversationObservable.Where(e => e.IsNewConversation())
                                         .Select(e => e.GetConversation())
                                         .Where(convesation => convesation.ContainsUser(contact.ContactId) && convesation.IsSingle())
                                         .First();
        }
    }
}
