/*
 * Ties a contact to a conversation with a role string ("admin", "default" or "member"). The
 * factories pick the role, and the contact can be swapped later. Equality looks only at the
 * contact and the role.
 */
using Quadevel.Core.Domain.Contacts;
using System;

namespace Quadevel.Core.Domain.Conversations
{
    public class Participant : IEquatable<Participant>
    {
        public const string ADMIN = "admin";
        public const string Default = "default";
        public const string Member = "member";

        private readonly string conversationId;
        /// <summary>
        /// The constructor always overwrites this initializer, so role is whatever the caller
        /// passes, null included.
        /// </summary>
        private readonly string role = Default;
        private Contact contact;

        public Participant(Contact contact, string conversationId, string role)
        {
            this.contact = contact;
            this.conversationId = conversationId;
            this.role = role;
        }

        public Contact GetContact()
        {
            return contact;
        }

        public string GetContactId()
        {
            return contact.ContactId;
        }

        public string GetConversationId()
        {
            return conversationId;
        }

        /// <summary>
        /// Gives the same Member role as AsMember.
        /// </summary>
        public static Participant FromSingle(Contact contact, string conversationId)
        {
            return new Participant(contact, conversationId, Member);
        }

        /// <summary>
        /// currentUser is the receiver, so a null argument throws, while a null ContactId only
        /// gives false.
        /// </summary>
        public bool Is(string currentUser)
        {
            return currentUser.Equals(contact.ContactId);
        }

        public string GetName()
        {
            return contact.UserName;
        }

        public string GetRole()
        {
            return role;
        }

        public long GetLastActivity()
        {
            return contact.LastActivity;
        }

        /// <summary>
        /// Replacing the contact changes the results of GetContactId, GetName, GetLastActivity and
        /// Equals.
        /// </summary>
        public void RefreshContact(Contact contact)
        {
            this.contact = contact;
        }

        public bool Equals(Participant other)
        {
            // The class defines no == operator, so this is a reference check. conversationId is
            // left out of the comparison.
            if (other == this)
            {
                return true;
            }

            return other != null && other.contact.Equals(contact) && other.role.Equals(role);
        }

        public static Participant AsMember(Contact contact, string conversationId)
        {
            return new Participant(contact, conversationId, Member);
        }

        public static Participant AsAdmin(Contact contact, string conversationId)
        {
            return new Participant(contact, conversationId, ADMIN);
        }
    }
}
