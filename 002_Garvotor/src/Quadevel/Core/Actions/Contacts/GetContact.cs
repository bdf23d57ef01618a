/*
 * Looks up a contact by id through the injected repository, with a default contact for that same
 * id as the fallback.
 */
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Utils.Extensions;
using UniRx;

namespace Quadevel.Core.Actions.Contacts
{
    public class GetContact
    {
        private readonly ContactRepository contactRepository;

        public GetContact(ContactRepository contactRepository)
        {
            this.contactRepository = contactRepository;
        }

        public UniRx.IObservable<Contact> Execute(string contactId)
        {
            // The fallback is built lazily inside the lambda, with the requested id and a null
            // second argument.
            return contactRepository.Get(contactId).SwitchIfEmpty(() =>
                    Observable.Return(Contact.GetDefaultContact(contactId, null))
            );
        }
    }
}
