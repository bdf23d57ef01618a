/*
 * Looks up contacts over XMPP by sending a user-info IQ and matching the processed reply by its
 * tracking id. Stanzas that Filter accepts go through ProccessStanza, which stores the parsed
 * contacts in the repository and publishes a ContactEvent on a shared subject. FindRemote waits on
 * that subject for the event whose id matches its request. Local lookups try the repository first,
 * and text searches go to the API service.
 */
using System.Collections.Generic;
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Domain.Proccessors;
using Quadevel.Core.Events.Params;
using Quadevel.Core.Infrastructure.Utils;
using Quadevel.Core.Utils.Extensions;
using UniRx;
using Quadevel.Core.Utils;
using Quadevel.Core.Infrastructure.XMPP;
using Quadevel.Core.Domain;
using Functional.Maybe;
using System;
using Quadevel.Core.Configurations;
using System.Linq;
using Ubiety.Core;
using Ubiety.Core.Iq;
using Ubiety.Registries;

namespace Quadevel.Core.Infrastructure.Contacts
{
    public class ContactXmppService : IContactService, StanzaProccessor
    {
        /// <summary>
        /// Shared by every lookup; each waiter picks out its own event by tracking id.
        /// </summary>
        private readonly Subject<ContactEvent> stanzasProccesed = new Subject<ContactEvent>();
        private readonly IContactRepository contactRepository;
        private readonly IContactApiService apiService;

        public ContactXmppService(IContactRepository contactRepository, IContactApiService apiService)
        {
            this.apiService = apiService;
            this.contactRepository = contactRepository;
        }

        public void ProccessStanza(TagDefinition stanza)
        {
            var contacts = new List<Contact>();
            var trackingId = StanzaUtils.GetTrackingId(stanza);
            var userQuery = stanza.GetChild("userQuery");
            // A reply without user children still publishes an event with an empty list, so the
            // waiting lookup ends with a default contact.
            if (userQuery.HasChild("user"))
            {
                contacts.AddRange(userQuery.GetChilds("user")
                                .Select(u => new Contact { ContactId = u.GetChild("id").Text, UserName = u.GetChild("userName").Text })
                                .ToList());
                contactRepository.Put(contacts);
            }
            var contactEvent = ContactEvent.BuildFromStanzaProccesed(trackingId, contacts);
            stanzasProccesed.OnNext(contactEvent);
        }

        public bool Filter(TagDefinition stanza)
        {
            return StanzaFilter.IsUserInfo(stanza);
        }

        /// <summary>
        /// The replies are kept from before the request is sent, so a reply arriving before the
        /// caller subscribes still answers it.
        /// </summary>
        public IObservable<Contact> FindRemote(string contactId)
        {
            var replies = stanzasProccesed.Multicast(new ReplaySubject<ContactEvent>());
            var listening = replies.Connect();
            var trackingId = UpdateRemote(contactId);
            // Finally ends the replay connection when the wait ends. An event without a contact
            // yields a default contact built with the id for both arguments, so "42" gives
            // GetDefaultContact("42", "42").
            return WaitForStanza(replies, trackingId).Finally(listening.Dispose).Select(e => e.GetContact().OrElse(Contact.GetDefaultContact(contactId, contactId)));
        }

        public string UpdateRemote(string contactId)
        {
            return GetUserinfo(contactId);
        }

        public IObservable<Contact> FindLocalOrRemote(string contactId)
        {
            // The repository answer is used unless it is empty; otherwise a remote lookup runs.
            return contactRepository.Get(contactId)
                                    .SwitchIfEmpty(() => FindRemote(contactId));
        }

        public IObservable<Contact> Search(string query)
        {
            return apiService.SearchContacts(query);
        }
        public List<Contact> FindFriends()
        {
            var contacts = contactRepository.FindAll();
            // Leaves out the logged-in user and every contact that is not a friend.
            return contacts.Where(c => c.ContactId != Configuration.GetLoggedUser() && c.IsFriend()).ToList();
        }
        public List<Contact> FindAllContacts()
        {
            return contactRepository.FindAll();
        }

        private static IObservable<ContactEvent> WaitForStanza(IObservable<ContactEvent> replies, string trackingId)
        {
            // Completes on the first event whose processed id equals the tracking id; events for
            // other requests are skipped.
            return replies.First(ce => ce.GetStanzaProccesedId().Equals(trackingId));
        }

        private string GetUserinfo(string ids)
        {
            // Builds a get IQ carrying one id tag that holds the given text, in the
            // garvotor:iq:users namespace.
            var query = TagRegistry.GetIq<global::Ubiety.Core.Iq.Iq>("iq", "jabber:client");
            query.IqType = IqType.Get;
            var userQuery = TagRegistry.GetTag<GenericTag>("query", "garvotor:iq:users");
            var idTag = TagRegistry.GetTag<GenericTag>("id", "garvotor:iq:users");
            idTag.InnerXml = ids;
            userQuery.AddChildTag(idTag);
            query.Payload = userQuery;

            // Sent on a background thread; a send failure is logged and emits an empty event for
            // the id, so waiters finish.
            Observable.Start(() =>
            {
                StanzaSender.Send(query);
            }).Subscribe(u => { }, (Exception e) =>
            {
                QuadeVelLog.Info(typeof(ContactXmppService), "Can not send request for get Users");
                stanzasProccesed.OnNext(ContactEvent.BuildFromStanzaProccesed(query.Id, new List<Contact>()));
            });
            // The IQ's own Id is the tracking id that FindRemote waits for.
            return query.Id;
        }
    }
}
