/*
 * Receives an event name and typed string, long and float values, each setter also taking a string
 * argument.
 */
using Functional.Maybe;

namespace Almenix.Core.Domain.Clans.Events
{
    public interface Trackable
    {
        void SetEventName(string name);
        void SetString(string s, string stringProperty);
        void SetLong(string s, long numberProperty);
        void SetFloat(string s, float floatProperty);
    }
}
