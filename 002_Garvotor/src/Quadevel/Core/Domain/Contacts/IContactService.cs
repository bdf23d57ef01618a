/*
 * Contact lookup: local or remote finds, search, and synchronous friend and full contact lists;
 * UpdateRemote returns a string directly.
 */
using System.Collections.Generic;
using UniRx;

namespace Quadevel.Core.Domain.Contacts
{
    public interface IContactService
    {
        IObservable<Contact> FindLocalOrRemote(string contactId);

        IObservable<Contact> FindRemote(string contactId);

        string UpdateRemote(string contactId);

        IObservable<Contact> Search(string query);

        List<Contact> FindFriends();

        List<Contact> FindAllContacts();
    }
}
