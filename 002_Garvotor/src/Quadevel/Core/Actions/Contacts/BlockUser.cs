/*
 * Blocks a user through the blacklist API and then mirrors the change locally. For each API
 * emission, a contact found in the repository is marked blocked and stored again. A contact
 * missing from the repository is fetched through the remote lookup instead. Whichever contact
 * results is also sent to the shared contact subject, so observers see the change.
 */
using System;
using Quadevel.Core.Domain.Contacts;
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Actions.Contacts {
    public class BlockUser : IFuncObservable<string, Contact> {
        private readonly IContactApiService apiService;
        private readonly IContactRepository contactRepository;
        private readonly IContactService contactService;
        private readonly Subject<Contact> contactEmitter;

        public BlockUser(IContactApiService apiService, IContactRepository contactRepository, IContactService contactService, Subject<Contact> contactEmitter) {
            this.apiService = apiService;
            this.contactRepository = contactRepository;
            this.contactService = contactService;
            this.contactEmitter = contactEmitter;
        }

        public IObservable<Contact> Execute(string contactId) {
            // The repository is queried inside SelectMany, after the API responds, so a contact
            // added or changed meanwhile is seen.
            return apiService.AddToBlackList(contactId)
                .SelectMany(ap =>
                    contactRepository
                        .Find(contactId)
                        .SelectOrElse(
                            c => {
                                // Block mutates the found instance, and Put stores it back so
                                // later reads see the blocked state.
                                c.Block();
                                contactRepository.Put(c);
                                return Observable.Return<Contact>(c);
                            }, () => contactService.FindRemote(contactId))
                )
                .Do(contactEmitter.OnNext);
        }
    }
}
