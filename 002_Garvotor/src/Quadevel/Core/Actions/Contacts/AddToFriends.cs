/*
 * Adds a contact as a friend through the API, then updates the local state and publishes the
 * result. When the API call emits, a contact found in the repository is marked as a friend and
 * saved. If the repository has no such contact, it is fetched remotely instead. Each resulting
 * contact is pushed to the shared contact subject.
 */
using System;
using Quadevel.Core.Domain.Contacts;
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Actions.Contacts {
    public class AddToFriends : IFuncObservable<string, Contact> {
        private readonly IContactApiService apiService;
        private readonly IContactRepository contactRepository;
        private readonly IContactService contactService;
        private readonly Subject<Contact> contactEmitter;

        public AddToFriends(IContactApiService apiService, IContactRepository contactRepository, IContactService contactService, Subject<Contact> contactEmitter) {
            this.apiService = apiService;
            this.contactRepository = contactRepository;
            this.contactService = contactService;
            this.contactEmitter = contactEmitter;
        }

        public IObservable<Contact> Execute(string contactId) {
            return apiService.AddToFriends(contactId).SelectMany(ap =>
                contactRepository
                    .Find(contactId).SelectOrElse(
                        c => {
                            // The local change is made only after the API emits, so an API error
                            // leaves the repository untouched.
                            c.MakeFriend();
                            contactRepository.Put(c);
                            return Observable.Return<Contact>(c);
                        }, () => contactService.FindRemote(contactId))).Do(contactEmitter.OnNext);
        }
    }
}
