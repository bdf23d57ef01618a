/*
 * Contact storage: single and bulk put, list all, find as a Maybe synchronously, or get by id as
 * an observable.
 */
using System.Collections.Generic;
using UniRx;

namespace Quadevel.Core.Domain.Contacts
{
    public interface IContactRepository : Repository
    {
        void Put(Contact contact);

        List<Contact> FindAll();

        Functional.Maybe.Maybe<Contact> Find(string contactId);

        IObservable<Contact> Get(string contactId);

        void Put(ICollection<Contact> contacts);
    }
}
