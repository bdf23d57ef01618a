/*
 * Refreshes the contact data of a conversation's participants, leaving out the logged-in user, and
 * folds each fetched contact into the conversation. Contacts come from local storage or the remote
 * service, or only from the remote service when forceUpdateRemote is set. In a single
 * conversation, each folded contact's picture also becomes the conversation's photo.
 */
using System.Linq;
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Domain.Conversations;
using UniRx;

namespace Quadevel.Core.Actions.Contacts
{
    public class UpdateContactsInConversation
    {
        readonly IContactService contactService;

        public UpdateContactsInConversation(IContactService contactService)
        {
            this.contactService = contactService;
        }

        public IObservable<Conversation> Execute(Conversation conversation, bool forceUpdateRemote = false)
        {
            // Aggregate is seeded with the given conversation and emits the final fold once the
            // lookups complete; when no other participant exists, the seed is emitted unchanged.
            return conversation.Participants
                               .ToObservable()
                               .Where(p => !p.Is(Configuration.GetLoggedUser()))
                               .SelectMany(p => forceUpdateRemote ? FindRemote(p) : FindLocalOrRemote(p))
                               .Aggregate(conversation, DoUpdateContact)
                               .Single();
        }

        IObservable<Contact> FindLocalOrRemote(Participant p)
        {
            return contactService.FindLocalOrRemote(p.GetContactId());
        }

        IObservable<Contact> FindRemote(Participant p)
        {
            return contactService.FindRemote(p.GetContactId());
        }

        static Conversation DoUpdateContact(Conversation conv, Contact contact)
        {
            Conversation conversation = conv.UpdateContact(contact);
            return conversation.IsSingle() && !contact.Is(Configuration.GetLoggedUser())
                ? conversation.SetPhotoUrl(contact.Picture)
                : conversation;
        }
    }
}
