/*
 * Caches contacts in a dictionary keyed by ContactId and mirrors each user name into PlayerPrefs
 * under the contact id. Get can then fall back to the stored name when the contact is not in
 * memory.
 */
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Infrastructure.Daos;
using Quadevel.Core.Utils;
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Infrastructure.Contacts
{
    public class InMemoryContactRepository : DictionaryCacheDao<string, Contact>, IContactRepository
    {
        public IObservable<Contact> Get(string contactId)
        {
            return Find(contactId)
                .SelectOrElse(Observable.Return, () =>
                {
                    // The fallback builds a default contact from the name stored in PlayerPrefs.
                    return PlayerPrefsHelper.GetStringObservable(contactId).Select(contactName => Contact.GetDefaultContact(contactId, contactName));
                });
        }

        protected override string GetKey(Contact value)
        {
            return value.ContactId;
        }

        public void Put(Contact contact)
        {
            Insert(contact);
            PlayerPrefsHelper.SetStringOnMainThread(contact.ContactId, contact.UserName);
        }

        public List<Contact> FindAll()
        {
            return GetAll().ToList();
        }

        public Maybe<Contact> Find(string contactId)
        {
            // base.Get is the dictionary cache lookup, separate from this class's observable Get.
            return base.Get(contactId);
        }

        public void Put(ICollection<Contact> contacts)
        {
            foreach (var contact in contacts)
            {
                Put(contact);
            }
        }

        public void Close()
        {
            // Clears only the in-memory dictionary; names written to PlayerPrefs remain.
            Dictionary.Clear();
        }
    }
}
