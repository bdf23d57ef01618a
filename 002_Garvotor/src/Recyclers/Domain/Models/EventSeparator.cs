/*
 * Chat item marking an event tied to a contact, whose visible description comes from a supplied
 * function applied to the contact name. The description is built in the constructor and rebuilt
 * whenever UpdateContactName stores a different name. Identity rests on the date and ContactId, so
 * renaming a contact changes neither equality nor hash.
 */
using Recyclers.Configurations;
using Recyclers.Infraestructure.Factories;
using Recyclers.Utils.Extensions;
using System;

namespace Recyclers.Domain.Models
{
    public class EventSeparator : ChatItem, IEquatable<EventSeparator>
    {
        private readonly long date;
        
        private readonly Func<string, string> descriptionProvider;

        public EventSeparator(Func<string, string> descriptionProvider, string contactId, string contactName, long date)
        {
            ContactId = contactId;
            ContactName = contactName;
            this.descriptionProvider = descriptionProvider;
            this.date = date;
            // The constructor keeps the name at full length; only UpdateContactName applies the
            // length limit.
            Description = descriptionProvider.Invoke(contactName);
        }

        public string Description { get; private set; }
        
        public string ContactId { get; private set; }
        
        public string ContactName { get; private set; }
        

        public bool UpdateContactName(string contactName)
        {
            // Shortens the new name to the configured UserNameLength before comparing, so a name
            // that differs only past that length counts as unchanged.
            var actual = contactName.Ellipsis(Config.UserNameLength);
            
            // Also rebuilds when the stored name is null or empty; the method returns true only
            // when the name and description were replaced.
            if (string.IsNullOrEmpty(ContactName) || ContactName != actual)
            {
                ContactName = actual;

                Description = descriptionProvider.Invoke(ContactName);

                return true;
            }

            return false;
        }


        public ChatItemType ChatItemType => ChatItemType.EventSeparator;

        /// <summary>
        /// Id holds only the date, so separators for different contacts on the same date share an
        /// Id without being Equal.
        /// </summary>
        public string Id => date.ToString();
        
        public long GetDate()
        {                 
            return this.date;
        }

        public float Height { get; set; }
        
                
        public override string ToString()
        {
            return $"{Description}";
        }

        public bool Equals(EventSeparator other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return date == other.date && string.Equals(ContactId, other.ContactId);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((EventSeparator) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by 397 mixes the date hash with ContactId's hash; a null ContactId
                // contributes 0, and unchecked lets the multiplication wrap.
                return (date.GetHashCode() * 397) ^ (ContactId != null ? ContactId.GetHashCode() : 0);
            }
        }

        /// <summary>
        /// Fetches the configuration from the provider on every access.
        /// </summary>
        private RecyclerChatConfiguration Config => RecyclerChatProvider.ProvideConfiguration();
    }
}
