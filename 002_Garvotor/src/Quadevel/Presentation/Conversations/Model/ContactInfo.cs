/*
 * Holds a contact's Id and name, both set only in the constructor.
 */
namespace Quadevel.Presentation.Conversations.Model
{
    public class ContactInfo
    {
        public ContactInfo(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; private set; }
        
        public string Name { get; private set; }
    }
}
