/*
 * Event carrying the contacts that resulted from processing one stanza, along with that stanza's
 * id. Instances come only from BuildFromStanzaProccesed.
 */
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;

namespace Quadevel.Core.Domain.Contacts
{
    public class ContactEvent
    {
        private const string StanzaProccesed = "STANZA_PROCCESED";

        private readonly string eventName;
        private readonly IEnumerable<Contact> contacts;
        private readonly string stanzaProccesedId;
        
        private ContactEvent(string eventName, string stanzaProccesedId, IEnumerable<Contact> contacts)
        {
            this.stanzaProccesedId = stanzaProccesedId;
            this.eventName = eventName;
            this.contacts = contacts;
        }

        public static ContactEvent BuildFromStanzaProccesed(string stanzaProccesedId, IEnumerable<Contact> contacts)
        {
            return new ContactEvent(StanzaProccesed, stanzaProccesedId, contacts);
        }

        public string GetStanzaProccesedId()
        {
            return stanzaProccesedId;
        }

        public IEnumerable<Contact> GetContacts()
        {
            return contacts;
        }
        
        public Maybe<Contact> GetContact()
        {
            // Returns the first contact, or Nothing for an empty sequence. The sequence is
            // enumerated by Any and again by First, so a lazy query is evaluated twice.
            return contacts.Any() ? contacts.First().ToMaybe() : Maybe<Contact>.Nothing;
        }
    }
}
