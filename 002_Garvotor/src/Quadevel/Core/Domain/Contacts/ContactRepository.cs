/*
 * Contact store extending Repository. It can check whether an id exists and look a contact up
 * either synchronously as a Maybe or through an observable. It can list all contacts and put one
 * contact or many.
 */
using System.Collections.Generic;
using UniRx;
using Functional.Maybe;

namespace Quadevel.Core.Domain.Contacts
{
    public interface ContactRepository : Repository
    {
        bool Exists(string contactId);

        void Put(Contact contact);

        List<Contact> FindAll();

        Maybe<Contact> Find(string contactId);

        IObservable<Contact> Get (string contactId);

        void Put(IEnumerable<Contact> contacts);
    }
}
