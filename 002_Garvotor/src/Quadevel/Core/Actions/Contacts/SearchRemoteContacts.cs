/*
 * Forwards a contact search query to the contact service and returns its stream unchanged; Execute
 * is virtual so it can be overridden.
 */
using System;
using Quadevel.Core.Domain.Contacts;
using UniRx;

namespace Quadevel.Core.Actions.Contacts
{
    public class SearchRemoteContacts
    {
        readonly IContactService contactService;

        public SearchRemoteContacts(IContactService contactService)
        {
            this.contactService = contactService;
        }

        public virtual IObservable<Contact> Execute(string query)
        {
            return contactService.Search(query);
        }
    }
}
