/*
 * Unblocks a user by asking the API to remove the id from the block list, then producing the
 * updated contact. A contact already stored locally is marked unblocked and saved again; otherwise
 * the contact is fetched through the contact service. Each contact produced is also pushed into
 * the shared contactEmitter subject, so anyone listening on it sees the change.
 */
using System;
using Quadevel.Core.Domain.Contacts;
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Actions.Contacts
{
    public class UnblockUser : IFuncObservable<string, Contact>
    {
        readonly IContactApiService apiService;
        readonly IContactRepository contactRepository;
        readonly IContactService contactService;
        readonly Subject<Contact> contactEmitter;

        public UnblockUser(IContactApiService apiService, IContactRepository contactRepository,
                           IContactService contactService, Subject<Contact> contactEmitter)
        {
            this.apiService = apiService;
            this.contactRepository = contactRepository;
            this.contactService = contactService;
            this.contactEmitter = contactEmitter;
        }

        public IObservable<Contact> Execute(string contactId)
        {
            // The repository lookup runs once for each value the API call emits, so nothing is
            // changed locally or published unless the API call produces a value.
            return apiService.RemoveFromBlackList(contactId)
                             .SelectMany(ap => contactRepository.Find(contactId)
                                                                .SelectOrElse(c =>
                                                                              {
                                                                                  c.Unblock();
                                                                                  contactRepository.Put(c);
                                                                                  return Observable.Return(c);
                                                                              },
                                                                              () => contactService.FindRemote(contactId)))
                             .Do(contactEmitter.OnNext);
        }
    }
}
