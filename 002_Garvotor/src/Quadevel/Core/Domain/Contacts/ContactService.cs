/*
 * RequestContacts takes a collection of ids and emits a Contact array through an observable.
 */
using System.Collections.Generic;
using UniRx;

namespace Quadevel.Core.Domain.Contacts
{
    public interface ContactService
    {
        IObservable<Contact[]> RequestContacts(ICollection<string> ids);
    }
}
