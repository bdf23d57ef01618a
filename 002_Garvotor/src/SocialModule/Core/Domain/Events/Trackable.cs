/*
 * Analytics sink in this namespace: an event name plus string, long or float properties stored
 * under string keys.
 */
namespace SocialModule.Core.Domain.Events
{
    public interface Trackable
    {
        void SetEventName(string name);
        void SetString(string s, string stringProperty);
        void SetLong(string s, long numberProperty);
        void SetFloat(string s, float floatProperty);
    }
}
