/*
 * Fetches the user's contact list from the API and asks the contact service to refresh those
 * contacts, passing their ids as one comma-separated string.
 */
using System.Linq;
using Quadevel.Core.Domain.Contacts;
using UniRx;

namespace Quadevel.Core.Actions.Contacts
{
    public class UpdateAllContacts
    {
        private readonly IContactApiService apiService;
        readonly IContactService contactService;

        public UpdateAllContacts(IContactService contactService, IContactApiService apiService)
        {
            this.contactService = contactService;
            this.apiService = apiService;
        }

        public void Execute()
        {
            // ToList waits for the API stream to complete, so the refresh runs once, on the main
            // thread, with an argument like "a,b,c".
            apiService.GetMyContacts()
                      .ToList()
                      .Select(contacts => string.Join(",", contacts.Select((contact) => contact.ContactId).ToArray()))
                      .SubscribeOn(UniRx.Scheduler.DefaultSchedulers.AsyncConversions)
                      .ObserveOnMainThread()
                      .Subscribe(ids => contactService.UpdateRemote(ids));
        }
    }
}
