/*
 * Contact entity whose identity is its ContactId alone; Equals and GetHashCode look at nothing
 * else. It also holds names, a picture, the last activity, a lowercased copy of the display name
 * with diacritics removed, and mutable friend and blocked flags. GetDisplayName prefers the
 * display name and falls back to the user name. GetDefaultContact builds a placeholder contact
 * from an id.
 */
using System;
using Quadevel.Core.Utils.Extensions;

namespace Quadevel.Core.Domain.Contacts
{
    public class Contact
    {
        private bool isBlocked;
        /// <summary>
        /// Starts true, so a contact made with the parameterless constructor counts as a friend;
        /// the other constructor overwrites it.
        /// </summary>
        private bool isFavorite = true;

        /// <summary>
        /// Leaves ContactId null, and Equals, GetHashCode and Is then throw until ContactId is set.
        /// </summary>
        public Contact() {}
        
        public Contact(
            string contactId,
            string displayName,
            string userName,
            string picture,
            long lastActivity,
            bool isFavorite,
            bool isBlocked
        )
        {
            ContactId = contactId;
            DisplayName = displayName;
            UserName = userName;
            Picture = picture;
            LastActivity = lastActivity;
            // Requires a non-null displayName, since ToLower is called on it.
            DisplayNameWithoutDiacritics = DisplayName.ToLower().RemoveDiacritics();
            this.isFavorite = isFavorite;
            this.isBlocked = isBlocked;
        }

        public string ContactId { get; set; }
        public string DisplayName { get; private set; }
        public string DisplayNameWithoutDiacritics { get; private set; }
        public string Picture { get; private set; }
        public long LastActivity { get; private set; }
        public string UserName { get; set; }

        public static Contact GetDefaultContact(string contactId)
        {
            // Placeholder contact: the id doubles as display and user name. It has no picture, its
            // last activity is set to now in Unix time, and it is neither a friend nor blocked.
            return new Contact(contactId, contactId, contactId, String.Empty, DateTime.UtcNow.ConvertToUnixTimestamp(), false, false);
        }
        
        public static Contact GetDefaultContact(string contactId, string contactName)
        {
            return new Contact(contactId, contactName, contactName, String.Empty, DateTime.UtcNow.ConvertToUnixTimestamp(), false, false);
        }

        public bool IsFriend()
        {
            return isFavorite;
        }

        public void MakeFriend()
        {
            isFavorite = true;
        }
        
        public void Unfriend()
        {
            isFavorite = false;
        }
        
        public bool IsBlocked()
        {
            return isBlocked;
        }
       
        public void Block()
        {
            isBlocked = true;
        }
        
        public void Unblock()
        {
            isBlocked = false;
        }

        public string GetDisplayName()
        {
            // An empty or null display name falls back to UserName; for example, DisplayName ""
            // and UserName "bob" give "bob".
            return HasSocialName() ? DisplayName : GetUserName();
        }
        
        public bool HasSocialName()
        {
            return !String.IsNullOrEmpty(DisplayName);
        }

        public bool HasUserName()
        {
            return !String.IsNullOrEmpty(UserName);
        }

        public string GetSocialName()
        {
            return DisplayName;
        }

        public string GetUserName()
        {
            return UserName;
        }

        public override int GetHashCode()
        {
            return ContactId.GetHashCode();
        }
        
        public override bool Equals(System.Object otherObj)
        {
            // The same reference returns true at once and any non-Contact is unequal. Otherwise
            // the ids are compared with case-sensitive ordinal string equality.
            if (otherObj == this)
            {
                return true;
            }
            
            if (!(otherObj is Contact))
            {
                return false;    
            }
            
            Contact other = (Contact) otherObj;
            return ContactId.Equals(other.ContactId);
        }
        
        public override string ToString() {
            return $"[Contact: ContactId={ContactId}, DisplayName={DisplayName}, DisplayNameWithoutDiacritics={DisplayNameWithoutDiacritics}, Picture={Picture}, LastActivity={LastActivity}, IsFavorite={isFavorite}, IsBlocked={isBlocked}, UserName={UserName}]";
        }

        public bool Is(string contactId)
        {
            return ContactId.Equals(contactId);
        }
    }
}
