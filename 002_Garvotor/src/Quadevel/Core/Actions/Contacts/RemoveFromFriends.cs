/*
 * Removes a contact from friends through the API, then reflects that in local state. On each API
 * emission, a contact found in the repository is unfriended and put back. When the repository has
 * no such contact, the remote lookup supplies it instead. The resulting contact is passed to the
 * shared contact subject for subscribers.
 */
using System;
using Quadevel.Core.Domain.Contacts;
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Actions.Contacts {
    public class RemoveFromFriends : IFuncObservable<string, Contact> {
        private readonly IContactApiService apiService;
        private readonly IContactRepository contactRepository;
        private readonly IContactService contactService;
        private readonly Subject<Contact> contactEmitter;

        public RemoveFromFriends(IContactApiService apiService, IContactRepository contactRepository, IContactService contactService, Subject<Contact> contactEmitter) {
            this.apiService = apiService;
            this.contactRepository = contactRepository;
            this.contactService = contactService;
            this.contactEmitter = contactEmitter;
        }

        public IObservable<Contact> Execute(string contactId) {
            return apiService.RemoveFromFriends(contactId).SelectMany(ap =>
                contactRepository
                    .Find(contactId).SelectOrElse(
                        c => {
                            // Unfriend changes the found object, and Put saves it so the
                            // repository holds the updated state.
                            c.Unfriend();
                            contactRepository.Put(c);
                            return Observable.Return<Contact>(c);
                        }, () => contactService.FindRemote(contactId))).Do(contactEmitter.OnNext);
        }
    }
}
