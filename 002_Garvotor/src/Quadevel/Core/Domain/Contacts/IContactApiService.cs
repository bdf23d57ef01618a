/*
 * Remote contact operations: search and listing stream Contacts, while blacklist and friend
 * changes each take a contact id and return a string observable.
 */
using UniRx;

namespace Quadevel.Core.Domain.Contacts
{
    public interface IContactApiService
    {
        IObservable<Contact> SearchContacts(string query);

        IObservable<Contact> GetMyContacts();

        IObservable<string> RemoveFromBlackList(string contactId);

        IObservable<string> AddToBlackList(string contactId);

        IObservable<string> AddToFriends(string contactId);

        IObservable<string> RemoveFromFriends(string contactId);
    }
}
