using Garvotor.Analytics.Data;

namespace Garvotor.Analytics.User
{
    /// <summary>
    /// The user's id and properties, as handed to the taggers on each update.
    /// </summary>
    public class UserInfo
    {
        public UserInfo(string id, Properties properties)
        {
            Id = id;
            Properties = properties;
        }

        public string Id { get; private set; }
        public Properties Properties { get; private set; }

        public bool ContainsProperty(string key)
        {
            return Properties.Data.ContainsKey(key);
        }
    }
}
