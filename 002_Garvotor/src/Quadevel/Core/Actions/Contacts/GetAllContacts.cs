/*
 * Emits every stored contact in order of display name without diacritics, so accented names sort
 * as if unaccented; ties keep the repository's order.
 */
using System;
using System.Linq;
using Quadevel.Core.Domain.Contacts;
using UniRx;

namespace Quadevel.Core.Actions.Contacts {
    public class GetAllContacts {
        private readonly IContactRepository contactRepository;

        public GetAllContacts(IContactRepository contactRepository) {
            this.contactRepository = contactRepository;
        }

        public IObservable<Contact> Execute() {
            return (contactRepository.FindAll().OrderBy(c => c.DisplayNameWithoutDiacritics)).ToObservable();
        }
    }
}
