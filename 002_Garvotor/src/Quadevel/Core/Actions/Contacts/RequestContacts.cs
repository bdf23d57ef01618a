/*
 * Forwards a batch contact request to the contact service after collapsing the ids into a set.
 */
using System.Collections.Generic;
using Quadevel.Core.Domain.Contacts;

namespace Quadevel.Core.Actions.Contacts
{
    public class RequestContacts
    {
        private readonly ContactService contactService;

        public RequestContacts(ContactService contactService)
        {
            this.contactService = contactService;
        }

        public UniRx.IObservable<Contact[]> Execute(IEnumerable<string> ids)
        {
            // Duplicates are dropped here, so ["a","a","b"] reaches the service as two ids, and a
            // null sequence throws.
            return contactService.RequestContacts(new HashSet<string>(ids));
        }
    }
}
