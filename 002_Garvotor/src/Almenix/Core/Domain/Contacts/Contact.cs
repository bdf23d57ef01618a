/*
 * Plain mutable holder for a contact's id, display name, picture and user name. The constructor
 * copies the four arguments into properties that any caller may later overwrite.
 */
namespace Almenix.Core.Domain.Contacts
{
    public class Contact
    {
        public Contact(string contactId, string displayName, string picture, string userName)
        {
            ContactId = contactId;
            DisplayName = displayName;
            Picture = picture;
            UserName = userName;
        }

        public string ContactId
        {
            get;
            set;
        }

        public string DisplayName
        {
            get;
            set;
        }

        public string Picture
        {
            get;
            set;
        }

        public string UserName
        {
            get;
            set;
        }
    }
}
